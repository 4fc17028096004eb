/*
 * Debug HUD manager that spawns floating heal and damage numbers over units when the DebugSettings
 * DamageNumbers flag is on. Heals show green, damage to Vikings yellow, and other damage red. Each
 * number comes from a pool, is parented to the debug HUD panel, and is placed at the unit's screen
 * position.
 */
using UnityEngine;

internal class UnitDebugManager : Singleton<UnitDebugManager>
{
    public Texture ProgressBarBackTexture;
    public Texture HealthBarTexture;
    public Texture EquipmentBarTexture;
    public Texture CollisionBoundsTexture;
    public Texture AbilityCooldownTexture;
    public Texture AbilityReadyIcon;
    public UIPanel debugHudPanel;

    public float ProgressBarWidth = 50;
    public float ProgressBarOffset = -75;
    public float HealthBarHeight = 6;
    public float EquipmentBarHeight = 3;
    public float AbilityCooldownBarHeight = 3;
    public float AbilityIconScale = 0.03f;

    [SerializeField]
    private GameObject damageNumPrefab;

    public void CreateHealNumber(Unit target, int number)
    {
        CreateDamageNumber(target, number, Color.green);
    }

    public void CreateDamageNumber(Unit target, int number)
    {
        CreateDamageNumber(target, number, target is Viking ? Color.yellow : Color.red);
    }

    /// <summary>
    /// Nothing is spawned while DamageNumbers is off.
    /// </summary>
    private void CreateDamageNumber(Unit target, int number, Color color)
    {
        if (Singleton<DebugSettings>.Instance.DamageNumbers)
        {
            GameObject num = PoolService.Instantiate(damageNumPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            num.transform.parent = debugHudPanel.transform;

            // Viewport coordinates run from 0 to 1.
            Vector3 p = Camera.main.WorldToViewportPoint(target.gameObject.transform.position);
            // Recentered so that 0 is the middle of the screen, with x scaled by aspect. Example:
            // viewport (0.75, 0.5) at aspect 16/9 gives x = 0.25 × 1.78 × 2 ≈ 0.89 and y = 0.
            num.transform.position = new Vector3((p.x - .5F) * Camera.main.aspect * 2.0f, 2.0f * (p.y - .5F), 1.0f);

            DamageNumber control = num.GetComponent<DamageNumber>();
            control.Color = color;
            control.Number = number;
        }
    }
}
