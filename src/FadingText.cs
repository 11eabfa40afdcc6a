using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a text at full alpha, then fades it out.
/// </summary>
public class FadingText : MonoBehaviour
{
	public float fadeDuration = 3f;

	public void Show(string text)
	{
		Text label = GetComponent<Text>();
		label.DOKill();
		label.text = text;
		Color color = label.color;
		color.a = 1;
		label.color = color;
		label.DOFade(0, fadeDuration);
	}
}
