/*
 * Editor-time helper that sets the render queue of a list of materials to a depth relative to an
 * NGUI widget's draw call. Reset collects the shared materials of every child renderer. Update
 * reapplies the queue in the editor whenever Depth changes.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class DepthComponent : MonoBehaviour
{
    [SerializeField]
    private int depth;

    [SerializeField]
    private UIWidget widget;

    private int currentDepth;

    [SerializeField]
    private List<Material> materials = new List<Material>();

    public int Depth
    {
        get { return depth; }
        set { depth = value; }
    }

    public List<Material> Materials
    {
        get { return materials; }
        set { materials = value; }
    }

    /// <summary>
    /// Unity's Reset callback: depth becomes 1 and the list is rebuilt from sharedMaterial, so
    /// changing the queue affects every object that shares those materials.
    /// </summary>
    public void Reset()
    {
        depth = 1;
        Renderer[] renders = GetComponentsInChildren<Renderer>();
        Materials = new List<Material>(renders.Length);
        foreach (Renderer render in renders)
        {
            Materials.Add(render.sharedMaterial);
        }
    }

    private void UpdateDepth()
    {
        // Null entries are warned about and skipped.
        for (int i = 0; i < Materials.Count; ++i)
        {
            Material m = Materials[i];
            if (m == null)
            {
                Log.WarnNullRef("GUI", "material#" + i, this);
                continue;
            }

            // Example: with a draw call whose finalRenderQueue is 3000 and Depth 1, the queue
            // becomes 3001. Without a widget or draw call the queue is Depth alone.
            int newQueue = widget != null && widget.drawCall != null ? widget.drawCall.finalRenderQueue + Depth : Depth;
            // The material is written only when the queue actually changes.
            if (newQueue != m.renderQueue)
            {
                m.renderQueue = newQueue;
            }
        }
    }

    public void Update()
    {
        // Runs only in the editor and only when Depth differs from the last value applied.
        // currentDepth starts at 0, so any nonzero depth is applied on the first Update.
        if (Application.isEditor)
        {
            if (Depth != currentDepth)
            {
                currentDepth = Depth;
                UpdateDepth();
            }
        }
    }
}
