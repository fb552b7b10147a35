/*
 * Loads the game's tuning values from persistent storage named "balancing" and exposes them as
 * read-only properties. The constructor creates the storage and loads it at once. When that load
 * succeeds, Fill walks the stored "datas" array and sets each matching property by reflection.
 * SaveDatas writes an array back under the same "datas" key, so a later load passes it to Fill.
 * Any property not named in the data keeps its default of zero.
 */
using UnityEngine;
using System;
using Branono;
using Boomlagoon.JSON;
using System.Reflection;
using System.Globalization;

/// <summary>
/// Version serializable de la classe Balancing.
/// </summary>
public class BalancingData : IBalancingData {
	
	#region STORAGE
	IStorage BalancingStorage;
	#endregion
	
	/// <summary>
	/// Constructeur.
	/// </summary>
	public BalancingData()
	{
		BalancingStorage = StorageFactory.createPersistentData("balancing", false);
		
		// Loading in the constructor fills the properties before any caller reads them. If Load
		// returns false, IsFilled stays false and every value is zero.
		LoadDatas();
	}
	
	/// <summary>
	/// Chargement des données.
	/// </summary>
	private void LoadDatas()
	{
		if (BalancingStorage.Load())
		{
			Fill(BalancingStorage.JsonData["datas"].Array);
		}
	}
	
	/// <summary>
	/// Sauvegarde des données.
	/// </summary>
	/// <param name="json">Json.</param>
	public void SaveDatas(JSONArray json)
	{
		if(json == null) throw new ArgumentNullException("json");
		
		JSONObject jdata = new JSONObject();			
		// Wrapping the array under "datas" matches the key LoadDatas reads back.
		jdata["datas"] = json;
		
		// Saving does not update the current properties. New values only take effect through Fill
		// or when a new instance loads them.
		BalancingStorage.Save(jdata);
	}
	
#region IDataCompletable implementation	
	/// <summary>
	/// Becomes true only after Fill runs to the end without throwing.
	/// </summary>
	public bool IsFilled {
		get;		
		private set;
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
			// Each entry is an object with string fields "name" and "value". For example,
			// {"name":"CameraSize","value":"5.5"} sets CameraSize to 5.5.
			string propName = jdata.Obj["name"].Str;
			
			PropertyInfo prop;
			prop = GetType().GetProperty(propName);
			// Names that match no public property are skipped, so extra keys do not stop the load.
			// GetProperty matches names case-sensitively.
			if(prop == null ) continue;
			Type type = prop.PropertyType;
			
			// Only int and float properties are handled. Entries for properties of any other type
			// are ignored.
			if(type == typeof(int))
			{
				// Text that is not a whole number, such as "2.5", throws here. This stops Fill
				// with earlier entries already applied and IsFilled unchanged.
				int value = Convert.ToInt32(jdata.Obj["value"].Str);
				prop.SetValue(this, value , null);
			}
			
			else if(type == typeof(float))
			{
				// Invariant culture parses "0.25" with a dot whatever the device locale is.
				float value = Convert.ToSingle(jdata.Obj["value"].Str, CultureInfo.InvariantCulture);
				prop.SetValue(this,value,null);
			}
		}
		
		// Set even when the array is empty or no entry matched a property.
		IsFilled = true;
	}
#endregion HOW GATE DATA
#region PLAYER
	public int FirstGateSoftCreditCost {		
		get;		
		private set;
	}
	public int CommonGateSoftCreditCost {		
		get;		
		private set;
	}
	public float GateReducePrice {		
		get;		
		private set;
	}
	public int ChallengeSoftCreditReward {		
		get;		
		private set;
	}
	public int NightmareSoftCreditReward {		
		get;		
		private set;
	}
	public int RecordSoftCreditReward {		
		get;		
		private set;
	}
	public int ContinueHardCreditCost {		
		get;		
		private set;
	}
	public int WheelHardCreditCost {		
		get;		
		private set;
	}
#endregion PLAYER
#region PLAYER CONTROLLER
	public float PlayerGroundFrictionValue {		
		get;		
		private set;
	}
	public float PlayerAirFrictionValue  {		
		get;		
		private set;
	}
	public float PlayerAirFrictionSpeed {		
		get;		
		private set;
	}
	public float PlayerGameOverSpeed  {		
		get;		
		private set;
	}
	public float PlayerLowGaugeValue  {		
		get;		
		private set;
	}
	public int PlayerCollectiblesDeltaOnCrash  {		
		get;		
		private set;
	}
	public float PlayerCrashAngle  {		
		get;		
		private set;
	}
	public float PlayerTargetGlidingAngle  {		
		get;		
		private set;
	}
	public float PlayerRotationFactor  {		
		get;		
		private set;
}
#endregion PLAYER CONTROLLER
#region CAMERA CONTROLLER
	public float CameraTargetOffsetX {		
		get;		
		private set;
	}
	public float CameraTargetOffsetY {	
		get;		
		private set;
	}
	public float CameraDeltaScalingX {		
		get;		
		private set;
	}
	public float CameraDeltaScalingY {		
		get;		
		private set;
	}
	public float CameraSize {		
		get;		
		private set;
	}
	public float CameraTargettingSpeed {		
		get;		
		private set;
	}
	public float CameraZoomMinHeight {		
		get;		
		private set;
	}
	public float CameraZoomMaxHeight {		
		get;		
		private set;
	}
	public float CameraMaxZoom {		
		get;		
		private set;
	}
	public float CameraInitialZoom {		
		get;		
		private set;
	}
	public float CameraInitialOffsetX {		
		get;		
		private set;
	}
	public float CameraInitialOffsetY {		
		get;		
		private set;
	}
	public float CameraInitialFadingDuration {		
		get;		
		private set;
	}
	public float CameraFinalFadingDuration {		
		get;		
		private set;
	}
#endregion CAMERA CONTROLLER
#region INPUT CONTROLLER
	public float InputLongTapInterval {		
		get;		
		private set;
	}
#endregion INPUT CONTROLLER
#region Wheel
	public int WheelItemPercentage {
		get;
		private set;
	}
	public int WheelSmallSoftCreditPercentage {
		get;
		private set;
	}
	public int WheelMediumSoftCreditPercentage {
		get;
		private set;
	}
	public int WheelHighSoftCreditPercentage {
		get;
		private set;
	}
	public int WheelSmallHardCreditPercentage {
		get;
		private set;
	}
	public int WheelHighHardCreditPercentage {
		get;
		private set;
	}
	
	public int WheelSmallSoftCreditReward {
		get;
		private set;
	}
	public int WheelMediumSoftCreditReward {
		get;
		private set;
	}
	public int WheelHighSoftCreditReward {
		get;
		private set;
	}
	public int WheelSmallHardCreditReward {
		get;
		private set;
	}
	public int WheelHighHardCreditReward {
		get;
		private set;
	}
#endregion WHEEL
}
