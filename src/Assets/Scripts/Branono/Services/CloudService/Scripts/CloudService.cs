/*
 * Keeps an ordered queue of cloud requests and sends them one at a time as POSTs, then matches
 * each JSON reply back to its queued request by id. CloudFactory hands out one shared
 * CloudService. Callers enqueue with AddRequestBack or AddRequestFront, and ProcessQueue adds
 * device, social, token and user-data fields to the front request before handing it to an
 * HttpRequestLoaderMobile together with the service itself. OnSuccessH clears the sending flag
 * and, when the reply matches a queued request, passes it to ProcessResponse, which runs the
 * callback and then sends the next request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

namespace Branono.Services
{
	public static class CloudFactory
	{
		/// <summary>
		/// Created on the first createCloudService call and returned on every later call; nothing
		/// here resets it.
		/// </summary>
		private static ICloudService service;

		public static ICloudService createCloudService()
		{
			if (service == null)
			{
				service = new CloudService();
			}
			return service;
		}
	}

	public class CloudService : ICloudService
	{
		private readonly List<ICloudRequest> queue = new List<ICloudRequest>();
		/// <summary>
		/// Set when ProcessQueue hands a request to a loader and cleared in OnSuccessH or OnErrorH;
		/// while it is set ProcessQueue returns at once, so at most one request is in flight.
		/// </summary>
		private bool sending;

		public string Token { get; set; }
		public string Device { get; set; }
		public string SocialID { get; set; }
		public string PublicKey { get; set; }
		public string PrivateKey { get; set; }
		public object ComponentGameObject { get; set; }
		public ICloudUserData UserData { get; set; }
		public CloudArch Arch { get; set; }
		public string AppPath { get; set; }
		public string Name { get; set; }

		public string RequestBaseUrl
		{
			// Example: with AppPath "game" this gives CloudUrl + "/" + RequestCloudPath +
			// "/game/", and ProcessQueue appends the method name after the trailing slash.
			get { return Config.Instance.CloudUrl + "/" + CloudConsts.RequestCloudPath + "/" + AppPath + "/"; }
		}

		public void ProcessQueue()
		{
			ICloudRequest request = GetFrontRequest();
			// The front request stays in the queue while it is sent; only ProcessResponse removes
			// it.
			if (sending || request == null)
			{
				return;
			}
			sending = true;
			request.Url = RequestBaseUrl + request.MethodName;
			request.Method = "POST";
			// Sent so that the reply's "id" field can be matched back to this queued request in
			// MatchAndCreateResponse.
			request.AddVariable("request_id", request.Id);
			request.AddVariable("device", Device);
			request.AddVariable("social_id", SocialID);
			request.AddVariable("token", Token);
			if (UserData != null)
			{
				request.AddVariable("version", UserData.Version.ToString());
				request.AddVariable("timestamp", UserData.TimeStamp.ToString());
				// Only push requests carry the user's JSON payload; other methods send just the
				// version and timestamp.
				if (request.MethodName == CloudConsts.RequestTypePush && UserData.UserData.JsonData != null)
				{
					request.AddVariable("data", UserData.UserData.JsonData.ToString());
				}
			}
			HttpRequestLoaderMobile loader = new HttpRequestLoaderMobile();
			// ComponentGameObject is typed as object; a value that is not a GameObject becomes
			// null through the as cast.
			loader.Go = ComponentGameObject as GameObject;
			loader.Send(request, this);
		}

		public void AddRequestBack(ICloudRequest request, bool process)
		{
			queue.Add(request);
			if (process)
			{
				ProcessQueue();
			}
		}

		public void AddRequestFront(ICloudRequest request, bool process)
		{
			// Index 0 makes this the next request ProcessQueue sends, unless one is already in
			// flight.
			queue.Insert(0, request);
			if (process)
			{
				ProcessQueue();
			}
		}

		public ICloudRequest GetFrontRequest()
		{
			return queue.Count > 0 ? queue[0] : null;
		}

		public void ProcessResponse(ICloudResponse response)
		{
			ICloudRequest request = response.Request;
			// The request leaves the queue before its callback runs; a false return puts it back
			// at the front and returns without calling ProcessQueue, so the queue does not advance
			// until something calls ProcessQueue again.
			queue.Remove(request);
			if (request.Callback != null && !request.Callback(response.Response))
			{
				queue.Insert(0, request);
				return;
			}
			ProcessQueue();
		}

		public ICloudResponse MatchAndCreateResponse(string responseString)
		{
			JSONObject json = responseString == null ? null : JSONObject.Parse(responseString);
			// A null string or a null parse result gives null. Otherwise the first queued request
			// whose Id equals the reply's "id" string is used, and no match also gives null.
			ICloudRequest request = json == null ? null : queue.Find(r => r.Id == json.GetString("id"));
			return request == null ? null : new CloudResponse { Request = request, Response = json };
		}

		public IEnumerator ProcessLoop()
		{
			// Calls ProcessQueue once per frame; while a request is in flight those calls return
			// at once, and the loop ends when the queue is empty.
			while (queue.Count > 0)
			{
				ProcessQueue();
				yield return null;
			}
		}

		public void OnSuccessH(object result)
		{
			sending = false;
			// A non-string result becomes null through the as cast and is dropped, as is a reply
			// that matches no queued request.
			ICloudResponse response = MatchAndCreateResponse(result as string);
			if (response != null)
			{
				ProcessResponse(response);
			}
		}

		public void OnErrorH(string error)
		{
			// The failed request is not removed, so a later ProcessQueue call sends it again if it
			// is still at the front.
			sending = false;
			Debug.Log("Cloud request failed: " + error);
		}
	}

	public class CloudRequest : HttpRequest, ICloudRequest
	{
		public CloudRequest(string methodName, CloudRequestCallback callback)
		{
			// A fresh GUID written as 32 hex digits without dashes, used to match the server reply
			// to this request.
			Id = Guid.NewGuid().ToString("N");
			MethodName = methodName;
			Callback = callback;
		}

		public string Id { get; private set; }
		public string MethodName { get; set; }
		public CloudRequestCallback Callback { get; set; }
	}

	public class CloudResponse : ICloudResponse
	{
		public JSONObject Response { get; set; }
		public ICloudRequest Request { get; set; }
	}
}
