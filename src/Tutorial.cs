/*
 * Runs the first-run tutorial while Var.tutorialCompleted is false, and otherwise hides its object
 * and idles. Update follows the player: the first action input fades the text and hides the hold
 * hand, lane hints point left or right within set z bands, and the hold hand returns past z 400.
 * EnableJumpTutorial ramps time to a stop; once it has stopped, releasing input restores normal
 * speed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Rennotra;

public class Tutorial : MonoBehaviour {

	private bool shouldShowGradient = true;
	private bool holdToSpeedActive = true;

	private string switchText = string.Empty;

	public Animator tutorialHandHold;

	public Animator flipTutorialAnimator;

	public Text tutorialText;

	public GameObject tutorialObject;

	public TrackScript tutorialPieceLeft;
	public TrackScript tutorialPieceRight;
	public TrackScript tutorialCoinsL;
	public TrackScript tutorialCoinsR;
	public TrackScript tutorialJump;
	public TrackScript tutorialJump2;
	public TrackScript tutorialRamps;
	public TrackScript tutorialObstacle;

	public Animator TutorialLine;

	public CanvasGroup tutorialComplete;

	private CanvasGroup tutorialTextCanvas;

	private bool passedFirstObstacle;
	private bool passedSecondObstacle;
	private bool holdToFlipShown;
	private bool tutorialHandEnabled;

	public int jumpsFailed = 3;

	private float lineTutorialHideTimer;

	private bool turningTutorialEnabled;

	internal int jumpsCleared;

	internal List<TrackScript> tutorialWaves;

	void Awake() {
		The.tutorial = this;
		jumpsFailed = 3;
	}
		
	void Start () {
		tutorialObject.SetActive (!Var.tutorialCompleted);
		if (Var.tutorialCompleted)
			return;

		tutorialTextCanvas = tutorialText.GetComponent<CanvasGroup> ();

		The.guiControl.HideCurrency ();
		flipTutorialAnimator.gameObject.SetActive (false);
		tutorialHandHold.gameObject.SetActive (false);
		TutorialLine.gameObject.SetActive (false);
		ShowHoldHand ();
		ShowTutorialText ();
	}

	public float GetResetPoint(){
		float playerZ = The.playerControl.transform.position.z;
		// Maps the player's z to a checkpoint: below 440 it returns the current z, 500 gives 440,
		// 700 gives 580 and 900 gives 810.
		if (playerZ < 440)	
			return The.playerControl.transform.position.z;
		else if (playerZ < 600)
			return 440;
		else if (playerZ < 820)
			return 580;
		else
			return 810;
		
	}
	
	void Update() {
		if (Var.tutorialCompleted)
			return;

		// The first action input ends the hold-to-speed prompt; the hand is force-hidden on every
		// frame the input is held.
		if (The.playerControl.ActionInput ()) {
			if (holdToSpeedActive) {
				holdToSpeedActive = false;
				StartCoroutine (HideTutorialText ());
			}
			HideHoldHand (true);
		}

		if (lineTutorialHideTimer > 0)
			lineTutorialHideTimer -= Time.deltaTime;

		//NORMAL TUT STAGE ONE
		if (!shouldShowGradient && !The.playerControl.ActionInput ())
			DisableJumpTutorial ();

		if (!passedFirstObstacle) {
			// First lane hint: past z 40, a player left of x 2 is pointed right, and the hint ends
			// past z 150.
			if (The.playerControl.transform.position.z > 40) {
				if ((The.playerControl.transform.position.x) < 2f) {
					lineTutorialHideTimer = 0.5f;
					ShowLine (1);
				} else if ((The.playerControl.transform.position.x) > 2f)
					HideLine ();
			}

			if (The.playerControl.transform.position.z > 150) {
				passedFirstObstacle = true;
				HideLine ();
			}

		} else if (!passedSecondObstacle) {
			// Second lane hint: before z 330, a player right of x -2 is pointed left.
			if (The.playerControl.transform.position.z < 330) {
				if ((The.playerControl.transform.position.x) > -2f) {
					lineTutorialHideTimer = 0.5f;
					ShowLine (-1);
				} else if ((The.playerControl.transform.position.x) < -2f)
					HideLine ();
			}

			if (The.playerControl.transform.position.z > 330) {
				passedSecondObstacle = true;
				HideLine ();
			}
		} else if (passedFirstObstacle && passedSecondObstacle)
			HideLine ();

		//NORMAL TUT STAGE TWO
		if (The.playerControl.transform.position.z > 400 && !holdToFlipShown) {
			holdToFlipShown = true;
			ShowHoldHand ();
		}

		// A queued text replaces the prompt only after hold-to-speed ends, and is then cleared so
		// it applies once.
		if (!holdToSpeedActive && switchText != string.Empty) {
			tutorialText.text = switchText;
			switchText = string.Empty;
		}
	}

	public void ShowTutorialText() {
		holdToSpeedActive = true;
		tutorialText.gameObject.SetActive (true);
		tutorialTextCanvas.alpha = 1;
	}

	IEnumerator HideTutorialText() {
		if (tutorialText.gameObject.activeSelf) {
			// Fades over half a second of unscaled time, so it still runs while timeScale is 0.
			for (float t = 0; t < 1;) {
				t += Time.unscaledDeltaTime * 2f;
				tutorialTextCanvas.alpha = 1f - t;
				yield return null;
			}
			tutorialText.gameObject.SetActive (false);
		}
	}

	void ShowLine(int dir) {
		// turningTutorialEnabled is set only when the line first appears; the direction trigger
		// fires on every call.
		if (!TutorialLine.gameObject.activeSelf) {
			turningTutorialEnabled = true;

			TutorialLine.gameObject.SetActive (true);
		}
		TutorialLine.SetBool ("Visible", true);
		if (dir == -1)
			TutorialLine.SetTrigger("Left");
		else
			TutorialLine.SetTrigger("Right");
			
	}

	void HideLine() {
		turningTutorialEnabled = false;
		TutorialLine.SetBool ("Visible", false);
	}

	public void EnableJumpTutorial() {
		jumpsFailed = 0;
		// shouldShowGradient stays true until the slow-down finishes, then false until
		// DisableJumpTutorial runs; Update calls that as soon as input is released while it is
		// false.
		if (shouldShowGradient) {
			HideHoldHand (true);
			HideLine ();
			flipTutorialAnimator.gameObject.SetActive (true);
			StartCoroutine (EnableJumpTutorialSequence ());
		}
	}

	public void DisableJumpTutorial() {
		shouldShowGradient = true;
		flipTutorialAnimator.SetTrigger("Disable");
		StartCoroutine (DisableJumpTutorialSequence ());
	}

	IEnumerator EnableJumpTutorialSequence() {
		var curve = Rennotra.Math.Curves.CreateSmoothCurve();
		// Adding twice the unscaled delta takes t to 1 in about 0.5 s; unscaled time keeps the
		// ramp going as timeScale falls to 0.
		for (float t = 0; t < 1;) {
			t += 2 * Time.unscaledDeltaTime;
			Time.timeScale = Mathf.Lerp (1, 0, curve.Evaluate(t));
			yield return null;
		}
		shouldShowGradient = false;
	}

	IEnumerator DisableJumpTutorialSequence() {
		var curve = Rennotra.Math.Curves.CreateSmoothCurve();
		for (float t = 0; t < 1;) {
			t += 2 * Time.unscaledDeltaTime;
			Time.timeScale = Mathf.Lerp (0, 1, curve.Evaluate(t));
			yield return null;
		}
		// The animator is turned off only after time is back to full speed.
		flipTutorialAnimator.gameObject.SetActive (false);
	}

	public void ShowHoldHand() {
		if (tutorialHandEnabled)
			return;

		tutorialHandEnabled = true;
		tutorialHandHold.gameObject.SetActive (true);
	}

	public void HideHoldHand(bool forceHide = false) {
		// forceHide sends the Disable trigger even when the hand is not marked as enabled.
		if (!tutorialHandEnabled && !forceHide)
			return;

		tutorialHandEnabled = false;
		tutorialHandHold.SetTrigger ("Disable");
	}
}
