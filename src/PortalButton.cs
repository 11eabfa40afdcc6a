using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ports the player to the next portal place, wrapping after the last.
/// </summary>
public class PortalButton : MonoBehaviour
{
	public Action<Vector3> OnPortPlayer;

	Transform[] portPlaces;
	int currentIndex;

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnPortPressed);
	}

	void OnPortPressed()
	{
		currentIndex = (currentIndex + 1) % portPlaces.Length;
		if (OnPortPlayer != null)
			OnPortPlayer(portPlaces[currentIndex].position);
		gameObject.SetActive(false);
	}

	public void Init(Transform[] portPlaces, int spawnIndex)
	{
		this.portPlaces = portPlaces;
		currentIndex = spawnIndex;
	}
}
