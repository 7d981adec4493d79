/*
 * Inspector attribute for fields that stores a button label, an optional method name and an undo
 * flag, which defaults to false.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class ButtonAttribute : PropertyAttribute
{
    public string text;
    public string method;
    public bool registerUndo;

    public ButtonAttribute(string text, string method = null, bool registerUndo = false)
    {
        this.text = text;
        this.method = method;
        this.registerUndo = registerUndo;
    }
}
