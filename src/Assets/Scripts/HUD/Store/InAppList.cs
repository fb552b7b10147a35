/*
 * Holds the store offers as a list of InAppParams. The list is filled either from a built-in set
 * of ten offers or by Parse from semicolon-separated text that starts with a header line. It is
 * read by index, by id or as a whole. GetList hands out the live list, so changes made by callers
 * show up here.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

// store list of inAppParams 
public class InAppList : IInAppList
{	
	public List<InAppParams> inAppParamslist;

	public InAppList()
	{
		inAppParamslist = new List<InAppParams>();
	}

	void Start ()
	{
	
	}

	/// <summary>
	/// An index at or past Count returns a default InAppParams (id 0, null texts) instead of
	/// throwing.
	/// </summary>
	public InAppParams this[int index]{get{ return (index>=inAppParamslist.Count)? default(InAppParams):inAppParamslist[index]; }}
	public int Count {get{ return inAppParamslist.Count; }}

	public InAppParams GetParamsDataById(int id)
	{
		// Returns the first offer with that id, or a default InAppParams when none matches.
		return inAppParamslist.FirstOrDefault(l => l.Id==id);
	}

	public List<InAppParams> GetList()
	{
		return inAppParamslist;
	}

	public void AddDefaultParams()
	{
		inAppParamslist.Add(new InAppParams(){Id=1, Label="5", Price="1,99€"});
		inAppParamslist.Add(new InAppParams(){Id=2, Label="15", Price="2,99€"});
		inAppParamslist.Add(new InAppParams(){Id=3, Label="50", Price="6,99€"});
		inAppParamslist.Add(new InAppParams(){Id=4, Label="100", Price="10,99€"});
		inAppParamslist.Add(new InAppParams(){Id=5, Label="200", Price="15,99€"});
		inAppParamslist.Add(new InAppParams(){Id=6, Label="100", Price="1,99€"});
		inAppParamslist.Add(new InAppParams(){Id=7, Label="500", Price="3,99€"});
		inAppParamslist.Add(new InAppParams(){Id=8, Label="1000", Price="6,99€"});
		inAppParamslist.Add(new InAppParams(){Id=9, Label="2000", Price="10,99€"});
		inAppParamslist.Add(new InAppParams(){Id=10, Label="10000", Price="20,99€"});
	}

	public void Parse(string content)
	{
		var data = content.Split("\n".ToCharArray());
		// i = 1 : remove first line (col titles)
		for (int i = 1; i < data.Length; i++)
		{
			// Blank lines are skipped. Every other line needs at least three ';' fields, in the
			// order integer id, label, price; any extra fields are ignored.
			if(!String.IsNullOrEmpty(data[i]))
			{
				var temp = data[i].Split(";".ToCharArray());
				int j = 0;
				inAppParamslist.Add(
					new InAppParams() 
					{
						Id = int.Parse(temp[j++]), 
						Label = temp[j++], 
						Price = temp[j++]
					});
			}
		}
	}
}


public struct InAppParams : IInAppParams
{
	public int Id { get; set; }
	public string Label { get; set; }
	public string Price { get; set; }
}
