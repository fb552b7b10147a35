public static partial class Scenes
{
	public const string First = "LoadingScene";

	public static void Register ()
	{
		RegisterLoading ();
		RegisterMenu ();
		RegisterGame ();
		RegisterFTU ();
	}

	static partial void RegisterLoading ();

	static partial void RegisterMenu ();

	static partial void RegisterGame ();

	static partial void RegisterFTU ();
}
