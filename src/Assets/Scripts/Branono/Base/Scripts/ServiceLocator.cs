/*
 * Lazily created singleton that owns the app services. The constructor makes one persistent
 * GameObject to host the MonoBehaviour services and constructs the others as plain objects.
 */
using UnityEngine;
using Branono.Services;

namespace Branono
{
	public class ServiceLocator
	{
		private static ServiceLocator instance;

		public static ServiceLocator Instance
		{
			get
			{
				// Reset only clears this reference. The next access builds a fresh locator with a
				// new GameObject, and the earlier one stays loaded.
				if (instance == null)
				{
					instance = new ServiceLocator();
				}
				return instance;
			}
		}

		public static void Reset()
		{
			instance = null;
		}

		private ServiceLocator()
		{
			GameObject go = new GameObject("ServiceLocator");
			// DontDestroyOnLoad keeps the hosted services alive across scene loads.
			Object.DontDestroyOnLoad(go);

			DeviceInfos = go.AddComponent<DeviceInfosBase>();
			// Localization reads DeviceInfos.Locale, so DeviceInfos has to be created first.
			Localization = new LocalizationService(DeviceInfos.Locale);
			Insights = new InsightsTracker();
			Facebook = go.AddComponent<FacebookService>();
			InAppPurchase = new InAppPurchaseService();
			AppCenter = new AppCenter();
			Notification = new NotificationService();
			MoPub = new MoPubManager();
		}

		public DeviceInfosBase DeviceInfos { get; private set; }
		public LocalizationService Localization { get; private set; }
		public InsightsTracker Insights { get; private set; }
		public FacebookService Facebook { get; private set; }
		public InAppPurchaseService InAppPurchase { get; private set; }
		public AppCenter AppCenter { get; private set; }
		public NotificationService Notification { get; private set; }
		public MoPubManager MoPub { get; private set; }
	}
}
