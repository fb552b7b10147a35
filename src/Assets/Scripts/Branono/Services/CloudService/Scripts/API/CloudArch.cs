/*
 * Lists the values that ICloudService.Arch can take: DEV, PREPROD or PROD.
 */
namespace Branono.Services
{
	public enum CloudArch
	{
		DEV,
		PREPROD,
		PROD
	}
}
