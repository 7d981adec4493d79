/*
 * Inspector attribute that names a bool source field, with an optional second one, controlling
 * whether the target is hidden or only disabled. Inverse flips the condition, and enumIndex
 * carries a flag value for enum sources. Each constructor sets a different subset of these fields.
 */
using System;
using UnityEngine;


[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute
{
    //The name of the bool field that will be in control
    public string ConditionalSourceField = "";
    /// <summary>
    /// No constructor sets this field; it can only be given as a named argument.
    /// </summary>
    public string ConditionalSourceField2 = "";
    //TRUE = Hide in inspector / FALSE = Disable in inspector 
    public bool HideInInspector = false;
    public bool Inverse = false;

    // for enum flags
    public int enumIndex = 0;

    public ConditionalHideAttribute(string conditionalSourceField)
    {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = false;
        Inverse = false;
    }

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = hideInInspector;
        Inverse = false;
    }

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, bool inverse)
    {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = hideInInspector;
        Inverse = inverse;
    }

    /// <summary>
    /// With no source field, only the hide-or-disable choice is recorded.
    /// </summary>
    public ConditionalHideAttribute(bool hideInInspector = false)
    {
        ConditionalSourceField = string.Empty;
        HideInInspector = hideInInspector;
        Inverse = false;
    }

    public ConditionalHideAttribute(string conditionalSourceField, int value, bool inverse = false)
    {
        ConditionalSourceField = conditionalSourceField;
        enumIndex = value;
        // The enum form always hides rather than disables.
        HideInInspector = true;
        Inverse = inverse;
    }
}
