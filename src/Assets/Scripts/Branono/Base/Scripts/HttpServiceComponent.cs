/*
 * One-shot response receiver. Create makes a new GameObject named after the request and stores the
 * callbacks. The first OnSuccessH or OnErrorH call invokes its callback, if one was given, and
 * then destroys the object.
 */
using System;
using UnityEngine;

namespace Branono
{
	public class HttpServiceComponent : MonoBehaviour, IHttpServiceDelegate
	{
		private Action<object> onSuccess;
		private Action<string> onError;

		public string Name { get; set; }

		public static HttpServiceComponent Create(string name, Action<object> onSuccess, Action<string> onError = null)
		{
			HttpServiceComponent component = new GameObject(name).AddComponent<HttpServiceComponent>();
			component.Name = name;
			component.onSuccess = onSuccess;
			component.onError = onError;
			return component;
		}

		public void OnSuccessH(object result)
		{
			if (onSuccess != null)
			{
				onSuccess(result);
			}
			// Unity's Destroy takes effect at the end of the frame, so the callback has already
			// finished when the object goes away.
			Destroy(gameObject);
		}

		public void OnErrorH(string error)
		{
			if (onError != null)
			{
				onError(error);
			}
			Destroy(gameObject);
		}
	}
}
