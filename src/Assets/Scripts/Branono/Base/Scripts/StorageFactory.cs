/*
 * Persistent JSON storage backed by one file per name. createPersistentData does not read the
 * secure flag; it returns a FileStorage, which loads when constructed and writes on Save.
 */
using System;
using System.IO;
using UnityEngine;
using Boomlagoon.JSON;

namespace Branono
{
	public static class StorageFactory
	{
		public static IStorage createPersistentData(string name, bool secure = false)
		{
			return new FileStorage(name);
		}
	}

	public class FileStorage : IStorage
	{
		public FileStorage(string name)
		{
			Name = name;
			Load();
		}

		public string Name { get; set; }

		[Obsolete("Use string JsonData { get; } instead")]
		public object Data { get { return JsonData; } }

		public JSONObject JsonData { get; private set; }

		/// <summary>
		/// For example, the name "player" maps to player.json in Application.persistentDataPath.
		/// </summary>
		private string FilePath { get { return Path.Combine(Application.persistentDataPath, Name + ".json"); } }

		public bool Load()
		{
			// A missing file leaves JsonData null and Load returns false; an existing file
			// replaces whatever was held before.
			JsonData = File.Exists(FilePath) ? JSONObject.Parse(File.ReadAllText(FilePath)) : null;
			return JsonData != null;
		}

		public bool Save(JSONObject jsonData)
		{
			JsonData = jsonData;
			// Passing null clears the held data, and then returns false without writing.
			return Save();
		}

		public bool Save()
		{
			if (JsonData == null)
			{
				return false;
			}
			// Writes the whole object, replacing the file's earlier contents.
			File.WriteAllText(FilePath, JsonData.ToString());
			return true;
		}
	}
}
