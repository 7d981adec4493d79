using UnityEngine;

/// <summary>
/// Spawns the rival boats and counts them. GenerateTrack spreads the spawns over the level and
/// GameLogic ranks rivals not yet spawned as ahead of everyone.
/// </summary>
public class RacingControl : MonoBehaviour {

	public BotBoat racerPrefab;

	/// <summary>
	/// Rivals in a race, not counting the player.
	/// </summary>
	public int racerCount = 5;

	internal int racersSpawned;

	/// <summary>
	/// No rival spawns in this many tiles before the finish.
	/// </summary>
	public int lastSpawnFormFinish = 10;

	void Awake () {
		The.racingControl = this;
	}

	/// <summary>
	/// Spawns the next rival at pos, until racerCount are out.
	/// </summary>
	public void GenerateRacer (Vector3 pos) {
		if (racersSpawned >= racerCount)
			return;

		Instantiate(racerPrefab, pos, Quaternion.identity);
		racersSpawned++;
	}
}
