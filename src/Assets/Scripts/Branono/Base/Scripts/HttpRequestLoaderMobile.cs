// Stand-in for the SDK's mobile HTTP loader: requests go to the local server stand-ins in stubs/Services, never to the network.
using UnityEngine;

namespace Branono
{
	public class HttpRequestLoaderMobile : IHttpService
	{
		public GameObject Go { get; set; }

		public void Send(IHttpRequest request, IHttpServiceDelegate serviceDelegate = null)
		{
			string appCenter = Config.Instance.AppCenterUrl + "/";
			string cloud = Config.Instance.CloudUrl + "/";
			string error = "No route to " + request.Url;
			string answer = null;
			if (request.Url.StartsWith(appCenter))
			{
				answer = AppCenterServer.Request(request.Method, request.Url.Substring(appCenter.Length), request.Variables, out error);
			}
			else if (request.Url.StartsWith(cloud))
			{
				answer = CloudServer.Request(request.Url.Substring(cloud.Length), request.Variables, out error);
			}

			if (serviceDelegate == null)
			{
				return;
			}
			if (error == null)
			{
				serviceDelegate.OnSuccessH(answer);
			}
			else
			{
				serviceDelegate.OnErrorH(error);
			}
		}
	}
}
