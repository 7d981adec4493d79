// Stand-in for the LeanTween tweening library: delayed calls and value and scale tweens with eases, run by the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween {
	static readonly List<LTDescr> tweens = new List<LTDescr> ();
	static int lastId;

	// Room for this many tweens at once; the list grows past it if needed.
	public static void init (int maxSimultaneousTweens) {
		if (tweens.Capacity < maxSimultaneousTweens)
			tweens.Capacity = maxSimultaneousTweens;
	}

	static LTDescr Add (GameObject target, float time, Action<float> apply) {
		var tween = new LTDescr (++lastId, target, time, apply);
		tweens.Add (tween);
		return tween;
	}

	public static LTDescr delayedCall (float delayTime, Action callback) {
		return Add (null, delayTime, null).setOnComplete (callback);
	}

	public static LTDescr value (GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) {
		return Add (gameObject, time, t => callOnUpdate (from * (1f - t) + to * t));
	}

	public static LTDescr value (GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time) {
		return Add (gameObject, time, t => callOnUpdate (from * (1f - t) + to * t));
	}

	// Scales the object's transform from its scale now to the given one.
	public static LTDescr scale (GameObject gameObject, Vector3 to, float time) {
		Transform transform = gameObject.transform;
		Vector3 from = transform.localScale;
		return Add (gameObject, time, t => transform.localScale = from * (1f - t) + to * t);
	}

	// A cancelled tween stops where it is and never calls back.
	public static void cancel (int uniqueId) {
		foreach (LTDescr tween in tweens)
			if (tween.id == uniqueId)
				tween.cancelled = true;
	}

	public static void cancel (GameObject gameObject) {
		foreach (LTDescr tween in tweens)
			if (ReferenceEquals (tween.target, gameObject))
				tween.cancelled = true;
	}

	public static void cancelAll () {
		foreach (LTDescr tween in tweens)
			tween.cancelled = true;
	}

	// Each frame after the coroutines: every tween advances by the frame's time (unscaled for
	// setUseEstimatedTime), sets its eased value, and at its end calls back once. A tween starts in
	// the frame after the one that made it, and stops once its GameObject is destroyed.
	internal static void Update () {
		foreach (LTDescr tween in tweens.ToArray ()) {
			if (tween.cancelled || tween.frame == Time.frameCount)
				continue;
			if (tween.target is not null && tween.target == null) {
				tween.cancelled = true;
				continue;
			}
			tween.passed += tween.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
			float ratio = tween.time > 0f ? Mathf.Clamp01 (tween.passed / tween.time) : 1f;
			tween.finished = ratio >= 1f;
			if (tween.apply != null)
				Run (() => tween.apply (tween.ease (ratio)));
			if (tween.finished && !tween.cancelled && tween.onComplete != null)
				Run (tween.onComplete);
		}
		tweens.RemoveAll (tween => tween.cancelled || tween.finished);
	}

	// A callback that throws is logged, as the engine logs a script's exception, and the frame goes on.
	static void Run (Action callback) {
		try {
			callback ();
		} catch (Exception e) {
			Debug.LogException (e);
		}
	}
}

// One running tween, as the LeanTween calls return it; its setters chain.
public class LTDescr {
	public int id { get; }
	internal readonly GameObject target;
	internal readonly float time;
	internal readonly Action<float> apply;
	internal readonly int frame = Time.frameCount;
	internal float passed;
	internal bool useEstimatedTime;
	internal bool cancelled;
	internal bool finished;
	internal Func<float, float> ease = t => t;
	internal Action onComplete;

	internal LTDescr (int id, GameObject target, float time, Action<float> apply) {
		this.id = id;
		this.target = target;
		this.time = time;
		this.apply = apply;
	}

	public LTDescr setOnComplete (Action onComplete) {
		this.onComplete = onComplete;
		return this;
	}

	// Runs on real (unscaled) time, so it goes on while the game's time scale is 0.
	public LTDescr setUseEstimatedTime (bool useEstimatedTime) {
		this.useEstimatedTime = useEstimatedTime;
		return this;
	}

	public LTDescr setEaseInQuad () {
		ease = t => t * t;
		return this;
	}

	public LTDescr setEaseOutQuad () {
		ease = t => t * (2f - t);
		return this;
	}

	// Overshoots the end a little and comes back to it.
	public LTDescr setEaseOutBack () {
		const float s = 1.70158f;
		ease = t => {
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		};
		return this;
	}
}
