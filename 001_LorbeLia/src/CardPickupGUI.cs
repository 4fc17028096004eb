/*
 * Keeps a pooled marker over a world pickable, moving it to that model's GUI position each frame
 * while Reward is set, and starts or stops its particles.
 */
using UnityEngine;

public class CardPickupGUI : MonoBehaviour {

    [SerializeField]
    private ParticleSystem particles;

    public Pickable Reward { get; set; }

    public void Update()
    {
        if (Reward != null)
        {
            transform.position = PickupEffects.ToGuiCoords(Reward.Model.position);
        }
    }

    public void Stop()
    {
        particles.Stop();
    }

    public void Play()
    {
        particles.Play(true);
    }
}
