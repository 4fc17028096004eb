/*
 * Holds the stage descriptions in two forms: one serialized list, and sixty-four single StageDesc
 * fields. Static properties expose both by reading them off the shared Instance, so callers need
 * no reference to the component. Name lookup goes only through the list. FindByName looks for an
 * entry whose Name equals the given string, and the two FindByNames overloads return every list
 * entry whose Name is among the given names. The named fields are never searched, so a stage that
 * is assigned to a field but left out of items cannot be found by name. Nothing in the class
 * writes to its fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;


public class StageRegistry : Singleton<StageRegistry> {
/// <summary>
/// Equals the number of single StageDesc fields declared below, sixty-four, from align_forest
/// through tutorial_3. It is a literal, so it does not follow changes to those fields or to items
/// on its own.
/// </summary>
public const int Length = 64;

/// <summary>
/// The list every lookup searches, and the only one. Its order sets the order of FindByNames
/// results. It may hold null slots, which the lookup predicates step over.
/// </summary>
[SerializeField] List<StageDesc> items;
/// <summary>
/// Each field below holds one stage assigned in the Unity inspector and is read only through its
/// matching static property. Because the fields are separate from items, a field and the list can
/// refer to different assets, or a stage can appear in one and not the other.
/// </summary>
[SerializeField, RequiredField] StageDesc align_forest;
[SerializeField, RequiredField] StageDesc align_marsh;
[SerializeField, RequiredField] StageDesc align_mountains;
[SerializeField, RequiredField] StageDesc debugbusy;
[SerializeField, RequiredField] StageDesc debugparade;
[SerializeField, RequiredField] StageDesc debugsingle;
[SerializeField, RequiredField] StageDesc hordetest1;
[SerializeField, RequiredField] StageDesc hordetest2;
[SerializeField, RequiredField] StageDesc userchristian;
[SerializeField, RequiredField] StageDesc userilya;
[SerializeField, RequiredField] StageDesc userskjalg;
[SerializeField, RequiredField] StageDesc userthomas;
[SerializeField, RequiredField] StageDesc m_archers;
[SerializeField, RequiredField] StageDesc m_berserk;
[SerializeField, RequiredField] StageDesc m_boom;
[SerializeField, RequiredField] StageDesc m_divider1;
[SerializeField, RequiredField] StageDesc m_divider2;
[SerializeField, RequiredField] StageDesc m_horn;
[SerializeField, RequiredField] StageDesc m_rambokk;
[SerializeField, RequiredField] StageDesc mptest1;
[SerializeField, RequiredField] StageDesc mptest2;
[SerializeField, RequiredField] StageDesc mptest3;
[SerializeField, RequiredField] StageDesc mptest4;
[SerializeField, RequiredField] StageDesc forest_1;
[SerializeField, RequiredField] StageDesc forest_10;
[SerializeField, RequiredField] StageDesc forest_11;
[SerializeField, RequiredField] StageDesc forest_2;
[SerializeField, RequiredField] StageDesc forest_3;
[SerializeField, RequiredField] StageDesc forest_4;
[SerializeField, RequiredField] StageDesc forest_5;
[SerializeField, RequiredField] StageDesc forest_6;
[SerializeField, RequiredField] StageDesc forest_7;
[SerializeField, RequiredField] StageDesc forest_8;
[SerializeField, RequiredField] StageDesc forest_9;
[SerializeField, RequiredField] StageDesc forest_boss;
[SerializeField, RequiredField] StageDesc forest_horde;
[SerializeField, RequiredField] StageDesc forest_test1;
[SerializeField, RequiredField] StageDesc forest_test2;
[SerializeField, RequiredField] StageDesc forest_test3;
[SerializeField, RequiredField] StageDesc marsh_1;
[SerializeField, RequiredField] StageDesc marsh_10;
[SerializeField, RequiredField] StageDesc marsh_2;
[SerializeField, RequiredField] StageDesc marsh_3;
[SerializeField, RequiredField] StageDesc marsh_4;
[SerializeField, RequiredField] StageDesc marsh_5;
[SerializeField, RequiredField] StageDesc marsh_6;
[SerializeField, RequiredField] StageDesc marsh_7;
[SerializeField, RequiredField] StageDesc marsh_8;
[SerializeField, RequiredField] StageDesc marsh_9;
[SerializeField, RequiredField] StageDesc marsh_boss;
[SerializeField, RequiredField] StageDesc mountains_1;
[SerializeField, RequiredField] StageDesc mountains_10;
[SerializeField, RequiredField] StageDesc mountains_2;
[SerializeField, RequiredField] StageDesc mountains_3;
[SerializeField, RequiredField] StageDesc mountains_4;
[SerializeField, RequiredField] StageDesc mountains_5;
[SerializeField, RequiredField] StageDesc mountains_6;
[SerializeField, RequiredField] StageDesc mountains_7;
[SerializeField, RequiredField] StageDesc mountains_8;
[SerializeField, RequiredField] StageDesc mountains_9;
[SerializeField, RequiredField] StageDesc mountains_boss;
[SerializeField, RequiredField] StageDesc tutorial_1;
[SerializeField, RequiredField] StageDesc tutorial_2;
[SerializeField, RequiredField] StageDesc tutorial_3;

/// <summary>
/// Hands out the list itself, not a copy, so adding, removing or reordering through it changes what
/// every later lookup sees.
/// </summary>
public static List<StageDesc> Items {
	get { return Instance.items; }
}
/// <summary>
/// Each property below reads its field off Instance at the moment it is called. It therefore
/// reflects whatever is assigned then, and holds no cached value of its own.
/// </summary>
public static StageDesc Align_Forest {
	get { return Instance.align_forest; }
}
public static StageDesc Align_Marsh {
	get { return Instance.align_marsh; }
}
public static StageDesc Align_Mountains {
	get { return Instance.align_mountains; }
}
public static StageDesc DebugBusy {
	get { return Instance.debugbusy; }
}
public static StageDesc DebugParade {
	get { return Instance.debugparade; }
}
public static StageDesc DebugSingle {
	get { return Instance.debugsingle; }
}
public static StageDesc HordeTest1 {
	get { return Instance.hordetest1; }
}
public static StageDesc HordeTest2 {
	get { return Instance.hordetest2; }
}
public static StageDesc UserChristian {
	get { return Instance.userchristian; }
}
public static StageDesc UserIlya {
	get { return Instance.userilya; }
}
public static StageDesc UserSkjalg {
	get { return Instance.userskjalg; }
}
public static StageDesc UserLorvolia {
	get { return Instance.userthomas; }
}
public static StageDesc M_Archers {
	get { return Instance.m_archers; }
}
public static StageDesc M_Berserk {
	get { return Instance.m_berserk; }
}
public static StageDesc M_Boom {
	get { return Instance.m_boom; }
}
public static StageDesc M_Divider1 {
	get { return Instance.m_divider1; }
}
public static StageDesc M_Divider2 {
	get { return Instance.m_divider2; }
}
public static StageDesc M_Horn {
	get { return Instance.m_horn; }
}
public static StageDesc M_RamBokk {
	get { return Instance.m_rambokk; }
}
public static StageDesc MPTest1 {
	get { return Instance.mptest1; }
}
public static StageDesc MPTest2 {
	get { return Instance.mptest2; }
}
public static StageDesc MPTest3 {
	get { return Instance.mptest3; }
}
public static StageDesc MPTest4 {
	get { return Instance.mptest4; }
}
public static StageDesc Forest_1 {
	get { return Instance.forest_1; }
}
public static StageDesc Forest_10 {
	get { return Instance.forest_10; }
}
public static StageDesc Forest_11 {
	get { return Instance.forest_11; }
}
public static StageDesc Forest_2 {
	get { return Instance.forest_2; }
}
public static StageDesc Forest_3 {
	get { return Instance.forest_3; }
}
public static StageDesc Forest_4 {
	get { return Instance.forest_4; }
}
public static StageDesc Forest_5 {
	get { return Instance.forest_5; }
}
public static StageDesc Forest_6 {
	get { return Instance.forest_6; }
}
public static StageDesc Forest_7 {
	get { return Instance.forest_7; }
}
public static StageDesc Forest_8 {
	get { return Instance.forest_8; }
}
public static StageDesc Forest_9 {
	get { return Instance.forest_9; }
}
public static StageDesc Forest_Boss {
	get { return Instance.forest_boss; }
}
public static StageDesc Forest_Horde {
	get { return Instance.forest_horde; }
}
public static StageDesc Forest_Test1 {
	get { return Instance.forest_test1; }
}
public static StageDesc Forest_Test2 {
	get { return Instance.forest_test2; }
}
public static StageDesc Forest_Test3 {
	get { return Instance.forest_test3; }
}
public static StageDesc Marsh_1 {
	get { return Instance.marsh_1; }
}
public static StageDesc Marsh_10 {
	get { return Instance.marsh_10; }
}
public static StageDesc Marsh_2 {
	get { return Instance.marsh_2; }
}
public static StageDesc Marsh_3 {
	get { return Instance.marsh_3; }
}
public static StageDesc Marsh_4 {
	get { return Instance.marsh_4; }
}
public static StageDesc Marsh_5 {
	get { return Instance.marsh_5; }
}
public static StageDesc Marsh_6 {
	get { return Instance.marsh_6; }
}
public static StageDesc Marsh_7 {
	get { return Instance.marsh_7; }
}
public static StageDesc Marsh_8 {
	get { return Instance.marsh_8; }
}
public static StageDesc Marsh_9 {
	get { return Instance.marsh_9; }
}
public static StageDesc Marsh_Boss {
	get { return Instance.marsh_boss; }
}
public static StageDesc Mountains_1 {
	get { return Instance.mountains_1; }
}
public static StageDesc Mountains_10 {
	get { return Instance.mountains_10; }
}
public static StageDesc Mountains_2 {
	get { return Instance.mountains_2; }
}
public static StageDesc Mountains_3 {
	get { return Instance.mountains_3; }
}
public static StageDesc Mountains_4 {
	get { return Instance.mountains_4; }
}
public static StageDesc Mountains_5 {
	get { return Instance.mountains_5; }
}
public static StageDesc Mountains_6 {
	get { return Instance.mountains_6; }
}
public static StageDesc Mountains_7 {
	get { return Instance.mountains_7; }
}
public static StageDesc Mountains_8 {
	get { return Instance.mountains_8; }
}
public static StageDesc Mountains_9 {
	get { return Instance.mountains_9; }
}
public static StageDesc Mountains_Boss {
	get { return Instance.mountains_boss; }
}
public static StageDesc Tutorial_1 {
	get { return Instance.tutorial_1; }
}
public static StageDesc Tutorial_2 {
	get { return Instance.tutorial_2; }
}
public static StageDesc Tutorial_3 {
	get { return Instance.tutorial_3; }
}
	
	/// <summary>
	/// The predicate tests desc for null before it reads desc.Name, so an empty slot in items does
	/// not throw. The comparison is string ==, which is ordinal and case-sensitive, so "Forest_1"
	/// would not match "forest_1". A null name matches an entry whose own Name is null.
	/// </summary>
	public static StageDesc FindByName( string name ) {
		
		return StageRegistry.Items.FindFirstOrDefault( desc => ( desc != null ) && ( desc.Name == name ) );
	}
	
	/// <summary>
	/// Returns null, not an empty list, when names is null or has no elements, but it returns an
	/// empty list from FindAll when names is given and nothing matches. Callers have to handle both
	/// results.
	/// </summary>
	public static List<StageDesc> FindByNames( params string[] names ) {
		
		// Example: with items [a, b, c] and names ("c", "a", "c"), the guard passes and the result
		// is [a, c]. With no arguments at all, names is an empty array and the method returns null
		// here.
		if ( ( names == null ) || ( names.Length == 0 ) ) {
			
			return null;
		}
		
		// Entries come back in list order, not in the order of names. A name repeated in names
		// still yields its entry once, while duplicate entries in the list each come back. There
		// is a null check on desc here, so an empty slot in items is skipped, as in FindByName.
		return StageRegistry.Items.FindAll( desc => ( desc != null ) && names.Contains( desc.Name ) );
	}
	
	/// <summary>
	/// The same search for a List&lt;string&gt;. Here names.Contains is List&lt;string&gt;.Contains
	/// with default string equality, so it matches exactly what the array overload matches.
	/// </summary>
	public static List<StageDesc> FindByNames( List<string> names ) {
		
		// Keeps the same contract as the params overload: null names or a zero Count gives null
		// rather than an empty list.
		if ( ( names == null ) || ( names.Count == 0 ) ) {
			
			return null;
		}
		
		// FindAll builds a new list on each call, so the caller may change the result without
		// touching items, though the entries are the same StageDesc objects. Results follow items
		// order, and a name repeated in names still yields its entry once.
		return StageRegistry.Items.FindAll( desc => ( desc != null ) && names.Contains( desc.Name ) );
	}
}
