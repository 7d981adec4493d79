using System;

/*
Attribute used to annotate methods which will be exposed to native code. This is required by
il2cpp, without it it would be unable to expose methods correctly.
 */
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    /// <summary>
    /// il2cpp requires this attribute on methods passed to native code as callbacks. The type
    /// argument is accepted but not stored.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type) { }
}
