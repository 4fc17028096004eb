/*
 * Once at Start, clips child renderers whose shaders have _ClipBelow at a line below Root (or this
 * transform). The line sits Offset world units down, or 0.2 when Offset is zero or less, converted
 * to a main-camera viewport height.
 */
using UnityEngine;

public class ClipBelow : MonoBehaviour
{
    public Transform Root;
    public float Offset;

    private Transform GetTransform()
    {
        return Root ? Root : transform;
    }

    void Start()
    {
        var clip = Camera.main.WorldToViewportPoint((Vector2)GetTransform().position - Vector2.up*(Offset > 0 ? Offset : 0.2f)).y;
        foreach (var rend in GetComponentsInChildren<Renderer>())
        {
            if (rend.material.HasProperty("_ClipBelow"))
            {
                rend.material.SetFloat("_ClipBelow", clip);
            }
        }
    }
}
