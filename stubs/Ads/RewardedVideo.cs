// Stand-in for a rewarded-video ad service: it "shows" the video, logs it, and reports it watched
// when the video would end, on the frame loop's unscaled clock.
using System;
using UnityEngine;

public static class RewardedVideo {
	public const float length = 1f;

	public static void Show (string placement, Action onWatched) {
		Debug.Log ("Rewarded video: " + placement);
		LeanTween.delayedCall (length, () => {
			Debug.Log ("Rewarded video watched: " + placement);
			onWatched ();
		}).setUseEstimatedTime (true);
	}
}
