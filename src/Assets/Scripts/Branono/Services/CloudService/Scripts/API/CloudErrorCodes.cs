/*
 * Gives cloud error names fixed integer values, so an int can be cast to its name.
 */
namespace Branono.Services
{
	public enum CloudErrorCodes
	{
		MISSING_URL_PARAMETER		= 400,
		NEED_REAUTH					= 401,
		INVALID_CREDENTIALS			= 403,
		UNAVAILABLE_SERVICE_METHOD	= 405,
		TOO_MANY_REQUESTS			= 429
	}
}
