using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
using Branono;
using System.Globalization;

/// <summary> Liste auxiliaire qui gère un tableau d'items et lit les données du fichier correspondant </summary>
public class ItemList : IEnumerable, IItemList
{
	/// <summary> Le chemin du fichier texte à lire, où les items sont stockés </summary>
	public const string FILE_PATH = "Assets/Resources/GameDatas/items.bytes";
	public const string FILE_PATH_APPCENTER = "items_appcenter.json";
	public const string ASSET_PATH = "GameDatas/items";

	protected List<Item> items;
	private IStorage ItemsDatasStorage;

	/// <summary> Constructeur </summary>
	public ItemList()
	{
		items = new List<Item>();
		// Once this storage holds data, later runs read it instead of the asset.
		ItemsDatasStorage = StorageFactory.createPersistentData("itemsdatas_1_2");

		Init();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return items.GetEnumerator();
	}

	public Item this[int index]
	{
		get
		{
			// An index past the end returns a fresh empty Item instead of throwing. A negative
			// index still throws.
			if(index < items.Count)
				return items[index];
			else
				return new Item();
		}
	}

	/// <summary> Nombre d'éléments dans la liste </summary>
	public int Count
	{
		get { return items.Count; }
	}

	/// <summary> Cherche le fichier et l'ouvre </summary>
	private void Init()
	{
		LoadDatas();
	}

	/// <summary> Loads items from file in Resources and replaces datas in storage in order to be able to update items </summary>
	protected virtual void LoadDatas()
	{
		// The stored copy wins over the asset. A changed asset is only picked up after SaveDatas
		// overwrites the storage.
		if(ItemsDatasStorage.Load())
		{
			//We have already saved some datas from Resources, let's load it
			Parse(ItemsDatasStorage.JsonData["datas"].Str);
		}
		else
		{
			// On ouvre le texte
			TextAsset ressource = Resources.Load<TextAsset>(ASSET_PATH);
			string content = ressource.text;

			//We load, then we save
			SaveDatas(content);

			//We parse the newly downloaded data
			Parse(content);
		}
	}

	/// <summary> Saves the content in String format in the storage </summary>
	public void SaveDatas(string datas )
	{
		//We store it
		JSONObject data = new JSONObject();
		data["datas"] = datas;
		ItemsDatasStorage.Save(data);
	}

	#region Méthodes de gestion de la liste

	public Item GetItemById(int id)
	{
		return items.FirstOrDefault(i => i.Id == id);
	}

	public int GetItemIndex(int id)
	{
		return items.FindIndex(i => i.Id == id);
	}

	public Item GetParentItem(int id)
	{
		return items.FirstOrDefault(i => i.Upgrade == id);
	}
	
	public Item GetFirstItemByType(ItemType type)
	{
		return items.FirstOrDefault(i => i.Type == type);
	}

	public int UpdateItem(Item item)
	{
		if(item.Id == 0)
		{
			// Id 0 marks a new item, which gets max Id + 1. Ids 3 and 7 give 8, and an empty list
			// gives 1.
			item.Id = (items.Count>0? items.Max(i => i.Id): 0) + 1;
			items.Add(item);
		}
		else
		{
			int index = GetItemIndex(item.Id);
			// A non-zero Id that isn't found is ignored but still returned.
			if(index >= 0)
				items[index] = item;
		}
		return item.Id;
	}

	public void DeleteItemByIndex(int index)
	{
		items.RemoveAt(index);
	}

	#endregion

	#region Méthodes de manipulation de fichiers


	/// <summary> Analyse le contenu du fichier </summary>
	public void Parse(string content)
	{
		items.Clear();
		// On analyse les données		
		content = content.Replace("\r", string.Empty);
		string[] data = content.Split("\n".ToCharArray());
		// The first line is a header and is skipped, as are blank lines.
		for(int d = 1 ; d < data.Length ; d++)
		{
			if(data[d].Trim().Length == 0) continue;
			// Each row needs at least 22 fields in this order. Fewer throws, and extras are
			// ignored.
			string[] str = data[d].Split(";".ToCharArray());
			int i = 0;
			items.Add(new Item()
			{
				Id = int.Parse(str[i++]),
				Type = (ItemType)System.Enum.Parse(typeof(ItemType), str[i++]),
				Name = str[i++],
				Key = str[i++],
				Stars = int.Parse(str[i++]),
				SoftCredits = int.Parse(str[i++]),
				HardCredits = int.Parse(str[i++]),
				BuildTime = int.Parse(str[i++]),
				BuildValue = int.Parse(str[i++]),
				Upgrade = int.Parse(str[i++]),
				SlotName = str[i++],
				TicksPerSecond = int.Parse(str[i++]),
				Vector1 = new Vector2(float.Parse(str[i++], CultureInfo.InvariantCulture), float.Parse(str[i++], CultureInfo.InvariantCulture)),
				Vector2 = new Vector2(float.Parse(str[i++], CultureInfo.InvariantCulture), float.Parse(str[i++], CultureInfo.InvariantCulture)),
				Consumption = float.Parse(str[i++], CultureInfo.InvariantCulture),
				Solidity = float.Parse(str[i++], CultureInfo.InvariantCulture),
				Weight = int.Parse(str[i++]),
				Lift = float.Parse(str[i++], CultureInfo.InvariantCulture),
				Order = int.Parse(str[i++]),
				Description = str[i++],
			});
		}

		List<Item> orderedItems = new List<Item>();
		foreach (Item item in items)
		{
			bool done = false;
			// Insertion sort by Order. Insertion happens only before a strictly greater Order, so
			// equal Orders keep file order.
			for (int i = 0; i < orderedItems.Count && !done; i++)
			{
				if (item.Order < orderedItems[i].Order)
				{
					orderedItems.Insert(i, item);
					done = true;
				}
			}
			if (!done)
			{
				orderedItems.Insert(orderedItems.Count, item);
			}
		}
		items = orderedItems;
	}
	#endregion


}
