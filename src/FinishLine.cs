/*
 * Registers itself as the global finish line and reports its z to the track generator. During
 * gameplay it ends the race once the player's z passes its own, as a win only when the player's
 * race position is 1.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour {

    public GameObject passEffects;
    public bool passed;

    // Use this for initialization
    void Awake()
    {
        The.finishline = this;
    }

    private void Start()
    {
        The.generateTrack.finishPosition = transform.position.z;
    }


    void LateUpdate()
    {
        if (!passed && The.gameLogic.gameState == GameState.Gameplay)
            if (The.playerControl.transform.position.z > transform.position.z)
                Pass();
    }

    void Pass()
    {
        // The passed flag makes sure GameOver is reported only once per finish line.
        if (passed) return;
        passed = true;
        if (The.playerControl.racePosition == 1)
            The.guiControl.GameOver(GameOverType.WinRace, 1.25f);
        else
            The.guiControl.GameOver(GameOverType.LoseRace, 1.25f);
    }
}
