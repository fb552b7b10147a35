using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
using Branono;

/// <summary> Liste auxiliaire qui gre un tableau de niveaux et lit les donnees des fichiers </summary>
public class LevelList : IEnumerable, ILevelList
{
	/// <summary> Le chemin du fichier texte a lire, ou les niveaux sont stockes </summary>
	public const string FILE_PATH = "Assets/Resources/GameDatas/levels.bytes";
	public const string FILE_PATH_APPCENTER = "levels_appcenter.json";
	public const string ASSET_PATH = "GameDatas/levels";

	public List<LevelConfig> levels;
	private IStorage LevelDatasStorage;

	/// <summary> Constructeur </summary>
	public LevelList()
	{
		levels = new List<LevelConfig>();
		LevelDatasStorage = StorageFactory.createPersistentData("leveldatas");

		LoadDatas();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return levels.GetEnumerator();
	}

	public LevelConfig this[int index]
	{
		get
		{
			if(index < levels.Count)
				return levels[index];
			else
				return new LevelConfig();
		}
	}

	/// <summary> Nombre d'elements dans la liste </summary>
	public int Count
	{
		get { return levels.Count; }
	}

	/// <summary> On cherche l'id du dernier gate jure du niveau actuel, a partir de la liste triee </summary>
	public int GetPreviousGate(int levelId)
	{
		int idGate = 0;
		foreach(LevelConfig level in levels)
		{
			if(level.Id == levelId)
			{
				break;
			}
			if(level.Id == level.IdGate)
			{
				idGate = level.Id;
			}
		}
		return idGate;
	}

	/// <summary> Loads levels from file in Resources and replaces datas in storage in order to be able to update levels </summary>
	protected virtual void LoadDatas()
	{
		if(LevelDatasStorage.Load())
		{
			//We have already saved some datas from Resources, let's load it
			Parse(LevelDatasStorage.JsonData["datas"].Str);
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
	public void SaveDatas(string datas)
	{
		//We store it
		JSONObject data = new JSONObject();
		data["datas"] = datas;
		LevelDatasStorage.Save(data);
	}

	#region Methodes de gestion de la liste

	public LevelConfig GetLevelDataById(int id)
	{
		return levels.FirstOrDefault(l => l.Id == id);
	}

	#endregion

	#region Methodes de manipulation de fichiers

	/// <summary> Analyse le contenu du fichier </summary>
	public void Parse(string content)
	{
		levels.Clear();
		// On analyse les donnees
		string[] data = content.Split("\n".ToCharArray());
		for(int d = 1 ; d < data.Length ; d++)
		{
			if(!string.IsNullOrEmpty(data[d]))
			{
				string[] str = data[d].Split(";".ToCharArray());
				int i = 0;
				levels.Add(new LevelConfig()
				{
					Id = int.Parse(str[i++]),
					Name = str[i++],
					Stars = int.Parse(str[i++]),
					Distance = int.Parse(str[i++]),
					Checkpoints = int.Parse(str[i++]),
					Collectibles = int.Parse(str[i++]),
					AdvisableItemOne = int.Parse(str[i++]),
					AdvisableItemTwo = int.Parse(str[i++]),
					AdvisableItemThree = int.Parse(str[i++]),
					IdGate = int.Parse(str[i++]),
				});
			}
		}
	}
	#endregion

}
