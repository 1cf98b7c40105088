/*
 * Converts the unlocked-equipment flags into a serializable form and back. The constructor reads
 * four tables from UnlockedEquipation with GetArray 0 to 3, filling unlockedBronce, unlockedPlata,
 * unlockedOro and unlockedLegen in that order. Each table is a list of sets of booleans, and each
 * set is stored as a GearSet holding the indices of its true flags. ToUnlockedEquipation passes
 * the whole object to a new UnlockedEquipation through SetEquipations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayFabUnlockedData
{
	public List<GearSet> unlockedBronce;
	public List<GearSet> unlockedPlata;
	public List<GearSet> unlockedOro;
	public List<GearSet> unlockedLegen;

	public PlayFabUnlockedData(UnlockedEquipation ue)
	{
		List<List<bool>> forSetList;

		ue.GetArray(0, out forSetList);
		unlockedBronce = new List<GearSet>();

		// The body runs before the test, so an empty table still yields one empty GearSet; the
		// list always ends with max(1, table count) entries.
		do
		{
			GearSet GS = new GearSet();
			GS.set = new List<int>();

			unlockedBronce.Add(GS);
		}
		while (unlockedBronce.Count < forSetList.Count);

		for (int i = 0; i < forSetList.Count; i++)
		{
			for (int j = 0; j < forSetList[i].Count; j++)
			{
				// Only true flags are kept, stored as their positions: the flags [true, false,
				// true] in set i become the indices 0 and 2 in unlockedBronce[i].
				if (forSetList[i][j])
				{
					unlockedBronce[i].AddElement(j);
				}			
			}
		}

		ue.GetArray(1, out forSetList);
		unlockedPlata = new List<GearSet>();

		do
		{
			GearSet GS = new GearSet();
			GS.set = new List<int>();

			unlockedPlata.Add(GS);
		}
		while (unlockedPlata.Count < forSetList.Count);

		for (int i = 0; i < forSetList.Count; i++)
		{
			for (int j = 0; j < forSetList[i].Count; j++)
			{
				if (forSetList[i][j])
				{
					unlockedPlata[i].AddElement(j);
				}
			}
		}

		ue.GetArray(2, out forSetList);
		unlockedOro = new List<GearSet>();

		do
		{
			GearSet GS = new GearSet();
			GS.set = new List<int>();

			unlockedOro.Add(GS);
		}
		while (unlockedOro.Count < forSetList.Count);

		for (int i = 0; i < forSetList.Count; i++)
		{
			for (int j = 0; j < forSetList[i].Count; j++)
			{
				if (forSetList[i][j])
				{
					unlockedOro[i].AddElement(j);
				}
			}
		}

		ue.GetArray(3, out forSetList);
		unlockedLegen = new List<GearSet>();

		do
		{
			GearSet GS = new GearSet();
			GS.set = new List<int>();

			unlockedLegen.Add(GS);
		}
		while (unlockedLegen.Count < forSetList.Count);

		for (int i = 0; i < forSetList.Count; i++)
		{
			for (int j = 0; j < forSetList[i].Count; j++)
			{
				if (forSetList[i][j])
				{
					unlockedLegen[i].AddElement(j);
				}
			}
		}
	}

	//Pasa el json en forma de clase a una forma que acepta UnlockedEquipation
	public UnlockedEquipation ToUnlockedEquipation()
	{
		UnlockedEquipation UE = new UnlockedEquipation();

		UE.SetEquipations(this);

		return UE;
	}
}

/// <summary>
/// A default GearSet holds a null list, so set must be assigned before AddElement or GetCount is
/// called.
/// </summary>
[Serializable]
public struct GearSet
{
	public List<int> set;

	public int GetElement(int i)
	{
		return set[i];
	}

	public void AddElement(int elm)
	{
		set.Add(elm);
	}

	public int GetCount()
	{
		return set.Count;
	}
}
