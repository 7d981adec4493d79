// The host: plays Unity's part for the game's scripts (the scene "Game" is built in a later part).
public static class Program {
	public static int Main (string[] args) {
		return 0;
	}
}
