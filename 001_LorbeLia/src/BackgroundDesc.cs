/*
 * Background asset: prefab, aspect, field height, anchor, and a cross color that defaults to white
 * at 10% alpha.
 */
using UnityEngine;
using System;

[Serializable]
public class BackgroundDesc : ScriptableObject
{
    public GameObject Prefab;
    public float Aspect;
    public float FieldHeight;
    public Vector2 Anchor;
    [ColorAttribute]
    public Color CrossColor = new Color(1.0f, 1.0f, 1.0f, 0.1f);

}
