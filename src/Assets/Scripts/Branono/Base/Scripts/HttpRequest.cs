/*
 * Describes an HTTP request as plain settable properties. The method defaults to GET, and the
 * parameter and variable dictionaries start empty. The loader routes by Url and forwards Method
 * and Variables.
 */
using System.Collections.Generic;

namespace Branono
{
	public class HttpRequest : IHttpRequest
	{
		public HttpRequest()
		{
			Method = "GET";
			Parameters = new Dictionary<string, string>();
			Variables = new Dictionary<string, string>();
		}

		public string Url { get; set; }
		public string XPublic { get; set; }
		public string Authorization { get; set; }
		public string Method { get; set; }
		public string Accept { get; set; }
		public string ContentType { get; set; }
		public string Language { get; set; }
		public Dictionary<string, string> Parameters { get; set; }
		public Dictionary<string, string> Variables { get; set; }
		public string Body { get; set; }

		public void AddParameter(string key, string value)
		{
			// Assigning through the indexer overwrites a repeated key instead of throwing as
			// Dictionary.Add would.
			Parameters[key] = value;
		}

		public void AddVariable(string key, string value)
		{
			Variables[key] = value;
		}
	}
}
