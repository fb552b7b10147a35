// Stand-in for the Facebook Unity SDK's namespace Facebook: delegates, HttpMethod and the component factory.
namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public delegate void InitDelegate();

	public enum HttpMethod
	{
		GET,
		POST
	}

	/// <summary>
	/// Empty here; the Facebook SDK's IFacebook declares Login, Api and other calls.
	/// </summary>
	public interface IFacebook
	{
	}

	public class IOSFacebook : UnityEngine.MonoBehaviour, IFacebook
	{
	}

	public static class FBComponentFactory
	{
		public enum IfNotExist
		{
			AddNew,
			ReturnNull
		}

		public static T GetComponent<T>(IfNotExist ifNotExist) where T : UnityEngine.MonoBehaviour
		{
			UnityEngine.GameObject go = UnityEngine.GameObject.Find("UnityFacebookSDKPlugin");
			T component = go == null ? null : go.GetComponent<T>();
			if (component == null && ifNotExist == IfNotExist.AddNew)
			{
				component = (go ?? new UnityEngine.GameObject("UnityFacebookSDKPlugin")).AddComponent<T>();
			}
			return component;
		}
	}
}
