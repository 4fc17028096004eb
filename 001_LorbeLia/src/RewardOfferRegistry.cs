// @generated
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RewardOfferRegistry : Singleton<RewardOfferRegistry> {
    public const int Length = 0;
    [SerializeField] private List<RewardOfferDesc> items;
    

    public static List<RewardOfferDesc> Items { get { return Instance.items; } }

    public static RewardOfferDesc FindByName(string name) {
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<RewardOfferDesc> FindByNames(params string[] names) {
        if (names == null || names.Length == 0) { return null; }
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<RewardOfferDesc> FindByNames(List<string> names) {
        if (names == null || names.Count == 0) { return null; }
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }
}
