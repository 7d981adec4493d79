/*
 * A store offer asset holding purchase ids, rewards, an optional skin and timing. IsAvailable is
 * false only when that skin's name is already among the bought ships.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Offer data")]
public class OfferData : ScriptableObject
{
	[Header("Ids")]
	public string purchaseIdAndroid;

	public string purchaseIdIos;

	[Header("Currency")]
	public int coins;

	public int gems;

	[Header("Other")]
	public bool removeAds;

	public ShipSkin skin;

	public bool consumable;

	public StoreCard.ButtonType buttonType;

	public bool timedOffer;

	public float offerWaitTimeHours = 4f;

	public bool IsAvailable()
	{
		if (skin != null)
		{
			return !Var.boughtShips.Contains(skin.name);
		}
		return true;
	}
}
