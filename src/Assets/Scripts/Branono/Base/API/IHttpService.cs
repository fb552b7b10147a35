/*
 * Sends an IHttpRequest, optionally reporting to a delegate, and exposes a GameObject.
 */
using UnityEngine;

namespace Branono
{
	public interface IHttpService
	{
		void Send(IHttpRequest request,IHttpServiceDelegate serviceDelegate=null);
		
		GameObject Go{get;set;}
	}
}
