/*
 * Lists asset definition levels; UNKNOWN is zero, so it is the default value.
 */
namespace Branono
{
	public enum AssetsDefinition
	{
		UNKNOWN,
		LD,
		HD,
		XHD
	}
}
