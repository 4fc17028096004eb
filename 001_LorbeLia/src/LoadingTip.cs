using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads a tip and shows it in a label
/// </summary>
public class LoadingTip : MonoBehaviour
{
    [SerializeField] UILabel tipLabel;

    void Start()
    {
        StartCoroutine(SetTipLabel());
    }

    IEnumerator SetTipLabel()
    {
        // Waits frame by frame until the tip service exists, because it may be created after this
        // label starts.
        while (!Singleton<TipService>.HasInstance())
        {
            yield return null;
        }
        this.tipLabel.text = Singleton<TipService>.Instance.GenerateTipLoc();
    }


}
