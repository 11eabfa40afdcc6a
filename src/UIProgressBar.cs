using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar whose fill is the fill of the Image it holds.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
	public Image fillImage;

	public float fillAmount
	{
		get { return fillImage.fillAmount; }
		set { fillImage.fillAmount = value; }
	}
}
