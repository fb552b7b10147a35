/*
 * Maps a string value to a language file name that includes a locale.
 */
namespace Branono
{
	public interface ILanguageFileMatcher
	{
		string GetLanguageFilenameWithLocale(string value);			
	}
}
