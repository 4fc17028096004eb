/*
 * Click handler that marks the cards in the open Trollopedia tab as viewed.
 */
using UnityEngine;

public class ViewCardsInCurrentTab : MonoBehaviour
{
    public void OnClick()
    {
        Singleton<TrollopediaPanel>.Instance.MarkCardsAsViewedInCurrentTab();
    }
}
