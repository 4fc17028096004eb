// @generated
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestRegistry : Singleton<QuestRegistry> {
    public const int Length = 11;
    [SerializeField] private List<QuestDesc> items;
    [SerializeField, RequiredField] private CompleteRandomStageQuest questcompleteforeststage;
    [SerializeField, RequiredField] private CompleteRandomStageQuest questcompletemarshstage;
    [SerializeField, RequiredField] private CompleteRandomStageQuest questcompletemountainsstage;
    [SerializeField, RequiredField] private DefeatBossQuest questdefeatforestboss;
    [SerializeField, RequiredField] private DefeatBossQuest questdefeatmarshboss;
    [SerializeField, RequiredField] private DefeatBossQuest questdefeatmountainsboss;
    [SerializeField, RequiredField] private DefeatVikingsQuest questdefeatvikings;
    [SerializeField, RequiredField] private DefeatVikingsWithSpecificCardsQuest questdefeatvikingswithcards10;
    [SerializeField, RequiredField] private DefeatVikingsWithSpecificCardsQuest questdefeatvikingswithcards20;
    [SerializeField, RequiredField] private DefeatVikingsQuest questfirst;
    [SerializeField, RequiredField] private GainValhallaGemsQuest questgainsinglevalhallagem;
    
    public static List<QuestDesc> Items { get { return Instance.items; } }
    public static CompleteRandomStageQuest QuestCompleteForestStage { get { return Instance.questcompleteforeststage; } }
    public static CompleteRandomStageQuest QuestCompleteMarshStage { get { return Instance.questcompletemarshstage; } }
    public static CompleteRandomStageQuest QuestCompleteMountainsStage { get { return Instance.questcompletemountainsstage; } }
    public static DefeatBossQuest QuestDefeatForestBoss { get { return Instance.questdefeatforestboss; } }
    public static DefeatBossQuest QuestDefeatMarshBoss { get { return Instance.questdefeatmarshboss; } }
    public static DefeatBossQuest QuestDefeatMountainsBoss { get { return Instance.questdefeatmountainsboss; } }
    public static DefeatVikingsQuest QuestDefeatVikings { get { return Instance.questdefeatvikings; } }
    public static DefeatVikingsWithSpecificCardsQuest QuestDefeatVikingsWithCards10 { get { return Instance.questdefeatvikingswithcards10; } }
    public static DefeatVikingsWithSpecificCardsQuest QuestDefeatVikingsWithCards20 { get { return Instance.questdefeatvikingswithcards20; } }
    public static DefeatVikingsQuest QuestFirst { get { return Instance.questfirst; } }
    public static GainValhallaGemsQuest QuestGainSingleValhallaGem { get { return Instance.questgainsinglevalhallagem; } }

    public static QuestDesc FindByName(string name) {
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<QuestDesc> FindByNames(params string[] names) {
        if (names == null || names.Length == 0) { return null; }
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<QuestDesc> FindByNames(List<string> names) {
        if (names == null || names.Count == 0) { return null; }
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }
}
