/*
 * Drives a single modal message box: on wake it registers itself as ZS.popup and starts hidden.
 * Each Set call then shows it with a message and stores up to two callbacks, which the Accept and
 * Cancel handlers run once the user answers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PopupScript : MonoBehaviour
{

    public Text popupText;
    public GameObject CloseButton;

    Action acceptCallback;
    Action cancelCallback;


    void Awake()
    {
        ZS.popup = this;
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Hides the close button before showing the message, so the user is offered no decline
    /// control.
    /// </summary>
    public void SetPopupNoDecline(string message, Action callback1 = null, Action callback2 = null)
    {
        if (CloseButton)
            CloseButton.SetActive(false);

        ConfigurePopup(message, callback1, callback2);
    }


    public void SetPopup(string message, Action callback1 = null, Action callback2 = null)
    {
        if (CloseButton)
            CloseButton.SetActive(true);

        ConfigurePopup(message, callback1, callback2);

    }

    public void ConfigurePopup(string message, Action callback1, Action callback2)
    {
        gameObject.SetActive(true);
        popupText.text = message;
        acceptCallback = callback1;
        cancelCallback = callback2;
    }
    public void Accept()
    {
        // Hidden first, so a prompt the callback opens (the permission chain) stays shown.
        gameObject.SetActive(false);

        if (acceptCallback != null)
            acceptCallback();
    }
    /// <summary>
    /// The cancel callback runs before hiding, so a popup it opens through this same instance is
    /// hidden again right after.
    /// </summary>
    public void Cancel()
    {
        if (cancelCallback != null)
            cancelCallback();

        gameObject.SetActive(false);
    }

}
