// Stand-in for the phone's haptics (Vibration over the iOS Taptic Engine plugin): each pulse is logged, only while vibration is on.
using UnityEngine;

// The plugin's impact strengths, as GuiControl names them without the plugin's class.
public enum ImpactFeedback {
	Light
}

public enum ImpactType {
	Oner,
	Soft
}

public static class IosTapticFeedback {
	public enum ImpactFeedback {
		Light,
		Medium,
		Heavy
	}

	public enum NotificationFeedback {
		Success,
		Warning,
		Error
	}
}

public static class Vibration {
	// The player's setting (Options), saved by Rennotra.Prefs.
	public static bool isEnabled = true;

	static void Pulse (string what) {
		if (isEnabled)
			Debug.Log ("Vibration: " + what);
	}

	public static void Vibrate () {
		Pulse ("Vibrate");
	}

	public static void Impact () {
		Impact (IosTapticFeedback.ImpactFeedback.Medium);
	}

	// Strength by level: 0 light, 1 medium, 2 heavy. The flag says whether a phone without a
	// taptic engine may fall back to a plain vibration; this one has the engine, so it changes nothing.
	public static void Impact (int level, bool allowVibrateFallback = true) {
		Impact ((IosTapticFeedback.ImpactFeedback)Mathf.Clamp (level, 0, 2));
	}

	public static void Impact (ImpactFeedback feedback, bool allowVibrateFallback) {
		Pulse ("Impact " + feedback);
	}

	public static void Impact (IosTapticFeedback.ImpactFeedback feedback) {
		Pulse ("Impact " + feedback);
	}

	public static void Impact (ImpactType type) {
		Pulse ("Impact " + type);
	}

	public static void Notification (IosTapticFeedback.NotificationFeedback feedback) {
		Pulse ("Notification " + feedback);
	}

	// By number: 0 success, 1 warning, 2 error.
	public static void Notification (int id) {
		Notification ((IosTapticFeedback.NotificationFeedback)Mathf.Clamp (id, 0, 2));
	}
}
