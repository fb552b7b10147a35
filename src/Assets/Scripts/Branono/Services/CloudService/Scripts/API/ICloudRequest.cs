/*
 * Declares an HTTP request with an id and a method name. Its callback receives the JSON response
 * and returns a bool.
 */
using Boomlagoon.JSON;

namespace Branono.Services
{
	public delegate bool CloudRequestCallback( JSONObject response );

	public interface ICloudRequest : IHttpRequest
	{
		string Id{ get; }
		string MethodName{ get; set; }
		CloudRequestCallback Callback{ get; set; }
	}
}
