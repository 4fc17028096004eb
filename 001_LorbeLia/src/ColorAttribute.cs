/*
 * Declares an empty Unity property attribute that adds no data or behavior.
 */
using UnityEngine;

public class ColorAttribute : PropertyAttribute
{
}
