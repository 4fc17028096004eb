/*
 * Does for troll descriptions what StageRegistry does for stages. It keeps twenty-one single
 * TrollDesc fields and one serialized list, and reads all of them through static properties off
 * the shared Instance. Name lookup searches only the list: FindByName takes one name, and the
 * FindByNames overloads return every listed entry whose Name is among the given names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;


public class TrollRegistry : Singleton<TrollRegistry> {
/// <summary>
/// A literal count of the TrollDesc fields below, twenty-one. It is not derived from items and
/// changes only by hand.
/// </summary>
public const int Length = 21;

/// <summary>
/// The list that every lookup searches. Its order is the order of FindByNames results, and null
/// slots in it are skipped. The single fields below are never searched.
/// </summary>
[SerializeField] List<TrollDesc> items;
[SerializeField, RequiredField] TrollDesc chat_trollemmaworried;
[SerializeField, RequiredField] TrollDesc trollbomberman;
[SerializeField, RequiredField] TrollDesc trollcryingmushroom;
[SerializeField, RequiredField] TrollDesc trolldwarf;
[SerializeField, RequiredField] TrollDesc trollemma;
[SerializeField, RequiredField] TrollDesc trollfighter;
[SerializeField, RequiredField] TrollDesc trollheadthrower;
[SerializeField, RequiredField] TrollDesc trolllindwormair;
[SerializeField, RequiredField] TrollDesc trolllindwormfire;
[SerializeField, RequiredField] TrollDesc trolllurker;
[SerializeField, RequiredField] TrollDesc trollminer;
[SerializeField, RequiredField] TrollDesc trolloneshot;
[SerializeField, RequiredField] TrollDesc trollpalisade;
[SerializeField, RequiredField] TrollDesc trollpetrifiedslingshot;
[SerializeField, RequiredField] TrollDesc trollpetrifiedslingshothard;
[SerializeField, RequiredField] TrollDesc trollshamanhealer;
[SerializeField, RequiredField] TrollDesc trollshamanlightning;
[SerializeField, RequiredField] TrollDesc trollslingshot;
[SerializeField, RequiredField] TrollDesc trollslingshot2;
[SerializeField, RequiredField] TrollDesc trollspitter;
[SerializeField, RequiredField] TrollDesc trollstoner;

/// <summary>
/// Returns the list itself, so edits made through it reach every later lookup.
/// </summary>
public static List<TrollDesc> Items {
	get { return Instance.items; }
}
public static TrollDesc Chat_TrollEmmaWorried {
	get { return Instance.chat_trollemmaworried; }
}
public static TrollDesc TrollBomberman {
	get { return Instance.trollbomberman; }
}
public static TrollDesc TrollCryingMushroom {
	get { return Instance.trollcryingmushroom; }
}
public static TrollDesc TrollDwarf {
	get { return Instance.trolldwarf; }
}
public static TrollDesc TrollEmma {
	get { return Instance.trollemma; }
}
public static TrollDesc TrollFighter {
	get { return Instance.trollfighter; }
}
public static TrollDesc TrollHeadThrower {
	get { return Instance.trollheadthrower; }
}
public static TrollDesc TrollLindwormAir {
	get { return Instance.trolllindwormair; }
}
public static TrollDesc TrollLindwormFire {
	get { return Instance.trolllindwormfire; }
}
public static TrollDesc TrollLurker {
	get { return Instance.trolllurker; }
}
public static TrollDesc TrollMiner {
	get { return Instance.trollminer; }
}
public static TrollDesc TrollOneshot {
	get { return Instance.trolloneshot; }
}
public static TrollDesc TrollPalisade {
	get { return Instance.trollpalisade; }
}
public static TrollDesc TrollPetrifiedSlingshot {
	get { return Instance.trollpetrifiedslingshot; }
}
public static TrollDesc TrollPetrifiedSlingshotHard {
	get { return Instance.trollpetrifiedslingshothard; }
}
public static TrollDesc TrollShamanHealer {
	get { return Instance.trollshamanhealer; }
}
public static TrollDesc TrollShamanLightning {
	get { return Instance.trollshamanlightning; }
}
public static TrollDesc TrollSlingshot {
	get { return Instance.trollslingshot; }
}
public static TrollDesc TrollSlingshot2 {
	get { return Instance.trollslingshot2; }
}
public static TrollDesc TrollSpitter {
	get { return Instance.trollspitter; }
}
public static TrollDesc TrollStoner {
	get { return Instance.trollstoner; }
}


	
	/// <summary>
	/// The null check runs before desc.Name is read, so empty slots do not throw. String == matches
	/// case-sensitively, and a null name matches an entry whose Name is null.
	/// </summary>
	public static TrollDesc FindByName( string name ) {
		
		return TrollRegistry.Items.FindFirstOrDefault( desc => ( desc != null ) && ( desc.Name == name ) );
	}
	
	/// <summary>
	/// With items [a, b, c] and names ("c", "a", "c"), this returns [a, c]. Null or empty names
	/// gives null, while names that match nothing give an empty list.
	/// </summary>
	public static List<TrollDesc> FindByNames( params string[] names ) {
		
		if ( ( names == null ) || ( names.Length == 0 ) ) {
			
			return null;
		}
		
		// Results keep list order, and duplicates in names do not repeat results. As in
		// FindByName, null entries are skipped.
		return TrollRegistry.Items.FindAll( desc => ( desc != null ) && names.Contains( desc.Name ) );
	}
	
	/// <summary>
	/// The List&lt;string&gt; form of the search. It gives the same null result for null or empty
	/// names and the same list-ordered, one-per-entry result.
	/// </summary>
	public static List<TrollDesc> FindByNames( List<string> names ) {
		
		if ( ( names == null ) || ( names.Count == 0 ) ) {
			
			return null;
		}
		
		// FindAll returns a fresh list on each call, so changing it leaves items untouched.
		return TrollRegistry.Items.FindAll( desc => ( desc != null ) && names.Contains( desc.Name ) );
	}
}
