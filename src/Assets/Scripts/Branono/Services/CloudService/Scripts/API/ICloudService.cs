/*
 * Declares a cloud service that queues requests at the back or the front, processes the queue and
 * turns raw response strings into responses matched to requests. It holds a token, device, social
 * id, keys, user data and architecture, and exposes a read-only RequestBaseUrl. ProcessLoop
 * returns an IEnumerator, so it can run as a coroutine.
 */
using System.Collections;

namespace Branono.Services
{
	public interface ICloudService : IHttpServiceDelegate
	{
		string Token{ get; set; }
		string Device{ get; set; }
		string SocialID{ get; set; }
		string PublicKey{ get; set; }
		string PrivateKey{ get; set; }
		object ComponentGameObject{ get; set; }
		ICloudUserData UserData{ get; set; }
		CloudArch Arch{ get; set; }
		string AppPath{ get; set; }
		string RequestBaseUrl{ get; }

		void ProcessQueue();
		void AddRequestBack( ICloudRequest request, bool process );
		void AddRequestFront( ICloudRequest request, bool process );
		ICloudRequest GetFrontRequest();
		void ProcessResponse( ICloudResponse response );
		ICloudResponse MatchAndCreateResponse( string responseString );
		IEnumerator ProcessLoop();
	}
}
