/// <summary>
/// Names the game's overall states and the kinds of track piece.
/// </summary>
public enum GameState {
    Normal,
    Crash,
    Paused,
    ReviveCutscene,
    GameOver,
    GameOverCoinsCollected,
    LevelComplete,
    MainMenu,
    Gameplay,
    Counter
};

public enum TrackPieceType {
    Generic,
    Other,
    Island
};
