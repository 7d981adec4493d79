/*
 * Follow camera for the player, smoothed in FixedUpdate. Each step picks a target rotation, offset
 * and distance from the game state, then eases rotation, offset, a look point and distance toward
 * them and places the camera behind the look point. During gameplay the look point's z is kept
 * between a trailing minimum and the smallest lock point. Boost levels show one of three particle
 * objects for one second and widen the field of view for a moment through a coroutine. It also
 * sets a custom culling matrix and spawns celebration effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public float horizonDistance = 5;
	public GameEffect levelUpEffect;
	public GameEffect challengeCompleteEffect;
	public GameEffect finishlineEffect;
	public AnimationCurve speedUpCurve;
	public Transform boostEffect1, boostEffect2, boostEffect3;
	internal Camera cam;
	List<float> lockPoints;
	private float maxBackPoint = -50;
	internal float origFov;


	// Position & placing.
	internal float distance = 10;
	internal float targetDistance = 10;
	internal float targetSpeed = 18;
	internal Vector3 position, targetPosition, target, offset,offsetTarget;
	internal Quaternion rotation, targetRotation;
	private bool fovZoom;
	private Coroutine zoomFovCoroutine;
	private Coroutine boostCoroutine;
	private Vector3 screenOffset;
	private float defaultFov;

	// Use this for initialization
	void Awake()
	{
		The.gameCamera = this;
		lockPoints = new List<float>();
		// 0.5625 is a 9:16 aspect. On a 1080x2400 screen currentAspect is 0.45, giving an offset
		// of (0, 0.197, -0.394), which raises the camera and moves it back.
		float screenAspect = 0.5625f;
		float currentAspect = (float)Screen.width / Screen.height;
		// Kept in camera space, and added again wherever FixedUpdate places the camera.
		screenOffset = new Vector3(0, (screenAspect - currentAspect) * 1.75f, (currentAspect - screenAspect) * 3.5f);
		transform.position += transform.TransformDirection(screenOffset);

		EnableBoostEffect(0);
		cam = GetComponent<Camera>();
		defaultFov = cam.fieldOfView;
	}

	void Start()
	{
		origFov = cam.fieldOfView;

		// targetPosition is not set here, so it starts at the zero vector and eases toward the
		// player unless ResetCamPosition is called.
		position = transform.position;
		rotation = transform.rotation;
	}

	public void AddLockPoint(float point)
	{
		// Sorting keeps the smallest lock point at index 0, which FixedUpdate uses as the forward
		// cap.
		lockPoints.Add(point);
		lockPoints.Sort();
	}

	public void RemoveLockPoint(float point)
	{
		// Remove drops one matching entry, and a point that isn't in the list is ignored.
		lockPoints.Remove(point);
		lockPoints.Sort();
	}

	public void BoostParticles(int level)
	{
		EnableBoostEffect(level);
		// Levels 1 to 3 widen the field of view by 5, 10 or 20 degrees; other levels only hide the
		// boost objects.
		switch (level)
		{
			case 1:
				SpeedUpEffect(5);
				break;
			case 2:
				SpeedUpEffect(10);
				break;
			case 3:
				SpeedUpEffect(20);
				break;
		}
		// A new call restarts the one-second timer, so an earlier call's timer can't hide this boost.
		if (boostCoroutine != null)
			StopCoroutine(boostCoroutine);
		boostCoroutine = StartCoroutine(BoostParticleSequence());
	}

	IEnumerator BoostParticleSequence()
	{
		yield return new WaitForSeconds(1f);
		EnableBoostEffect(0);
	}

	void EnableBoostEffect(int level)
	{
		// All three objects are hidden first so at most one is active, and level 0 or any other
		// value leaves them all off.
		boostEffect1.gameObject.SetActive(false);
		boostEffect2.gameObject.SetActive(false);
		boostEffect3.gameObject.SetActive(false);

		switch (level)
		{ // Выбираем подходящую партикл систему
			default: break;
			case 1: boostEffect1.gameObject.SetActive(true); break;
			case 2: boostEffect2.gameObject.SetActive(true); break;
			case 3: boostEffect3.gameObject.SetActive(true); break;
		}
	}

	void FixedUpdate()
	{
		target = The.playerControl.transform.position;
		// Clamping y at zero stops the camera from following the player below y = 0.
		target.y = Mathf.Max(target.y, 0);
		// Speed is reset each step because GameOverState can lower it to 4 for crashes.
		targetSpeed = 18;
		switch (The.gameLogic.gameState)
		{
			case GameState.MainMenu:
				targetRotation = Quaternion.Euler(22, -6, -2);
				offsetTarget = new Vector3(0.1f, 0.6f, 0);
				targetDistance = 10;
				break;
			case GameState.Gameplay:
				targetRotation = Quaternion.Euler(22, -6, -2);
				offsetTarget = new Vector3(0.8f, 2, 0);
				targetDistance = 10;
				if (Var.tutorialCompleted)
				{
					// maxBackPoint only grows and trails 12 units behind the camera's z. For
					// example, a camera at z 100 sets the floor to at least 88, so the look point
					// can't fall back past it.
					maxBackPoint = Mathf.Max(maxBackPoint, transform.position.z - 12);
					target.z = Mathf.Max(target.z, maxBackPoint);
				}
				if (lockPoints.Count > 0)
				{
					// The smallest lock point caps how far forward the look point goes, so the
					// camera holds there while the player moves on.
					target.z = Mathf.Min(target.z, lockPoints[0]);
				}
				break;
			case GameState.GameOver:
				GameOverState();
				break;
			case GameState.GameOverCoinsCollected:
				GameOverState();
				break;
		}
		// Each Lerp moves a fixed fraction per step, which gives exponential easing. At 50 Hz,
		// rotation and offset cover 10% of the remaining gap, the look point 36% at speed 18 or 8%
		// at 4, and distance 6%.
		rotation = Quaternion.Lerp(rotation, targetRotation, 5 * Time.fixedDeltaTime);
		offset = Vector3.Lerp(offset, offsetTarget, 5 * Time.fixedDeltaTime);
		targetPosition = Vector3.Lerp(targetPosition, target + offset, targetSpeed * Time.fixedDeltaTime);
		distance = Mathf.Lerp(distance, targetDistance, 3 * Time.fixedDeltaTime);
		// The camera sits distance units back along its rotated forward axis from the look point.
		position = targetPosition + rotation * new Vector3(0, 0, -distance);

		// The aspect offset is applied again in rotated camera space, so it turns with the camera.
		transform.position = position + rotation * screenOffset;
		transform.rotation = rotation;
	}
	public void ResetCamPosition()
	{
		target = The.playerControl.transform.position;
		// Snaps the look point to the player plus the current offset, with no easing.
		targetPosition = target + offset;
	}
	void GameOverState()
	{
		targetDistance = 10;
		targetRotation = Quaternion.Euler(22, -6, -2);
		// A crash also slows the look-point easing to speed 4, while a win zooms in to distance 6
		// with no offset.
		switch (The.gameLogic.gameOverType)
		{
			case GameOverType.Crash:
				offsetTarget = new Vector3(0.7f, 2, 0);
				targetDistance = 10;
				targetSpeed = 4;
				break;
			case GameOverType.LoseRace:
				offsetTarget = new Vector3(0.7f, 2, 0);
				targetDistance = 10;
				break;
			case GameOverType.WinRace:
				targetRotation = Quaternion.Euler(22, -6, -2);
				offsetTarget = Vector3.zero;
				targetDistance = 6;
				break;
		}
	}
	public void LevelUpEffects()
	{
		CreateEffect(levelUpEffect);

	}
	public void ChallengeCompleteEffects()
	{
		CreateEffect(challengeCompleteEffect);
	}

	public void FinishlineEffects()
	{
		CreateEffect(finishlineEffect);
	}

	public void CreateEffect(GameEffect effect)
	{
		// The effect is parented to the camera so it moves with the view, and it is activated in
		// case the prefab is stored inactive.
		Instantiate(effect, transform).gameObject.SetActive(true);
		Audio.PlayClip(The.sound.confettiBurst, volume: 1);
	}

	public void SpeedUpEffect(float amount)
	{
		// Stopping the running sequence means the new one starts from the current field of view,
		// which may still be widened.
		if (zoomFovCoroutine != null)
			StopCoroutine(zoomFovCoroutine);
		zoomFovCoroutine = StartCoroutine(SpeedUpSequence(amount));
	}

	IEnumerator SpeedUpSequence(float amount)
	{
		float t = 0;

		float origFov = cam.fieldOfView;
		AnimationCurve smoothCurve = Rennotra.Math.Curves.CreateSmoothCurve();
		while (t < 1)
		{
			t += Time.deltaTime;
			// About one second of scaled time widens the view along speedUpCurve; the second loop
			// then eases back to the field of view read in Awake.
			cam.fieldOfView = Mathf.Lerp(origFov, origFov + amount, speedUpCurve.Evaluate(t));
			yield return null;
		}

		origFov = cam.fieldOfView;
		t = 0;
		while (t < 1)
		{
			t += Time.deltaTime;
			float evalT = smoothCurve.Evaluate(t);
			cam.fieldOfView = Mathf.Lerp(origFov, defaultFov, evalT);
			yield return null;
		}
	}

	private void OnPreCull()
	{
		// Culling uses an orthographic box about 99999 units across, built from the camera's view
		// matrix, in place of the perspective frustum, so objects outside the visible view are not
		// culled by the frustum.
		cam.cullingMatrix = Matrix4x4.Ortho(-99999, 99999, -99999, 99999, 0.001f, 99999) *
							Matrix4x4.Translate(Vector3.forward * -99999 / 2) *
							cam.worldToCameraMatrix;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		// Editor-only marker at horizonDistance ahead of the camera, on x = 0 at height 0.5.
		Gizmos.DrawCube(new Vector3(0, 0.5f, transform.position.z + horizonDistance), new Vector3(3, 0.1f, 0.1f));
	}
}
