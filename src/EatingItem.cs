/*
 * Gives an edible object a minimap marker for its lifetime; eating it completes any attached mini
 * quest, refills hunger, and removes it.
 */
using UnityEngine;

public class EatingItem : MonoBehaviour
{
	void Start()
	{
		if(GetComponent<MiniMapItemPlacer>())
		{
			GetComponent<MiniMapItemPlacer>().CreateMiniMapItem();
		}
	}

	void OnDestroy()
	{
		if(GetComponent<MiniMapItemPlacer>())
		{
			GetComponent<MiniMapItemPlacer>().DestroyMiniMapItem();
		}
	}

	public void Eaten()
	{
		if(GetComponent<MiniQuest>())
		{
			GetComponent<MiniQuest>().CompleteMiniQuest();
		}
		GameController.SharedController().gameUI.RefillHunger();
		// Destroy fires OnDestroy, which removes the marker.
		Destroy(gameObject);
	}
}
