/*
 * Holds the game's audio clips, both single clips and arrays, grouped and assigned in the
 * inspector. Awake publishes the instance as The.sound, where code such as ShopMenu fetches clips
 * to play.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
	[Header("Collectibles")]
	public AudioClip coinCollect;
	public AudioClip fuelCollect;
	public AudioClip luckyFindCollect;
	[Header("UI")]
	public AudioClip challengeCompletedPopup;
	public AudioClip confettiBurst;
	[Header("Physics")]
	public AudioClip[] touchWaterSounds;
	public AudioClip[] impactSounds;
	public AudioClip[] impactOtherSounds;
	public AudioClip[] crashSounds;
	public AudioClip[] drownSounds;
	public AudioClip[] flips;
	public AudioClip perfectSound;
	public AudioClip waterSound;
	public AudioClip coinExplosion;
	public AudioClip midAir;
	public AudioClip[] upgradeSounds;
	public AudioClip takeOff;
	public AudioClip jumpRamp;
	public AudioClip[] boostStartSounds;
	public AudioClip getCrown;
	public AudioClip loseCrown;
	public AudioClip click;
	public AudioClip popup;
	public AudioClip coinCount;
	public AudioClip socialUnlock;

	/// <summary>
	/// If several instances wake, the last one to do so is kept.
	/// </summary>
	void Awake()
	{
		The.sound = this;
	}
}
