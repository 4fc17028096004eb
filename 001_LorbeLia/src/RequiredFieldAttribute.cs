/*
 * Empty Unity PropertyAttribute used only as a field marker.
 */
using UnityEngine;

public class RequiredFieldAttribute : PropertyAttribute
{
}
