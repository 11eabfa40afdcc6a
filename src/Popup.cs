/*
 * Fills in the popup's message and button label, and makes a tap play a sound, run the optional
 * callback, then destroy the popup. An empty label hides the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public Text msgText;
    public Text btnText;

    public void Init(string msg, string btnTitle, Action ButtonAction)
    {
        msgText.text = msg;
        btnText.text = btnTitle;

        // The Button is looked up on the label's parent object.
        btnText.transform.parent.GetComponent<Button>().onClick.AddListener(() =>
        {
            GameController.SharedController().soundManager.PlayButtonTapSound();
            if (ButtonAction != null)
            {
                ButtonAction();
            }
            Destroy(gameObject);
        });

        if (string.IsNullOrEmpty(btnTitle))
        {
            btnText.transform.parent.gameObject.SetActive(false);
        }
    }
}
