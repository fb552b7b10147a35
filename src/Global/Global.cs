/*
 * Keeps one process-wide store of objects by string key, with constant keys for the game's data
 * sets.
 */
using System.Collections.Generic;

public class Global
{
	public const string LevelData = "levelData";
	public const string PlayerData = "playerData";
	public const string ItemData = "itemData";
	public const string FacebookData = "facebookData";
	public const string NightmareData = "nightmareData";
	public const string BalancingData = "balancingData";
	public const string MediaData = "mediaData";

	private static Dictionary<string, object> data;

	static Global()
	{
		data = new Dictionary<string, object>();
	}

	public static void Set<T>(string key, T value)
	{
		data[key] = value;
	}

	public static T GetOrCreate<T>(string key)
	{
		try
		{
			// A missing key and a stored value of another type both land in the catch. The catch
			// makes a new T with its parameterless constructor and replaces the entry.
			return (T) data[key];
		}
		catch
		{
			T instance = (T) System.Activator.CreateInstance(typeof(T));
			data[key] = instance;
			return instance;
		}
	}

	public static T GetOrCreate<T>()
	{
		// Keys by the type's full name, in the same store as the string overload.
		var key = typeof(T).FullName;
		try
		{
			return (T) data[key];
		}
		catch
		{
			T instance = (T) System.Activator.CreateInstance(typeof(T));
			data[key] = instance;
			return instance;
		}
	}

}
