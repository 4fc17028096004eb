/*
 * On Awake, gives Renderer the cached material for Texture, applies a nonzero Offset or Tiling,
 * then passes itself to PoolService.Destroy.
 */
using UnityEngine;

public class SetMaterial : MonoBehaviour
{
  public string Texture;
  public Renderer Renderer;
  public Vector2 Offset = Vector2.zero;
  public Vector2 Tiling = Vector2.zero;

  void Awake()
  {
    Renderer.sharedMaterial = Singleton<MaterialCache>.Instance.GetMaterial(Texture);
    if (Offset != Vector2.zero)
      Renderer.material.mainTextureOffset = Offset;
    if (Tiling != Vector2.zero)
      Renderer.material.mainTextureScale = Tiling;

    PoolService.Destroy(this);
  }
}
