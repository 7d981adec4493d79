/*
 * Collectible item that carries a fuel amount; collecting it runs the base Item behaviour.
 */
using UnityEngine;

public class FuelItem : Item
{
	public float amount;

	public override void Collect()
	{
		base.Collect();
	}
}
