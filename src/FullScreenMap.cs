/*
 * Opens the full-screen map and moves its marker onto the target, showing or hiding the marker as
 * asked.
 */
using UnityEngine;

public class FullScreenMap : MonoBehaviour
{
	public Transform targetMarker;

	public void Show(Transform target, bool showTarget)
	{
		gameObject.SetActive(true);
		targetMarker.gameObject.SetActive(showTarget);
		targetMarker.position = target.position;
	}
}
