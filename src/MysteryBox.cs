/*
 * A collectible that rebuilds its visual child from the boxObject prefab on Awake, and when
 * collected raises both lucky-find counters, flags the mystery box as collected and plays its
 * sound.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MysteryBox : Item
{
	public GameObject boxObject;

	public GameObject createdObject;

	private void Awake()
	{
		for (int i = base.transform.childCount - 1; i >= 0; i--)
		{
			Object.DestroyImmediate(base.transform.GetChild(i).gameObject);
		}
		if (createdObject == null)
		{
			createdObject = Object.Instantiate(boxObject, base.transform);
			createdObject.transform.localPosition = Vector3.zero;
		}
	}

	public override void Collect()
	{
		base.Collect();
		Var.luckyFindCount++;
		Var.luckyFindCountTotal++;
		Var.mysteryBoxCollected = true;
		Audio.PlayClip(The.sound.luckyFindCollect);
	}

	private void Update()
	{
	}
}
