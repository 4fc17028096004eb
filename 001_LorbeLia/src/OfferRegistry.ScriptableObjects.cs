/*
 * Gives static access to offer descriptors: a serialized list of OfferDesc plus four named fields,
 * two typed OfferDesc and the others typed ShopOfferDesc and RewardOfferDesc. Each property reads
 * the Singleton Instance, and the name lookups search only the list, returning OfferDesc whatever
 * concrete object matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Retrieve all OfferDesc objects.
/// </summary>
public class OfferRegistry : Singleton<OfferRegistry>
{
    #region Constants (1)

    public const int Length = 3;

    #endregion

    #region Variables (4)

    [SerializeField]
    private List<OfferDesc> items;
    [SerializeField]
    [RequiredField]
    private OfferDesc askforreviewoffer;
    [SerializeField]
    [RequiredField]
    private OfferDesc facebooklikeoffer;
    /// <summary>
    /// The shop and reward fields keep their specific types, so their properties return those types
    /// without a cast.
    /// </summary>
    [RequiredField]
    [SerializeField]
    private ShopOfferDesc shopoffer_gold1;
    [RequiredField]
    [SerializeField]
    private RewardOfferDesc social_facebookshareoffer;

    #endregion

    #region Properties (4)

    public static List<OfferDesc> Items
    {
        // The list is returned by reference, not copied, so changes made through it are shared by
        // all lookups.
        get { return Instance.items; }
    }

    public static OfferDesc AskForReviewOffer
    {
        get { return Instance.askforreviewoffer; }
    }

    public static OfferDesc FacebookLikeOffer
    {
        get { return Instance.facebooklikeoffer; }
    }

    public static ShopOfferDesc ShopOffer_Gold1
    {
        get { return Instance.shopoffer_gold1; }
    }

    public static RewardOfferDesc Social_FacebookShareOffer
    {
        get { return Instance.social_facebookshareoffer; }
    }

    #endregion

    #region Methods (3)

    // Public Methods (3) 

    public static OfferDesc FindByName(string name)
    {
        // Null list slots are passed over before Name is read; the comparison is == against the
        // given name.
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<OfferDesc> FindByNames(params string[] names)
    {
        // Null or empty input returns null, not an empty list; a call with no arguments ends here
        // too.
        if (names == null || names.Length == 0)
            return null;

        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<OfferDesc> FindByNames(List<string> names)
    {
        if (names == null || names.Count == 0)
            return null;

        // The matches keep the list's order; an empty list is returned when no name matches.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    #endregion
}
