/*
 * Holds serialized descriptions of viking and boss units: a general items list used for name
 * lookups, plus one required reference per named unit. Static properties read each reference
 * through the singleton Instance, so callers never hold the registry itself. The name lookups
 * search only items, so a named reference that is not also placed in items cannot be found by
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Object = UnityEngine.Object;

public class VikingRegistry  : Singleton<VikingRegistry>
{
	/// <summary>
	/// Equals the number of named unit fields below, 41. Nothing here checks it against items.
	/// </summary>
	public const int Length = 41;
	
	/// <summary>
	/// Full roster used by the lookups. Entries may be null, which FindByName and FindByNames
	/// tolerate.
	/// </summary>
	[SerializeField]
	private List<VikingDesc> items;
		
	/// <summary>
	/// The boss fields come in variants such as normal and hard. Each variant is a separate
	/// reference, and nothing here links a variant to its base.
	/// </summary>
	[SerializeField, RequiredField]
	private VikingDesc bossgimp_hard;
			
	[SerializeField, RequiredField]
	private VikingDesc bossgimp_normal;
			
	[SerializeField, RequiredField]
	private VikingDesc bossgimp_victim;
				
	[SerializeField, RequiredField]
	private VikingDesc bossloki;
			
	[SerializeField, RequiredField]
	private VikingDesc bossodin_hard;
				
	[SerializeField, RequiredField]
	private VikingDesc bossodin_icewall;
			
	[SerializeField, RequiredField]
	private VikingDesc bossodin_normal;
				
	[SerializeField, RequiredField]
	private VikingDesc bossthor_hard;
			
	[SerializeField, RequiredField]
	private VikingDesc bossthor_normal;
				
	[SerializeField, RequiredField]
	private VikingDesc bossthorgoatbottom_hard;
				
	[SerializeField, RequiredField]
	private VikingDesc bossthorgoatbottom_normal;
				
	[SerializeField, RequiredField]
	private VikingDesc bossthorgoatraid;
				
	[SerializeField, RequiredField]
	private VikingDesc bossthorgoatupper_hard;
			
	[SerializeField, RequiredField]
	private VikingDesc bossthorgoatupper_normal;
				
	/// <summary>
	/// Regular units follow. Like the bosses, each of these fields is assigned independently of
	/// items.
	/// </summary>
	[SerializeField, RequiredField]
	private VikingDesc vikingarcher;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingberserker;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingberserkerwolf;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingbigboy;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingbomber;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingeinherjararmorhammer;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingeinherjararmorspear;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingeinherjararmorsword;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingeinherjarhammer;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingeinherjarspear;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingeinherjarsword;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingmeleearmorhammer;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingmeleearmorspear;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingmeleearmorstilts;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingmeleearmorsword;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingmeleehammer;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingmeleespear;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingmeleestilts;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingmeleesword;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingmeleeswordshieldwood;
			
	[SerializeField, RequiredField]
	private VikingDesc vikingrambokk;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingsupporter;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingsupporterarmor;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingtimcan;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingtrell;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingvalkyrie;
				
	[SerializeField, RequiredField]
	private VikingDesc vikingwavewarning;
		
	/// <summary>
	/// Returns the registry's own list rather than a copy, so adding or removing entries through it
	/// changes what the lookups see.
	/// </summary>
	public static List<VikingDesc> Items
	{
		 get 
		 {
		 	return Instance.items;
		 }
	}
		
	/// <summary>
	/// Each static accessor returns the stored reference as it is, with no null check or fallback.
	/// </summary>
	public static VikingDesc BossGimp_Hard 
	{ 
		get
		{
			return Instance.bossgimp_hard;
		}
	}
		
	public static VikingDesc BossGimp_Normal 
	{ 
		get
		{
			return Instance.bossgimp_normal;
		}
	}
		
	public static VikingDesc BossGimp_Victim 
	{ 
		get
		{
			return Instance.bossgimp_victim;
		}
	}
		public static VikingDesc BossLoki 
	{ 
		get
		{
			return Instance.bossloki;
		}
	}
		
	public static VikingDesc BossOdin_Hard 
	{ 
		get
		{
			return Instance.bossodin_hard;
		}
	}
		
	public static VikingDesc BossOdin_IceWall 
	{ 
		get
		{
			return Instance.bossodin_icewall;
		}
	}
		
	public static VikingDesc BossOdin_Normal 
	{ 
		get
		{
			return Instance.bossodin_normal;
		}
	}
		
	public static VikingDesc BossThor_Hard 
	{ 
		get
		{
			return Instance.bossthor_hard;
		}
	}
		
	public static VikingDesc BossThor_Normal 
	{ 
		get
		{
			return Instance.bossthor_normal;
		}
	}
		public static VikingDesc BossThorGoatBottom_Hard 
	{ 
		get
		{
			return Instance.bossthorgoatbottom_hard;
		}
	}
		public static VikingDesc BossThorGoatBottom_Normal 
	{ 
		get
		{
			return Instance.bossthorgoatbottom_normal;
		}
	}
		public static VikingDesc BossThorGoatRaid 
	{ 
		get
		{
			return Instance.bossthorgoatraid;
		}
	}
		
	public static VikingDesc BossThorGoatUpper_Hard 
	{ 
		get
		{
			return Instance.bossthorgoatupper_hard;
		}
	}
		
	public static VikingDesc BossThorGoatUpper_Normal 
	{ 
		get
		{
			return Instance.bossthorgoatupper_normal;
		}
	}
		
	public static VikingDesc VikingArcher 
	{ 
		get
		{
			return Instance.vikingarcher;
		}
	}
		
	public static VikingDesc VikingBerserker 
	{ 
		get
		{
			return Instance.vikingberserker;
		}
	}
		
	public static VikingDesc VikingBerserkerWolf 
	{ 
		get
		{
			return Instance.vikingberserkerwolf;
		}
	}
		public static VikingDesc VikingBigBoy 
	{ 
		get
		{
			return Instance.vikingbigboy;
		}
	}
		public static VikingDesc VikingBomber 
	{ 
		get
		{
			return Instance.vikingbomber;
		}
	}
		
	public static VikingDesc VikingEinherjarArmorHammer 
	{ 
		get
		{
			return Instance.vikingeinherjararmorhammer;
		}
	}
		
	public static VikingDesc VikingEinherjarArmorSpear 
	{ 
		get
		{
			return Instance.vikingeinherjararmorspear;
		}
	}
		public static VikingDesc VikingEinherjarArmorSword 
	{ 
		get
		{
			return Instance.vikingeinherjararmorsword;
		}
	}
		public static VikingDesc VikingEinherjarHammer 
	{ 
		get
		{
			return Instance.vikingeinherjarhammer;
		}
	}
		
	public static VikingDesc VikingEinherjarSpear 
	{ 
		get
		{
			return Instance.vikingeinherjarspear;
		}
	}
		
	public static VikingDesc VikingEinherjarSword 
	{ 
		get
		{
			return Instance.vikingeinherjarsword;
		}
	}
		
	public static VikingDesc VikingMeleeArmorHammer 
	{ 
		get
		{
			return Instance.vikingmeleearmorhammer;
		}
	}
		public static VikingDesc VikingMeleeArmorSpear 
	{ 
		get
		{
			return Instance.vikingmeleearmorspear;
		}
	}
		
	public static VikingDesc VikingMeleeArmorStilts 
	{ 
		get
		{
			return Instance.vikingmeleearmorstilts;
		}
	}
		
	public static VikingDesc VikingMeleeArmorSword 
	{ 
		get
		{
			return Instance.vikingmeleearmorsword;
		}
	}
		
	public static VikingDesc VikingMeleeHammer 
	{ 
		get
		{
			return Instance.vikingmeleehammer;
		}
	}
		
	public static VikingDesc VikingMeleeSpear 
	{ 
		get
		{
			return Instance.vikingmeleespear;
		}
	}
		public static VikingDesc VikingMeleeStilts 
	{ 
		get
		{
			return Instance.vikingmeleestilts;
		}
	}
	public static VikingDesc VikingMeleeSword 
	{ 
		get
		{
			return Instance.vikingmeleesword;
		}
	}
		
	public static VikingDesc VikingMeleeSwordShieldWood 
	{ 
		get
		{
			return Instance.vikingmeleeswordshieldwood;
		}
	}
		
	public static VikingDesc VikingRamBokk 
	{ 
		get
		{
			return Instance.vikingrambokk;
		}
	}
		
	public static VikingDesc VikingSupporter 
	{ 
		get
		{
			return Instance.vikingsupporter;
		}
	}
		
	public static VikingDesc VikingSupporterArmor 
	{ 
		get
		{
			return Instance.vikingsupporterarmor;
		}
	}
		
	public static VikingDesc VikingTimcan 
	{ 
		get
		{
			return Instance.vikingtimcan;
		}
	}
		
	public static VikingDesc VikingTrell 
	{ 
		get
		{
			return Instance.vikingtrell;
		}
	}
		
	public static VikingDesc VikingValkyrie 
	{ 
		get
		{
			return Instance.vikingvalkyrie;
		}
	}
		public static VikingDesc VikingWaveWarning 
	{ 
		get
		{
			return Instance.vikingwavewarning;
		}
	}
	/// <summary>
	/// Matching uses exact, case-sensitive string equality on Name.
	/// </summary>
	public static VikingDesc FindByName(string name)
	{
	    return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
	}

	/// <summary>
	/// Results follow the order of items, not of names. Names A and B against items B, null, A give
	/// B then A, and a name asked for twice still yields each entry once.
	/// </summary>
	public static List<VikingDesc> FindByNames(params string[] names)
	{
	    // A null or empty request returns null, whereas a request that matches nothing returns an
	    // empty list from FindAll.
	    if(null == names || names.Length == 0)
	    {
	        return null;
	    }

	    // Null entries in items are skipped before desc.Name is read.
	    return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
	}

	/// <summary>
	/// Same lookup for a list of names, where Contains is the List method rather than the array
	/// extension. An item that appears twice in items appears twice in the result.
	/// </summary>
	public static List<VikingDesc> FindByNames(List<string> names)
	{
	    if(null == names || names.Count == 0)
	    {
            return null;
	    }

	    return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
	}
}
