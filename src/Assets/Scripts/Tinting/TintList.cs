/*
 * Holds TimeTint entries loaded by Parse from semicolon-separated text and edited by id, name or
 * index. UpdateTint treats an Id of 0 as a new entry and gives it the highest id plus one; any
 * other id replaces the entry in place.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class TintList
{
	protected List<TimeTint> tints;
	protected string fileName;
	
	public TintList ()
	{
		tints = new List<TimeTint> ();
	}
	
	public TimeTint this [int index] {
		get{ 
			// An index past the end returns a new default TimeTint rather than throwing; a
			// negative index still throws.
			if (index < tints.Count)
				return tints [index]; 
			else
				return new TimeTint ();
		}
	}
	
	public int Count {
		get{ return tints.Count; }
	}
	
	public TimeTint GetTintByName (string name)
	{
		return (tints.FirstOrDefault (i => (i.Name == name)));
	}
	
	public void DeleteItemByName (string name)
	{
		tints.Remove (GetTintByName (name));
	}
	
	public int GetTintIndex (int id)
	{
		return tints.FindIndex (delegate(TimeTint i) {
			return i.Id == id;
		});
	}

	public string GetNamebyIndex(int index){		
		return tints.ElementAt(index).Name;
	}
	
	public TimeTint GetTintByIndex (int id)
	{
		return tints.ElementAt (id);
	}

	public void DeleteItemByIndex (int index)
	{
		tints.RemoveAt (index);
	}
	
	public int UpdateTint (TimeTint tint)
	{
		if (tint.Id == 0) {
			// Stored ids 2 and 5 give the new entry id 6; an empty list gives 1.
			tint.Id = (tints.Count > 0 ? tints.Max (i => i.Id) : 0) + 1;
			tints.Add (tint);
		} else {
			int currentIndex = GetTintIndex (tint.Id);
			// An unknown nonzero id stores nothing, yet its id is still returned.
			if (currentIndex >= 0) {
				tints [currentIndex] = tint;
			}
		}
		
		return tint.Id;
	}
	
	public void Parse (string content)
	{
		string[] lines = content.Split ("\n".ToCharArray ());
		
		// Starts at 1 to skip a header line. Parse appends to the list without clearing it first.
		for (int i = 1; i < lines.Length; i++) {
			if (lines [i].Trim ().Length == 0)
				continue;
			// Each row is id;name;period;r;g;b, and each colour component from 0 to 255 is divided
			// by 255, so 255 becomes 1.0.
			string[] values = lines [i].Split (";".ToCharArray ());
			tints.Add (new TimeTint {
				Id = Int32.Parse (values [0]),
				Name = values [1],
				TimePeriod = (TimePeriod)Enum.Parse (typeof(TimePeriod), values [2]),
				Tint = new Color (Int32.Parse (values [3]) / 255f, Int32.Parse (values [4]) / 255f, Int32.Parse (values [5]) / 255f),
			});
		}
	}
}
