/*
 * Builds app-center requests. Every public call goes through Send, which joins the configured base
 * URL and the path, sets the method and any variables, and hands the request to a new loader. The
 * loader is tied to the service component's GameObject and reports back to that component.
 */
using System.Collections.Generic;

namespace Branono
{
	public class AppCenter
	{
		public void Get(HttpServiceComponent service, string path)
		{
			Send(service, path, "GET", null);
		}

		public void Get(HttpServiceComponent service, string path, string parameterName, string parameterValue)
		{
			Send(service, path, "GET", new Dictionary<string, string> { { parameterName, parameterValue } });
		}

		public void Post(HttpServiceComponent service, string path, AppCenterVariables variables)
		{
			Send(service, path, "POST", variables);
		}

		private void Send(HttpServiceComponent service, string path, string method, Dictionary<string, string> variables)
		{
			HttpRequest request = new HttpRequest();
			request.Url = Config.Instance.AppCenterUrl + "/" + path;
			request.Method = method;
			if (variables != null)
			{
				request.Variables = variables;
			}
			HttpRequestLoaderMobile loader = new HttpRequestLoaderMobile();
			loader.Go = service.gameObject;
			loader.Send(request, service);
		}
	}

	public class AppCenterVariables : Dictionary<string, string>
	{
		public AppCenterVariables(string name)
		{
		}
	}
}
