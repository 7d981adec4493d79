using UnityEngine;

/// <summary>
/// A pickup on the track (coin, fuel, lucky-find box). The player's boat is the object carrying
/// PlayerControl; touching the item's trigger collects it, rivals pass through.
/// </summary>
public class Item : MonoBehaviour {

	/// <summary>
	/// Set while the coin magnet pulls the item in, so it is pulled only once.
	/// </summary>
	internal bool distanceCollecting;

	void OnTriggerEnter (Collider other) {
		if (other.GetComponent<PlayerControl>())
			Collect();
	}

	/// <summary>
	/// Takes the item off the track. Overrides give the reward and call base.Collect().
	/// </summary>
	public virtual void Collect () {
		Destroy(gameObject);
	}
}
