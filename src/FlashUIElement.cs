/*
 * Fades a Text or, failing that, an Image on the same object out and back in with a DOTween
 * sequence, then deactivates the object when the loops finish. Starting a new flash or disabling
 * the object kills any running sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FlashUIElement : MonoBehaviour {

	Sequence seq;
	public bool isTimeScaleIndependent = true;

	void OnDisable() {
		if(seq != null) {
			seq.Kill ();
			seq = null;
		}
	}

	/// <summary>
	/// Can be used on both Text or Image UI Elements
	/// </summary>
	/// <param name="duration">Duration.</param>
	/// <param name="loops">Loops.</param>
	public void Flash(float duration, int loops, string text = "", Sprite sprite = null) {

		// Activating first lets the sequence run, and its completion hides the object again.
		if(!gameObject.activeSelf) {
			gameObject.SetActive (true);
		}

		if(seq != null) {
			seq.Kill ();
			seq = null;
		}

		Text _text = GetComponent<Text>();
		if(_text != null) {

			if(!string.IsNullOrEmpty(text)) {
				_text.text = text;
			}

			seq = DOTween.Sequence ();
			seq.Append (_text.DOFade (0, duration));
			seq.Append (_text.DOFade (1, duration));

			seq.SetLoops (loops);
			// With the default true, the fade runs on unscaled time, so it still plays while
			// Time.timeScale is zero.
			seq.SetUpdate (isTimeScaleIndependent);

			seq.OnComplete (() => {
				gameObject.SetActive (false);
			});
		}

		else {
			Image _image = GetComponent<Image>();
			if(_image != null) {
				if(sprite != null) {
					_image.sprite = sprite;
				}

				seq = DOTween.Sequence ();
				seq.Append (_image.DOFade (0, duration));
				seq.Append (_image.DOFade (1, duration));

				seq.SetLoops (loops);
				seq.SetUpdate (isTimeScaleIndependent);

				seq.OnComplete (() => {
					gameObject.SetActive (false);
				});
			}
		}
	}
}
