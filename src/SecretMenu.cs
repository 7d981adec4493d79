/// <summary>
/// The hidden settings menu. settingsVersion is the version of the remote settings
/// ("settings_version"), read by Var.GetRemoteSettings.
/// </summary>
public class SecretMenu
{
	public static int settingsVersion = 0;
}
