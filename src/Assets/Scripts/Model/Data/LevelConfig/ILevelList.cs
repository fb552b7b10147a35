/*
 * Declares a level list that can be indexed and enumerated and is parsed from a string. It looks
 * up a level by id and finds the previous gate for a level.
 */
using System.Collections;
using strange.extensions.dispatcher.eventdispatcher.api;

public interface ILevelList : IEnumerable
{
	int Count { get; }
	LevelConfig this[int index] { get; }
	LevelConfig GetLevelDataById( int id );
	void SaveDatas( string datas );
	void Parse( string content );
	
	int GetPreviousGate( int levelId );
}
