/*
 * Pairs a referenced asset with SD and HD variants loaded from Resources, and lets a subclass swap
 * the chosen variant into the reference through Replace.
 */
using UnityEngine;

public abstract class ReplaceDefinition<T> where T : class
{
    [SerializeField]
    private T reference;
    public T Reference { get { return reference; } set { reference = value; } }

    [SerializeField]
    private string sdPath;
    [SerializeField]
    private string hdPath;

    /// <summary>
    /// Each access loads from Resources again. A missing path, or an asset of another type, yields
    /// null.
    /// </summary>
    public T SD { get { return Resources.Load(sdPath, typeof(T)) as T; } }
    public T HD { get { return Resources.Load(hdPath, typeof(T)) as T; } }

    protected abstract void Replace(T reference, T replacement);

    public void Update(bool useHD)
    {
        if (useHD)
        {
            Replace(Reference, HD);
        }
        else
        {
            Replace(Reference, SD);
        }
    }
}
