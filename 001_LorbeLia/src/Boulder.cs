/*
 * Drives a breakable boulder's visuals. On Awake it picks the grass texture offset from the
 * current stage's environment. On each tile hit it spawns a break effect, plays a sound and moves
 * the boulder texture to a damage frame, and on destroy it releases its material instances.
 */
using UnityEngine;

public class Boulder : MonoBehaviour
{
    public Renderer BoulderRenderer;
    public Vector2[] StateFrames;

    public Renderer GrassRenderer;
    public Vector2[] SeasonFrames;

    public GameObject BoulderBreakPiecePrefab;
    public GameObject BoulderBreakPrefab;

    [SerializeField]
    private HitDesc hitDesc;

    [SerializeField]
    [Audio]
    private string deathSound;

    private Material boulderMaterial;
    private Material grassMaterial;

    private void Awake()
    {
        // Renderer.material gives this renderer its own material instance, so offset changes
        // affect only this boulder; OnDestroy passes both instances to PoolService.Destroy.
        boulderMaterial = BoulderRenderer.material;
        grassMaterial = GrassRenderer.material;

        var environment = 0;
        if(Stage.Instance)
        {
            environment = (int)Stage.Instance.Level.Stage.Environment;
        }

        // With no Stage instance the first season frame is used, and clamping keeps any
        // environment value inside SeasonFrames.
        environment = Mathf.Clamp(environment, 0, SeasonFrames.Length - 1);

        grassMaterial.mainTextureOffset = SeasonFrames[environment];
    }

    private void OnDestroy()
    {
        PoolService.Destroy(boulderMaterial);
        PoolService.Destroy(grassMaterial);
    }

    private void OnTileHitted(int hitPoints)
    {
        // Zero or fewer hit points means the boulder broke, so it gets the full break prefab and
        // death sound instead of a piece and the hit sound.
        if (hitPoints <= 0)
        {
            PoolService.Instantiate(BoulderBreakPrefab, transform.position, Quaternion.identity);
            Sound.Instance.Play(deathSound);
        }
        else
        {
            PoolService.Instantiate(BoulderBreakPiecePrefab, transform.position, Quaternion.identity);
            hitDesc.PlaySound(new HitArgs { DamageType = DamageMask.Physical });
        }

        // Frames advance as hit points fall: 3 gives frame 0, 1 gives frame 2, and 0 gives 3
        // before clamping to the last frame.
        var stateIndex = 3 - hitPoints;

        stateIndex = Mathf.Clamp(stateIndex, 0, StateFrames.Length - 1);

        boulderMaterial.mainTextureOffset = StateFrames[stateIndex];
    }
}
