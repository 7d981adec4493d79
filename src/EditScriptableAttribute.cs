/*
 * Marker attribute with no members, placed on serialized fields as a PropertyAttribute.
 */
using UnityEngine;
public class EditScriptableAttribute : PropertyAttribute
{
}
