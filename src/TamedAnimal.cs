using UnityEngine;

/// <summary>
/// An animal the player can tame by completing its MiniQuest with a mushroom.
/// </summary>
public class TamedAnimal : MonoBehaviour
{
}
