/// <summary>
/// Debug toggles flipped from the debug menu: noAds skips the ads, alwaysPerfect makes every
/// landing perfect, godmode is stored but nothing reads it.
/// </summary>
public static class Cheats {
	public static bool noAds;
	public static bool alwaysPerfect;
	public static bool godmode;
}
