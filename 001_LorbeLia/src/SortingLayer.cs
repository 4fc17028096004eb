/*
 * Holds a list of particle systems plus a sorting layer id and order. UpdateSorting copies those
 * two values onto the renderer of each listed system.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class SortingLayer : MonoBehaviour {

    [SerializeField()]
    private List<ParticleSystem> system;

    [SerializeField()]
    private int sortingOrder;

    [SerializeField()]
    private int sortingLayerId;

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, and it refills the
    /// list from this object and its children.
    /// </summary>
    public void Reset () {
        system = base.GetComponentsInChildren<ParticleSystem>().ToList();
    }

    // Use this for initialization
    public void Start () {
    }

    public void OnEnable () {
    }

    // Update is called once per frame
    public void Update () {
    }

    private void UpdateSorting() {
        for(int i = 0; i < this.system.Count; i++) {
            ParticleSystem si = this.system[i];
            si.renderer.sortingLayerID = this.sortingLayerId;
            si.renderer.sortingOrder = this.sortingOrder;
        }
    }
}
