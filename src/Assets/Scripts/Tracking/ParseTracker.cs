/*
 * Records player analytics both to the notification service reached through ServiceLocator and to
 * a JSON object kept in persistent storage under "ParseData". The constructor loads the stored
 * object or starts an empty one, saves it, then pushes the time zone. Every Track method goes
 * through PushString, PushInteger or PushDate, which send the value, write it under its key, and
 * save the whole object. Counters are read from the stored copy and increased by one, so they
 * carry over between sessions.
 */
using System;
using System.Text;

using Branono;
using Boomlagoon.JSON;

public class ParseTracker : IParseTracker
{
	#region ATTRIBUTES
	private const string FILENAME = "ParseData";

	private IStorage storageParse;
	private JSONObject dataParse;
	#endregion
	
	#region PUBLIC_METHODS
	public ParseTracker()
	{
		storageParse = StorageFactory.createPersistentData(FILENAME, true);
		// The cast gives null when nothing usable is stored, and an empty object replaces it.
		dataParse = storageParse.Data as JSONObject;
		
		if(dataParse == null)
		{
			dataParse = new JSONObject();
		}
		
		storageParse.Save(dataParse);
		// Pushed on every construction, so the stored time zone follows the device.
		PushString("TimeZone", TimeZone.CurrentTimeZone.StandardName);
	}
	
	/// void TrackChannel(string utm)
	///
	/// Track channel installation.
	///
	/// @since 		0.1
	public void TrackChannel(string utm)
	{
		if(string.IsNullOrEmpty(utm) == false ) SubscribeChannel(utm);
	}
	
	private void SubscribeChannel(string paramName)
	{
		UnityEngine.Debug.Log("Channel name : " + paramName);
		ServiceLocator.Instance.Notification.SubscribeChannel(paramName);
		// Channels build up as one joined string: subscribing "a" then "b" stores "a - b". Repeat
		// calls subscribe and append again.
		if(dataParse.ContainsKey("Channels"))
		{
			paramName = dataParse.GetString("Channels") + " - " + paramName;
		}
		
		dataParse.Add("Channels", paramName);
		
		storageParse.Save(dataParse);
	}
	
	/// void Save()
	///
	/// Save notification data.
	///
	/// @since 		0.1
	public void Save()
	{
		UnityEngine.Debug.Log("ParseTracker.Save");
		// Only the notification service is told to save; the local JSON has already been saved on
		// every push.
		ServiceLocator.Instance.Notification.Save();
	}
	
	/// void TrackConnection()
	///
	/// Track connection.
	///
	/// @since 		0.1
	public void TrackConnection()
	{
		PushDate("lastConnection", Convert.ToDouble(DateUtils.TimeStamp()));
		// The counter pattern used throughout: a stored 4 becomes 5, and a missing key starts at
		// 1. Values come back from GetNumber as numbers and are converted to int.
		PushInteger("totalConnection", dataParse.ContainsKey("totalConnection") ? Convert.ToInt32(dataParse.GetNumber("totalConnection")) + 1 : 1);
	}
	
	/// void TrackFTU()
	///
	/// Track FTU.
	///
	/// @since 		0.1
	public void TrackFTU()
	{
		// Written only the first time, so it keeps the date of the first FTU call.
		if(dataParse.ContainsKey("lastNewUser") == false) PushDate("lastNewUser", Convert.ToDouble(DateUtils.TimeStamp()));
	}
	
	/// void TrackStars()
	///
	/// Track stars
	///
	/// @since 		0.1
	public void TrackStars(int starCount)
	{
		// Overwrites the previous value rather than adding to it.
		PushInteger("Stars", starCount);
	}
	
	/// void TrackGateRequest()
	///
	/// Track gate request
	///
	/// @since 		0.1
	public void TrackGateRequest()
	{
		PushInteger("AskGate", dataParse.ContainsKey("AskGate") ? Convert.ToInt32(dataParse.GetNumber("AskGate")) + 1 : 1);
	}
	
	/// void TrackGateUnlock()
	///
	/// Track gate count
	///
	/// @since 		0.1
	public void TrackGateUnlock()
	{
		PushDate("LastReceivedGate", Convert.ToDouble(DateUtils.TimeStamp()));
		PushInteger("ReceivedGate", dataParse.ContainsKey("ReceivedGate") ? Convert.ToInt32(dataParse.GetNumber("ReceivedGate")) + 1 : 1);
	}
	
	/// void TrackLocale()
	///
	/// Track country
	///
	/// @since 		0.1
	public void TrackLocale(string locale)
	{
		if(string.IsNullOrEmpty(locale) == false) PushString("Locale", locale);
	}
	
	/// void TrackFacebookConnection()
	///
	/// Track Facebook connection
	///
	/// @since 		0.1
	public void TrackFacebookConnection(string userID)
	{
		if(string.IsNullOrEmpty(userID) == false) PushString("FBuid", userID);
	}
	
	/// void TrackReachLevel()
	///
	/// Track level
	///
	/// @since 		0.1
	public void TrackReachLevel(int levelId)
	{
		PushInteger("Level", levelId);
		// The lastLevel3 date is set once, when level 3 is first reported.
		if(levelId == 3 && dataParse.ContainsKey("lastLevel3") == false)
		{
			PushDate("lastLevel3", Convert.ToDouble(DateUtils.TimeStamp()));
		}
	}
	
	/// void TrackItemPurchase()
	///
	/// Track item purchase
	///
	/// @since 		0.1
	public void TrackItemPurchase(int itemId) 
	{
		// The key is built from the id, so 12 gives "Item12". It is set to 1 only once per item.
		if(dataParse.ContainsKey("Item" + Convert.ToString(itemId)) == false ) PushInteger("Item" + Convert.ToString(itemId), 1);
	}
	
	/// void TrackShareReward()
	///
	/// Track share on Facebook for reward
	///
	/// @since 		0.1
	public void TrackShareReward()
	{
		PushInteger("ShareLoterie", dataParse.ContainsKey("ShareLoterie") ? Convert.ToInt32(dataParse.GetNumber("ShareLoterie")) + 1 : 1);
	}
	
	/// void TrackShareWin()
	///
	/// Track share on Facebook for points
	///
	/// @since 		0.1
	public void TrackShareWin()
	{
		PushInteger("ShareLevel", dataParse.ContainsKey("ShareLevel") ? Convert.ToInt32(dataParse.GetNumber("ShareLevel")) + 1 : 1);
	}
	
	/// void TrackPayment()
	///
	/// Track payment
	///
	/// @since 		0.1
	public void TrackPayment()
	{
		PushDate("lastIAP", Convert.ToDouble(DateUtils.TimeStamp()));
		PushInteger("totalIAP", dataParse.ContainsKey("totalIAP") ? Convert.ToInt32(dataParse.GetNumber("totalIAP")) + 1 : 1);
	}
	
	/// void TrackNotification()
	///
	/// Track notification
	///
	/// @since 		0.1
	public void TrackNotification()
	{
		PushInteger("Notifs", dataParse.ContainsKey("Notifs") ? Convert.ToInt32(dataParse.GetNumber("Notifs")) + 1 : 1);
	}
	
	/// void TrackRate()
	///
	/// Track rate
	///
	/// @since 		0.1
	public void TrackRate()
	{
		PushDate("LastRate", Convert.ToDouble(DateUtils.TimeStamp()));
		PushInteger("RateGame", dataParse.ContainsKey("RateGame") ? Convert.ToInt32(dataParse.GetNumber("RateGame")) + 1 : 1);
	}
	#endregion
	
	#region PRIVATE_METHODS
	private void PushString(string paramName, string paramValue)
	{
		// Sent to the notification service first, then stored and saved locally.
		ServiceLocator.Instance.Notification.SetString(paramName, paramValue);
		
		dataParse.Add(paramName, paramValue);
		
		storageParse.Save(dataParse);
	}
	
	private void PushInteger(string paramName, int paramValue)
	{
		ServiceLocator.Instance.Notification.SetInteger(paramName, paramValue);
		
		// Stored as a double, which is how the counters later read it back through GetNumber.
		dataParse.Add(paramName, (double) paramValue);
		
		storageParse.Save(dataParse);
	}
	
	private void PushDate(string paramName, double paramTimestamp)
	{
		ServiceLocator.Instance.Notification.SetDate(paramName, paramTimestamp);
		
		dataParse.Add(paramName, paramTimestamp);
		
		// Each push saves the entire object, so one Track call can save twice.
		storageParse.Save(dataParse);
	}
	#endregion
}
