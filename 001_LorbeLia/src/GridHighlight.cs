/*
 * Draws a flat highlight bar over one row or one column of a grid, using a quad mesh built in
 * code. Each instance registers itself in Awake as the static X or Y instance according to its
 * direction. Start then builds the quad, scales it into a long bar and hides it. Place moves the
 * bar onto a grid coordinate, shows it and tints it with the stage's cross color when a Stage
 * exists, otherwise with the material's original color. The per-renderer material copy is
 * destroyed in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class GridHighlight : MonoBehaviour
{
    public enum Direction
    {
        X,
        Y
    }

    private const string colorProp = "_Color";
    public bool FullScreen;
    private Renderer cachedRenderer;
    public Direction direction;
    private Color defaultColor;
    private Material material;
    /// <summary>
    /// Awake overwrites these, so the most recently awakened bar of each direction is the one
    /// reachable here.
    /// </summary>
    public static GridHighlight InstanceX { get; set; }
    public static GridHighlight InstanceY { get; set; }

    private Renderer myRenderer
    {
        get
        {
            if (cachedRenderer == null)
            {
                cachedRenderer = GetComponent<Renderer>();
            }
            return cachedRenderer;
        }
    }

    public void Awake()
    {
        switch (direction)
        {
            case Direction.X:
                InstanceX = this;
                break;
            case Direction.Y:
                InstanceY = this;
                break;
        }
    }

    private void Start()
    {
        // Renderer.material gives this renderer its own material instance, so changing its color
        // does not affect other objects. That instance is the one passed to PoolService.Destroy in
        // OnDestroy.
        this.material = myRenderer.material;
        this.defaultColor = this.material.GetColor(colorProp);

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        mesh.Clear();
        // The quad is a unit square centred on the local origin. Its normals face -Z, and the two
        // triangles 0-2-1 and 0-3-2 wind clockwise as seen from that side, so its front face
        // points toward -Z.
        mesh.vertices = new[]
                        {
                            new Vector3(-0.5f, -0.5f),
                            new Vector3(0.5f, -0.5f),
                            new Vector3(0.5f, 0.5f),
                            new Vector3(-0.5f, 0.5f)
                        };

        mesh.normals = new[]
                       {
                           new Vector3(0f, 0f, -1f),
                           new Vector3(0f, 0f, -1f),
                           new Vector3(0f, 0f, -1f),
                           new Vector3(0f, 0f, -1f)
                       };

        mesh.uv = new[]
                  {
                      new Vector2(0f, 0f),
                      new Vector2(1f, 0f),
                      new Vector2(1f, 1f),
                      new Vector2(0f, 1f)
                  };

        mesh.triangles = new[]
                         {
                             0,
                             2,
                             1,
                             0,
                             3,
                             2
                         };

        // An X bar is stretched to 9 by 1 (a horizontal band) and a Y bar to 1 by 6 (a vertical
        // band). The z scale is 0 because the quad is flat.
        if (FullScreen)
        {
            if (direction == Direction.X)
            {
                transform.localScale = new Vector3(9f, 1, 0);
            }
            else
            {
                transform.localScale = new Vector3(1, 6, 0);
            }
        }
        else
        {
            if (direction == Direction.X)
            {
                transform.localScale = new Vector3(9f, 1, 0);
            }
            else
            {
                transform.localScale = new Vector3(1, 6, 0);
            }
        }

        this.Hide();
    }

    /// <summary>
    /// Only gridY matters for an X bar and only gridX for a Y bar. For example, gridY 0 puts the
    /// row bar at y 2.5 and gridY 5 at y -2.5, while gridX 0 puts the column bar at x -4.5 and
    /// gridX 8 at x 3.5.
    /// </summary>
    public void Place(float gridX, float gridY)
    {
        if (FullScreen)
        {
            if (direction == Direction.X)
            {
                transform.position = new Vector3(.5f, 2.5f - gridY, 0);
            }
            else
            {
                transform.position = new Vector3(gridX - 4.5f, 0, 0);
            }
        }
        else
        {
            if (direction == Direction.X)
            {
                transform.position = new Vector3(.5f, 2.5f - gridY, 0);
            }
            else
            {
                transform.position = new Vector3(gridX - 4.5f, 0, 0);
            }
        }

        myRenderer.enabled = true;

        // The stage's background cross color takes priority. The color read from the material in
        // Start is the fallback when no Stage instance exists.
        if (PausableSingleton<Stage>.HasInstance())
        {
            material.SetColor(colorProp, PausableSingleton<Stage>.Instance.Level.Stage.BackgroundDesc.CrossColor);
        }
        else
        {
            material.SetColor(colorProp, this.defaultColor);
        }
    }

    /// <summary>
    /// Hiding only disables the renderer. The object stays active, so Place can show it again
    /// straight away.
    /// </summary>
    public void Hide()
    {
        if (myRenderer)
        {
            myRenderer.enabled = false;
        }
        else
        {
            Log.WarnNullRef(Log.Category.GUI, "myRenderer", this);
        }
    }

    private void OnDestroy()
    {
        PoolService.Destroy(this.material);
    }
}
