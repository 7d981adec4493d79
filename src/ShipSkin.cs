/*
 * Holds one ship skin's shop data, graphics and powers, and animates its fans. AddFanSpeed pushes
 * fanSpeed up from outside, while LateUpdate decays it toward minFanSpeed and turns every fan by
 * the accumulated angle. SwitchDetailMode swaps the high- and low-detail graphics, and editor
 * hooks keep power names and the Animator reference filled in.
 */
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

public class ShipSkin : MonoBehaviour
{
	public enum size
	{
		small,
		regular,
		large,
		huge
	}

	public enum statLevel
	{
		veryBad,
		bad,
		normal,
		good,
		veryGood,
	}

    public static float tutorialSlowdown = -1.5f;

	[Header("Shop")]
	public int price = 100;
	public size shipSize = size.regular;
	public float uiScale = 1f;
	[Range(0, 3)]
	public float bobFactor = 1f;
	internal DetailMode detailMode = DetailMode.High;
	public bool isSecret = false;
	public bool buyForRealCurrency = false;
	public string iosPurchaseString;
	public string androidPurchaseString;
	public bool tryShip = false;
	public string shipTitle;
	public string shipDescription;
	[Header("Challenge")]
	public ChallengeType challengeType;
	public double challengeValue;

	[Header("Graphics")]
	public Transform front;
	public Transform back;
	public Transform graphicsCenter;

	public Transform frontLeft;
	public Transform frontRight;
	public float yOffset = 0.0f;
	public ParticleSystem[] localParticles;
	public Transform highDetailGraphics;
	public Transform lowDetailGraphics;
	public float minFanSpeed = 50;
	public float maxFanSpeed = 600;
	private float fanSpeed;
	private float fanRot;
	public Vector3 uiOffset;
	public Texture activeTexture;
	public Texture disabledTexture;

	public enum AxisType { X, Y, Z };

	[Header("Animation")]
	public Animator animator;
	public Transform[] fans;
	public AxisType fanAxis = AxisType.Y;
	public bool clockwiseFanRotation = true;

	[Header("Physics")]
	public GameObject colliderHolder;

	[Reorderable]
	[Header("Boat powers")]
	public List<BoatPower> powers = new List<BoatPower>();

	public bool HasSpecificPower(BoatPower.Type targetPower)
	{
		foreach (BoatPower BP in powers)
		{
			if (BP.type == targetPower)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// fanRot takes this frame's speed before the clamp. The speed then decays 500 degrees per
	/// second and snaps to minFanSpeed once it falls to it. If AddFanSpeed is called every frame
	/// with its default 1000, the net gain is 500 per second, so the speed climbs from 50 to the
	/// 600 cap in about 1.1 seconds.
	/// </summary>
	void LateUpdate ()
	{
		if (fans.Length > 0)
		{
			fanRot += fanSpeed * Time.deltaTime;

			if (fanSpeed > maxFanSpeed)
			{
				fanSpeed = maxFanSpeed;
			}

			if (fanSpeed > minFanSpeed)
			{
				fanSpeed -= Time.deltaTime * 500;
			}
			else
			{
				fanSpeed = minFanSpeed;
			}
			// The sign reverses the angle for anticlockwise fans. Each fan gets an absolute local
			// rotation on one axis, which overwrites any other rotation it had.
			float changeDir = -1;
			if (clockwiseFanRotation)
			{
				changeDir = 1;
			}
			foreach (Transform fan in fans)
			{
				switch (fanAxis)
				{
					case ShipSkin.AxisType.X:
						fan.transform.localRotation = Quaternion.Euler(fanRot * changeDir, 0, 0);
						break;
					case ShipSkin.AxisType.Y:
						fan.transform.localRotation = Quaternion.Euler(0, fanRot * changeDir, 0);
						break;
					case ShipSkin.AxisType.Z:
						fan.transform.localRotation = Quaternion.Euler(0, 0, fanRot * changeDir);
						break;
				}
			}
		}
	}

	/// <summary>
	/// Editor only: refreshes each power's Name from GetDescription while not in play mode.
	/// </summary>
	void OnValidate()
	{
		if (!Application.isPlaying)
		{
			foreach (BoatPower power in powers)
			{
				power.Name = power.GetDescription();
			}
		}
	}

	/// <summary>
	/// Any value outside the four named cases falls back to the regular 0.1.
	/// </summary>
	public float GetBackParticleSize ()
	{
		switch (shipSize)
		{
			case size.huge:
			return 0.2f;
			case size.large:
			return 0.15f;
			case size.regular:
			return 0.1f;
			case size.small:
			return 0.075f;
		}

		return 0.1f;
	}

	/// <summary>
	/// Gives the shared tutorialSlowdown (-1.5 by default) until Var.tutorialCompleted is set, then
	/// 0.
	/// </summary>
	float GetSkinSpeed (statLevel level)
	{
		if (Var.tutorialCompleted)
		{
			return 0;
		}
		else
		{
			return tutorialSlowdown;
		}
	}

	float GetSkinHandling (statLevel level)
	{
		return 0;
	}

	float GetSkinFlipSpeed (statLevel level)
	{
		return 7;
	}

	/// <summary>
	/// Does nothing unless both graphics are assigned and the mode actually changes. Both are
	/// hidden first, so a mode that matches neither case leaves neither shown.
	/// </summary>
	public void SwitchDetailMode(DetailMode targetMode)
	{
		if (!highDetailGraphics || !lowDetailGraphics || detailMode == targetMode)
		{
			return;
		}
		detailMode = targetMode;

		lowDetailGraphics.gameObject.SetActive(false);
		highDetailGraphics.gameObject.SetActive(false);

		switch (targetMode)
		{
			case DetailMode.High:
				highDetailGraphics.gameObject.SetActive(true);
				break;

			case DetailMode.Low:
				lowDetailGraphics.gameObject.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Scaled by Time.deltaTime, so calling it each frame adds acceleration per second. LateUpdate
	/// later caps the speed at maxFanSpeed.
	/// </summary>
	public void AddFanSpeed (float acceleration = 1000f)
	{
		fanSpeed += acceleration * Time.deltaTime;
	}

	/// <summary>
	/// An empty list, or one holding only None entries, gives false.
	/// </summary>
	public bool HasPowers ()
	{
		foreach (BoatPower power in powers)
		{
			if (power.type != BoatPower.Type.None)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Editor Reset hook: takes the Animator on the same object when the component is added or
	/// reset.
	/// </summary>
	void Reset()
	{
		animator = GetComponent<Animator>();
	}

	/// <summary>
	/// Uses each CoinMagnet power's value as the radius of the drawn sphere.
	/// </summary>
	void OnDrawGizmosSelected ()
	{
		foreach (BoatPower power in powers)
		{
			if (power.type == BoatPower.Type.CoinMagnet)
			{
				Gizmos.color = Color.yellow;
				Gizmos.DrawWireSphere(transform.position, power.value);
			}
		}
	}
}
