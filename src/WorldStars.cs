/*
 * Wraps a list of per-world star counts in a serializable struct and can copy it into a list of
 * ProtectedInt values in the same order.
 */
using System;
using System.Collections.Generic;


[Serializable]
public struct WorldStars
{
	public List<int> worldStars;

	public int GetElement(int i)
	{
		return worldStars[i];
	}

	public void AddElement(int elm)
	{
		worldStars.Add(elm);
	}

	public void ToProtectedList(out List<ProtectedInt> list)
	{
		list = new List<ProtectedInt>(worldStars.Count);

		foreach (int elm in worldStars)
		{
			list.Add(new ProtectedInt(elm));
		}
	}
}
