using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One boat power on a shop entry or a store card: the power's text and its icon from
/// ShopMenu.powerIcons.
/// </summary>
public class PowerDescription : MonoBehaviour
{
	public Text text;
	public Image icon;

	public void SetPower (BoatPower power)
	{
		text.text = power.GetDescription();
		foreach (ShopMenu.PowerIcon powerIcon in The.shopMenu.powerIcons)
		{
			if (powerIcon.powerType == power.type)
			{
				icon.sprite = powerIcon.icon;
				break;
			}
		}
	}
}
