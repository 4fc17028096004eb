/*
 * Serializable set of display values for one GUI character. CharacterGUI reads Size, Offset and
 * RenderQueue, and writes RenderQueue from the widget draw call.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterGUISettings
{
    [SerializeField]
    private float overbright;

    [SerializeField]
    private float decolor;

    [SerializeField]
    private Facing facing;

    [SerializeField]
    private bool showShadow;

    /// <summary>
    /// Size x and y become the model's local scale; z stays 1.
    /// </summary>
    [SerializeField]
    private Vector2 size = new Vector2(150f, 150f);

    [SerializeField]
    private Vector2 offset = new Vector2(0f, 0f);

    /// <summary>
    /// The queue used until a widget draw call supplies one.
    /// </summary>
    [SerializeField]
    private int renderQueue = 4000;
    
    public Vector2 Offset
    {
        get { return offset; }
        set { offset = value; }
    }

    public Vector2 Size
    {
        get { return size; }
        set { size = value; }
    }

    public int RenderQueue
    {
        get { return renderQueue; }
        set { renderQueue = value; }
    }

    public float Overbright
    {
        get { return overbright; }
        set { overbright = value; }
    }

    public float Decolor
    {
        get { return decolor; }
        set { decolor = value; }
    }

    public Facing Facing
    {
        get { return facing; }
        set { facing = value; }
    }

    /// <summary>
    /// Has no setter, so only the serialized value sets it.
    /// </summary>
    public bool ShowShadow
    {
        get { return showShadow; }
    }
}
