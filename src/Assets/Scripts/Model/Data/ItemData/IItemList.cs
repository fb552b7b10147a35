/*
 * Declares an item list that can be indexed and enumerated and is parsed from a string, with
 * lookups by id and by parent.
 */
using System.Collections;
using strange.extensions.dispatcher.eventdispatcher.api;

public interface IItemList : IEnumerable
{
	int Count { get; }
	Item this[int index] { get; }
	Item GetItemById(int id);
	Item GetParentItem(int id);
	void SaveDatas( string datas );
	void Parse( string datas );
}
