// @generated
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopOfferRegistry : Singleton<ShopOfferRegistry> {
    public const int Length = 1;
    [SerializeField] private List<ShopOfferDesc> items;
    [SerializeField, RequiredField] private ShopOfferDesc shopoffer_gold1;
    
    public static List<ShopOfferDesc> Items { get { return Instance.items; } }
    public static ShopOfferDesc ShopOffer_Gold1 { get { return Instance.shopoffer_gold1; } }

    public static ShopOfferDesc FindByName(string name) {
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<ShopOfferDesc> FindByNames(params string[] names) {
        if (names == null || names.Length == 0) { return null; }
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<ShopOfferDesc> FindByNames(List<string> names) {
        if (names == null || names.Count == 0) { return null; }
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }
}
