/// <summary>
/// How a run ended: the boat crashed, it finished behind a rival, or it finished first.
/// </summary>
public enum GameOverType {
	Crash,
	LoseRace,
	WinRace
}
