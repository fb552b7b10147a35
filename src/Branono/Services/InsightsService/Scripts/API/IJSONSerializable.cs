/*
 * Converts an object to and from a Boomlagoon JSONObject.
 */
using Boomlagoon.JSON;

namespace Branono
{
	public interface IJSONSerializable
	{
			JSONObject ToJson();
			void FromJson( JSONObject json );
	}
}
