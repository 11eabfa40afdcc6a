/*
 * Swings a UI element left by xPosDecVal and back forever, starting half a second after it is
 * enabled. Disabling cancels a pending start, kills tweens targeting the transform and restores
 * the anchored position saved on enable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MoveLeftRight : MonoBehaviour {

	public float xPosDecVal;
	public float animTime;
	public Ease ease;
	Vector3 startingPos;

	void OnEnable () {
		startingPos = GetComponent<RectTransform> ().anchoredPosition;
		Invoke ("Animate", 0.5f);
	}

	void Animate() {
		float startPos = transform.localPosition.x;
		var tween1 = transform.DOLocalMoveX (startPos - xPosDecVal, animTime)
			.SetEase (ease);

		var tween2 = transform.DOLocalMoveX (startPos, animTime)
			.SetEase (ease);

		var sequence = DOTween.Sequence ();
		sequence.Append (tween1);
		sequence.Append (tween2);

		sequence.SetLoops (-1).SetTarget (transform);
	}

	void OnDisable() {
		CancelInvoke ("Animate");
		transform.DOKill ();
		GetComponent<RectTransform> ().anchoredPosition = startingPos;
	}
}
