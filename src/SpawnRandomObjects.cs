/*
 * Hides every listed object, then shows one picked at random, redrawing up to ten times past null
 * entries. If all picks are null, nothing is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnRandomObjects : MonoBehaviour 
{	
	public List<GameObject> prefabList = new List<GameObject>();

	void Start() 
	{
		foreach (GameObject g in prefabList)
		{
			if (g)
			{
				g.SetActive(false);
			}
		}
		
		for (int i = 0; i < 10; i++)
		{
			int selected = Random.Range(0, prefabList.Count);
			if (prefabList[selected])
			{
				prefabList[selected].SetActive(true);
				break;
			}
		}
	}

	void Update() 
	{
		
	}
}
