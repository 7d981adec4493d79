// Stand-in for the editor's reorderable-list attribute: in the editor it draws an array as a list to reorder; at run time it only marks the field.
using UnityEngine;

public class ReorderableAttribute : PropertyAttribute {
}
