/// <summary>
/// Returns the device locale as reported by the service locator's DeviceInfos.
/// </summary>
public static class TranslationUtils
{
	public static string GetLocale()
	{
		return Branono.ServiceLocator.Instance.DeviceInfos.Locale;
	}
}
