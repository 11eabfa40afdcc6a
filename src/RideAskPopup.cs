/*
 * An empty component. GameScene creates it inactive and gives it to GameUI.
 */
using UnityEngine;

public class RideAskPopup : MonoBehaviour
{
}
