/*
 * Lists what a tile can hold, stores a level's tiles in a flat row-major array, and maps each kind
 * to a one-letter code and a display colour.
 */
using System;
using UnityEngine;

/// <summary>
/// What lies on a tile of the field; Normal is an empty tile.
/// </summary>
public enum TileProperty
{
	Normal,
	FoodHotspot,
	Boulder,
	Spring,
	Marsh,
	Blocker,
	Lava,
	Ambush,
	Flowers,
	Poles,
	Loki
}

[Serializable]
public class TileArray
{
	public int Rows = 6;
	public int Columns = 10;

	/// <summary>
	/// Sized for the default 6 rows by 10 columns; changing Rows or Columns does not resize it.
	/// </summary>
	public TileProperty[] Values = new TileProperty[60];
	
	public TileProperty GetValue(int x, int y)
	{
		// Row-major: the index is x + y * Columns; e.g. x 3, y 2 with 10 columns reads index 23.
		// Only the array's own bounds check applies.
		return Values[ x + y * Columns];
	}
}

public static class TilePropertyHelper
{

	//From example level builder sheet
	private static string Normal = string.Empty; //White in XMLs
	private static string FoodHotspot = "F"; //Yellow in XMLs
	private static string Boulder = "B"; //"R" in XMLs, Magenta in Excel file.
	private static string Spring = "S"; //Green in XMLs
	private static string Marsh = "M"; //Blue in XMLs
	private static string Blocker = "X"; //Red in XMLs
	private static string Lava = "L"; //CYAN in XMLs
	private static string Ambush = "A"; //Black in XMLs
	private static string Flowers = "W";
	private static string Poles = "P";
	private static string Loki = "L";

	/// <summary>
	/// Returns the letter code for each kind; a value outside the enum throws instead of falling
	/// back to a default.
	/// </summary>
	public static string Abbrev(TileProperty tileProperty)
	{
		if(tileProperty == TileProperty.Normal) return Normal;
		if(tileProperty == TileProperty.FoodHotspot) return FoodHotspot;
		if(tileProperty == TileProperty.Boulder) return Boulder;
		if(tileProperty == TileProperty.Spring) return Spring;
		if(tileProperty == TileProperty.Marsh) return Marsh;
		if(tileProperty == TileProperty.Blocker) return Blocker;
		if(tileProperty == TileProperty.Lava) return Lava;
		if(tileProperty == TileProperty.Ambush) return Ambush;
		if(tileProperty == TileProperty.Flowers) return Flowers;
		if(tileProperty == TileProperty.Poles) return Poles;
		if(tileProperty == TileProperty.Loki) return Loki;
		throw new Exception();
	}

	/// <summary>
	/// Flowers, Poles and Loki share red with Blocker; an unknown value gives Color.clear rather
	/// than throwing.
	/// </summary>
	public static Color BackgroundColor(TileProperty tileProperty)
	{
		if(tileProperty == TileProperty.Normal) return Color.white;
		if(tileProperty == TileProperty.FoodHotspot) return Color.yellow;
		if(tileProperty == TileProperty.Boulder) return Color.magenta;
		if(tileProperty == TileProperty.Spring) return Color.green;
		if(tileProperty == TileProperty.Marsh) return Color.blue;
		if(tileProperty == TileProperty.Blocker) return Color.red;
		if(tileProperty == TileProperty.Lava) return Color.cyan;
		if(tileProperty == TileProperty.Ambush) return Color.black;
		if(tileProperty == TileProperty.Flowers) return Color.red;
		if(tileProperty == TileProperty.Poles) return Color.red;
		if(tileProperty == TileProperty.Loki) return Color.red;
		return Color.clear;
	}

	public static bool IsSorted(TileProperty tp)
	{
		return tp == TileProperty.Boulder || tp == TileProperty.Ambush || tp == TileProperty.Spring;
	}

}
