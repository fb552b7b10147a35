/*
 * Declares an empty interface for Facebook data with no members.
 */
namespace Branono.Services
{
	public interface IFacebookData
	{
	}
}
