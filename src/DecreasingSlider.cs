/*
 * Drives a UIProgressBar from a value that runs from a maximum down to zero. As the fill falls
 * past each mark, it raises SliderLessThan30, SliderLessThan20 and SliderEmpty once each. Init
 * must run before any change, because it sets maxValue, which every fill ratio divides by.
 */
using UnityEngine;
using UnityEngine.UI;

public class DecreasingSlider : MonoBehaviour {

	UIProgressBar progressBar;
	bool hasCalledLessThan20Delegate = false; // when sliderValue is 20% or less
	bool hasCalledLessThan30Delegate = false; // when sliderValue is 30% or less
	bool hasCalledEmptyDelegate = false;
	float minValue;
	float maxValue;

	float currentValue;

	public delegate void DecreasingSliderDelegate();
	public event DecreasingSliderDelegate SliderEmpty;
	public event DecreasingSliderDelegate SliderLessThan20;
	public event DecreasingSliderDelegate SliderLessThan30;

	void Start () {
		AssignSlider ();
	}

	void AssignSlider() {
		if(progressBar == null) {
			progressBar = GetComponent<UIProgressBar>();
		}
	}

	public void Init (float val) {
		AssignSlider ();
		minValue = 0;
		maxValue = val; //100%
		progressBar.fillAmount = 1;
		currentValue = val;
	}

	/// <summary>
	/// For example, after Init(100) a decrement of 75 leaves 25, a fill of 0.25, and raises
	/// SliderLessThan30; a later decrement to 15 raises SliderLessThan20. Because these are else-if
	/// branches, one call raises at most one event.
	/// </summary>
	public void DecrementSliderValue (float val) {

		currentValue -= val;
		progressBar.fillAmount = currentValue / maxValue;

		if(currentValue <= minValue) { //sliderValue =0
			currentValue = minValue;
			progressBar.fillAmount = 0;

			if (SliderEmpty != null && !hasCalledEmptyDelegate) {
				hasCalledEmptyDelegate = true;
				SliderEmpty ();
			}

		} else if(progressBar.fillAmount < 0.3f && SliderLessThan30 != null && !hasCalledLessThan30Delegate) {
			SliderLessThan30 ();
			hasCalledLessThan30Delegate = true;

		} else if(progressBar.fillAmount < 0.2f && SliderLessThan20 != null && !hasCalledLessThan20Delegate) { // 20%
			SliderLessThan20 ();
			hasCalledLessThan20Delegate = true;
		}
	}

	//increments on collection of fuel/health...
	public void IncrementSliderValue (float val) {

		currentValue += val;
		// Clamping at maxValue keeps the fill from going above 1.
		if(currentValue > maxValue) {
			currentValue = maxValue;
		}
		progressBar.fillAmount = currentValue / maxValue;

		// Clearing a flag once the fill rises above its mark lets that event fire again on the
		// next fall.
		if (progressBar.fillAmount > 0.2f && hasCalledLessThan20Delegate) {
			hasCalledLessThan20Delegate = false;
		}
		if (progressBar.fillAmount > 0.3f && hasCalledLessThan30Delegate) {
			hasCalledLessThan30Delegate = false;
		}
	}

	public float CurrentValue {
		get { return currentValue;}
	}

	public void IncrementCurrentValue(float incValue) {
		IncrementSliderValue (incValue);
	}

	public void Refill () {
		currentValue = maxValue;
		progressBar.fillAmount = 1;
		hasCalledLessThan20Delegate = false;
		hasCalledLessThan30Delegate = false;
	}
}
