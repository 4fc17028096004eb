/*
 * Test component that walks rounds 0 to 29 of an endless level descriptor. For each round it asks
 * for a level entry, a random level and the special units, and logs an error when no level or no
 * special unit comes back.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessTest : MonoBehaviour
{
    public EndlessLevelDesc Level;

    private void Start ()
	{
	    // Nothing is tested without an assigned Level.
	    if (Level == null)
	    {
	        Debug.LogError("Missing level desc");
	        return;
	    }

	    for (int round = 0; round < 30; ++round)
	    {
	        EndlessLevelDesc.LevelEntry levelEntry = Level.GetLevelEntry(round);

	        LevelDesc level = Level.GetRandomLevel(levelEntry);
	        if (level == null)
	        {
	            Debug.LogError("No level selected");
	        }

	        List<EndlessSpecialUnitDesc.UnitEntry> units = Level.GetSpecialUnits(round);
	        if (units == null || units.Count == 0)
	        {
	            Debug.LogError("No special units available");
	        }
	        else
	        {
                string s = "Found " + units.Count + " unit(s): ";
	            foreach (EndlessSpecialUnitDesc.UnitEntry unit in units)
	            {
                    // Each unit is listed with its cost formatted to no decimal places.
                    s += string.Format("{0} ({1:0}), ", unit, unit.Cost);
	            }
	        }
	    }
    }
}
