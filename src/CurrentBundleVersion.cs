/// <summary>
/// The app's version, sent in the server's version check.
/// </summary>
public static class CurrentBundleVersion {
	public static string version = "1.0.0";
}
