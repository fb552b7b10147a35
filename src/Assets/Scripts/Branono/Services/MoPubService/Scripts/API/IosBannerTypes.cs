/*
 * Lists iOS banner sizes, each named by its width and height.
 */
namespace Branono
{
	public enum IosBannerTypes
	{
		Size320x50,
		Size300x250,
		Size728x90,
		Size160x600
	}
}
