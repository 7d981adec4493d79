/*
 * Shows every listed object, then hides one picked at random, leaving all the others visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnRandomObjectsButOne : MonoBehaviour 
{
	public List<GameObject> prefabList = new List<GameObject>();

	void Start () 
	{
		foreach (GameObject g in prefabList)
		{
			g.SetActive(true);
		}

		int index = Random.Range(0, prefabList.Count);
		prefabList[index].SetActive(false);
	}

	void Update () 
	{
	}
}
