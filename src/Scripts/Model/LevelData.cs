/*
 * Mutable holder pairing a level configuration with a nightmare flag, exposed through ILevelData.
 */
using System;
using Boomlagoon.JSON;
using Branono;

public class LevelData : ILevelData {
	public LevelData() {
	}
	
	#region fields
	
	public LevelConfig LevelConfig {
		get;
		set;
	}
	
	public Boolean HasNightmare {
		get;
		set;
	}
	
	#endregion
}
