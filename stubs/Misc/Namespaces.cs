// Stand-in for outside libraries that files only import (DarkTonic MasterAudio, Google Analytics v4): their namespaces.
namespace DarkTonic.MasterAudio
{
	internal static class Namespace { }
}

namespace GoogleAnalyticsV4
{
	internal static class Namespace { }
}
