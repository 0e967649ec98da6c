/*
 * Holds compile-time version constants for the plugin. VersionKey picks the U5 key rather than the
 * CPP key, and VersionInt is kept alongside the display string.
 */
namespace GooglePlayGames {
	/// <summary>
	/// Version Data for this Plugin.
	/// Contains the VersionString which shows in developer consoles.
	/// Contains the VersionInt which must be incremented in releases.
	/// </summary>
	public class PluginVersion {
		 public const string VersionKeyCPP = "00911";
		 public const string VersionKeyU5 = "00915";
		 public const int VersionInt = 2325;
		 public const string VersionString = "0.9.15";
		 public const string VersionKey = VersionKeyU5;
		 public const int MinGmsCoreVersionCode = 0; // No check for this release.
	}
}
