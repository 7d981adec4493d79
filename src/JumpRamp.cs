using UnityEngine;

/// <summary>
/// A launch ramp on the track. Pawn calls Use when a boat on the water touches it before its far
/// edge.
/// </summary>
public class JumpRamp : MonoBehaviour {

	/// <summary>
	/// Points along the ramp's slope: the launch direction.
	/// </summary>
	public Transform direction;

	/// <summary>
	/// Tuned from the debug menu. At 1 the boat keeps its speed and only turns up the ramp.
	/// </summary>
	public static float jumpBoostMultiplier = 1;

	/// <summary>
	/// Sends the boat off along the ramp and marks the coming jump as a ramp jump (rivals don't
	/// flip on it, and the player's jump counts as a ramp jump, not a wave jump).
	/// </summary>
	public void Use (Pawn p) {
		p.rb.velocity = direction.forward * p.rb.velocity.magnitude * jumpBoostMultiplier;
		p.rampJump = true;

		if (p is PlayerControl) {
			Var.rampJumps++;
			Var.rampJumpsTotal++;
		}

		Audio.PlayClipAt(The.sound.jumpRamp, transform.position);
	}
}
