/*
 * Packs model: saving and updating from JSON text, the pack list, and lookup by product id.
 */
using System.Collections.Generic;
using Branono;

public interface IInAppPacksModel
{
	List<InAppPack> PackList { get; }
	void Save(string jsonString);
	void UpdateFromJson(string jsonString);
	InAppPack GetPack(string productIdentifier);
}
