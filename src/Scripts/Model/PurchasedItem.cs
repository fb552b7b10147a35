/*
 * Records a purchased item's id and time, and converts them to and from a JSON object where both
 * are stored as strings.
 */
using System;
using Boomlagoon.JSON;
using Branono;

public class PurchasedItem : IJSONSerializable {

	public PurchasedItem(int id, DateTime time) {
		this.Id = id;
		this.Time = time;
	}
	
	#region fields
	public int Id {
		get;
		set;
	}
	
	public DateTime Time {
		get;
		set;
	}
	#endregion

	#region IJSONSerializable implementation
	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();
		json["id"] = Id.ToString();
		// The time is stored as a numeric timestamp string, which FromJson parses back as a long.
		json["time"] = DateUtils.TimeStamp( Time ).ToString();
		return json;
	}
	
	public void FromJson( JSONObject json)
	{
		// A null object leaves the current Id and Time unchanged.
		if(json == null)
			return;
		Id = Convert.ToInt32(json["id"].Str);
		long timestamp = Convert.ToInt64( json["time"].Str );
		Time = DateUtils.UnixTimeStampToDateTime(timestamp);
	}
	#endregion
}
