/*
 * Runs one track piece. On Start it registers water pieces in the generator's waterPieces,
 * optionally batches its meshes, applies the level's water material and may reveal one mystery
 * box. Each LateUpdate destroys the piece once the camera has passed its farthest end, and grows
 * its wave as the player nears.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackScript : MonoBehaviour {

	public pieceType Type;

	public bool isWater;

	public Transform endPoint;
	public Transform finishSpawnPoint;
	public Transform rampSpawnPoint;

	internal List<Transform> endPoints = new List<Transform>();

	public bool batchMeshes = true;

	public int buffersNeeded;

	private float destroyDist = 40f;

	public bool raiseWave;

	public MeshRenderer rend;
	public MeshCollider meshCollider;

	public bool isTransition;
	bool startedSkyChange = false;

	private float waveHeight = 0;

	[HideInInspector]
	public bool lowerWave = false;

	public MysteryBox[] mysteryBoxes;

	public enum pieceType{Jump,Obstacle,Finishline};

	private float endZ = 0;

	void Start() {
		if (isWater)
			The.generateTrack.waterPieces.Add (this);

		if (batchMeshes)
			StaticBatchingUtility.Combine (this.gameObject);

		if (rend && Type != pieceType.Finishline)
			rend.material = The.generateTrack.currentlevel.waterMaterial;

		endZ = endPoint.position.z;

		if (mysteryBoxes.Length != 0) {
			foreach (MysteryBox b in mysteryBoxes)
				b.gameObject.SetActive (false);
			
			// Fraction of the level covered, clamped to 0..1: a start of 1000, a length of 2000
			// and the player at 2600 give 0.8.
			float levelProgress = Mathf.Clamp01 ((The.playerControl.transform.position.z - Var.levelDistanceStart) / (float)Var.levelCompleteDistance);
			// Var.mysteryBoxSpawned limits this to one box per run; finish-line pieces skip the
			// random roll.
			if (Var.mysteryBoxRun && !Var.mysteryBoxSpawned && (name.Contains ("WaterPiece_Finishline") || Random.value > 0.6f) && Var.tutorialCompleted && levelProgress > 0.7f) {
				Var.mysteryBoxSpawned = true;
				mysteryBoxes [Random.Range (0, mysteryBoxes.Length)].gameObject.SetActive (true);
			}
		}
	}

	void LateUpdate() {
		Vector3 playerPos = The.playerControl.transform.position;
		endZ = endPoint.position.z;
		if (endPoints.Count > 0) {
			foreach (Transform t in endPoints) {
				if (t.position.z > endZ)
					endZ = t.position.z;
			}
		}

		// Pieces are destroyed only after the tutorial, once the camera is 40 units past their
		// farthest end.
		if (endZ + destroyDist < The.gameCamera.transform.position.z && Var.tutorialCompleted) {
			Destroy (gameObject);
			return;
		}

		if (raiseWave && rend && meshCollider)
		{
			// To optimize waves, don't draw them at all until the player is nearby
			if (waveHeight < 1f)
			{
				float playerZ = The.playerControl.transform.position.z;

				if (Mathf.Abs(transform.position.z - playerZ) < 50)
				{
					// This is 0 when the piece is 50 units ahead of the player and 1 once the
					// player reaches it, so 25 ahead gives 0.5. The stored height only grows.
					float newWaveHeight = Mathf.InverseLerp(playerZ + 50, playerZ, transform.position.z);
					if (!Var.tutorialCompleted)
						newWaveHeight = Mathf.Lerp(waveHeight, Mathf.InverseLerp(playerZ + 50, playerZ, transform.position.z), Time.deltaTime * 5f);

					if (newWaveHeight > waveHeight)
					{
						waveHeight = newWaveHeight;
					}
				}

				// While lowerWave is set, the height is forced to 0 every frame; once the height
				// reaches 1, this whole block stops running.
				if (lowerWave) {
					rend.material.SetFloat("_Height", 0);
					waveHeight = 0;
				}
				else
					rend.material.SetFloat("_Height", waveHeight);


				meshCollider.transform.localScale = new Vector3(1, waveHeight, 1);
			}
		}
	}

	void OnDestroy()
	{
		if (isWater)
			The.generateTrack.waterPieces.Remove (this);
	}

}
