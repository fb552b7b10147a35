using System;
using UnityEngine;

using Branono;
using Boomlagoon.JSON;
using System.Reflection;

/// <summary>
/// Version serializable de la classe Nightmare.
/// </summary>
public class NightmareData : INightmareData
{
	#region STORAGE

	IStorage NightmareDataStorage;

	#endregion

	/// <summary>
	/// Constructeur.
	/// </summary>
	public NightmareData()
	{
		ResetHour = 13;

		NightmareDataStorage = StorageFactory.createPersistentData ("nightmare", false);
		
		LoadDatas ();
	}

	#region IDataCompletable implementation

	public bool IsFilled {
		get;		
		private set;
	}
			
	public bool IsEnabled {
		get;		
		private set;
	}
			
	public int PlayerLives {
		get;		
		private set;
	}
			
	public int Duration {
		get;		
		private set;
	}
			
	public int ResetHour {
		get;		
		private set;
	}

	/// <summary>
	/// Chargement des données.
	/// </summary>
	private void LoadDatas()
	{
		if (NightmareDataStorage.Load())
		{
			Fill(NightmareDataStorage.JsonData["datas"].Array);
		}
	}

	/// <summary>
	/// Fill the data by json parsing.
	/// </summary>
	/// <param name="json">JSON array.</param>
	public void Fill(JSONArray json)
	{
		if(json == null) throw new ArgumentNullException("json");

		foreach(JSONValue jdata in json)
		{
			string propName = jdata.Obj["name"].Str;
			
			PropertyInfo prop;
			prop = GetType().GetProperty(propName);
			if(prop == null ) continue;
			Type type = prop.PropertyType;
			
			if(type == typeof(bool))
			{
				bool value = Convert.ToBoolean(jdata.Obj["value"].Str);
				prop.SetValue(this, value , null);
			}
			else if(type == typeof(int))
			{
				int value = Convert.ToInt32(jdata.Obj["value"].Str);
				prop.SetValue(this, value , null);
			}
		}
		
		IsFilled = true;
	}
	
	/// <summary>
	/// Sauvegarde des données.
	/// </summary>
	/// <param name="json">Json.</param>
	public void SaveDatas(JSONArray json)
	{
		if(json == null) throw new ArgumentNullException("json");
		
		JSONObject jdata = new JSONObject();			
		jdata["datas"] = json;
		
		NightmareDataStorage.Save(jdata);
	}

	/// <summary>
	/// Gests the time until next reset.
	/// </summary>
	/// <returns>The time until next reset.</returns>
	/// <param name="lastReset">Last reset.</param>
	public int GetTimeUntilNextReset(DateTime lastReset)
	{
		DateTime target = new DateTime (lastReset.Year, lastReset.Month, lastReset.Day, ResetHour, 0, 0, DateTimeKind.Utc);
		if((target - lastReset).TotalSeconds < 0)
			target = target.AddDays(1);
		
		return (int)(target - DateTime.UtcNow).TotalSeconds;
	}
	
	#endregion
}
