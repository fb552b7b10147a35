/*
 * Holds versioned user storage with a unique id and a read-only timestamp, and can load and save
 * it.
 */
namespace Branono.Services
{
	public interface ICloudUserData
	{
		int Version{ get; set; }
		int UniqueID{ get; set; }
		long TimeStamp{ get; }
		IStorage UserData{ get; set; }

		bool Load();
		bool Save();
	}
}
