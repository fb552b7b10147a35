/*
 * Pairs a JSON response with the cloud request it belongs to.
 */
using Boomlagoon.JSON;

namespace Branono.Services
{
	public interface ICloudResponse
	{
		JSONObject Response{ get; set; }
		ICloudRequest Request{ get; set; }
	}
}
