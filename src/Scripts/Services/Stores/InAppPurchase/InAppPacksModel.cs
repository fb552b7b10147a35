/*
 * Keeps the in-app purchase packs both as a list sorted by Index and as a dictionary keyed by
 * ProductId. The constructor loads a JSON string from persistent "Packs" storage. When that
 * storage has nothing, it reads the bundled packs.json resource, saves it and parses it. The
 * public UpdateFromJson replaces both collections but does not call Save.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using Branono;


public class InAppPacksModel : IInAppPacksModel {
	
	public List<InAppPack> PackList{ get; private set; }
	
	public Dictionary<string, InAppPack> PackDict{ get; private set; }
	
	protected IStorage PacksData;
	
	public InAppPacksModel ()
	{
		PackDict = new Dictionary<string, InAppPack> ();
		PackList = new List<InAppPack> ();
		
		PacksData = StorageFactory.createPersistentData ("Packs", true);
		
		Load ();
	}
	
	protected void Load ()
	{

		if (PacksData.Load ()) {
			// Packs are stored as one JSON string under "packs", so they are parsed again on every
			// load.
			UpdateFromJson (PacksData.JsonData["packs"].Str);
		} else {
			TextAsset res = Resources.Load<TextAsset> ("AppCenterLocalData/packs.json");
			string json = res.text;
			
			Save (json);
			UpdateFromJson (json);

		}
	}
	
	public void Save (string jsonString)
	{
		JSONObject jsonObject = new JSONObject ();
		jsonObject["packs"] = jsonString;
		PacksData.Save (jsonObject);
	}
	
	
	private void UpdateFromJson (JSONArray jsonPacks)
	{
		// A null array leaves the current packs unchanged.
		if (jsonPacks == null) {
			return;
		}
		
		PackList.Clear ();
		PackDict.Clear ();
		
		foreach (JSONValue item in jsonPacks) {
			InAppPack pack = new InAppPack (item.Obj);
			PackList.Add (pack);
			// ProductIds must be unique, because Dictionary.Add throws on a repeated key.
			PackDict.Add (pack.ProductId, pack);
		}
		
		// Sorts by Index whatever the JSON order; Indexes 3, 1, 2 become 1, 2, 3.
		PackList.Sort ((InAppPack a, InAppPack b) => {
			return a.Index.CompareTo (b.Index);
		});
	}
	
	
	public void UpdateFromJson (string jsonString)
	{
		JSONArray jsonPacks = JSONArray.Parse (jsonString);
		UpdateFromJson (jsonPacks);
	}
	
	public InAppPack GetPack (string productIdentifier)
	{
		// Dictionary.TryGetValue throws on a null key, so a null identifier returns null here; an
		// unknown identifier also gives null.
		if (productIdentifier == null || PackDict == null) {
			return null;
		}

		InAppPack pack = null;
		PackDict.TryGetValue(productIdentifier, out pack);

		return pack;
	}
	
}
