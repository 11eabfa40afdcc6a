using UnityEngine;

/// <summary>
/// Puts a marker for its object on the scene's minimap.
/// </summary>
public class MiniMapItemPlacer : MonoBehaviour
{
	GameObject miniMapItem;

	public void CreateMiniMapItem()
	{
		miniMapItem = new GameObject(name + "MapItem");
		miniMapItem.transform.parent = FindObjectOfType<bl_MiniMap>().transform;
		miniMapItem.transform.position = transform.position;
	}

	public void DestroyMiniMapItem()
	{
		if (miniMapItem)
			Destroy(miniMapItem);
	}
}
