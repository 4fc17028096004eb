/*
 * Inspector attribute that marks a field as an asset name, with a path and an optional filter.
 */
using UnityEngine;

public class AssetNameField : PropertyAttribute
{
    public AssetNameField(string path, string filter = null)
    {
        this.Path = path;
        this.Filter = filter;
    }
    public string Path { get; set; }
    public string Filter { get; set; }
}
