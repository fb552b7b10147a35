/*
 * Maps each ItemType to an equipped item id. Entries are read by type, with 0 for absent types,
 * and can be searched and enumerated by id. They are saved to JSON as string pairs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Branono;


public class Equipment : IJSONSerializable 
{
	private Dictionary<ItemType, int> equipment;

	public Equipment()
	{
		equipment = new Dictionary<ItemType, int>();
	}

	public int this[ItemType type]
	{
		get
		{
			return equipment.ContainsKey(type) ? equipment[type] : 0;
		}
		set
		{
			equipment[type] = value;
		}
	}

	public bool Contains(int id)
	{
		return equipment.Values.Contains(id);
	}
	
	public Boomlagoon.JSON.JSONObject ToJson ()
    {
        var json = new Boomlagoon.JSON.JSONObject();
        foreach (KeyValuePair<ItemType, int> i in equipment)
        {
            // Keys are the enum's integer value as text, so a type with value 2 holding id 15
            // becomes "2":"15".
            string key = ((int)i.Key).ToString();
            json[key] = i.Value.ToString();
        }
        
        return json;
    }
    
    public void FromJson (Boomlagoon.JSON.JSONObject json)
    {
        // A null object leaves the equipment unchanged. Otherwise all entries are replaced, and
        // non-numeric keys or values make Convert.ToInt32 throw.
        if (json == null) return;
        
        equipment.Clear();
        foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> i in json)
        {
            var type = (ItemType)(System.Convert.ToInt32(i.Key));
            equipment[type] = System.Convert.ToInt32(i.Value.Str);
        }
    }
    
    public IEnumerator<int> GetEnumerator()
	{
	    foreach (int id in equipment.Values)
	        yield return id;
	}
}
