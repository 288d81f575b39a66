/*
 * Shows a character message dialog. Awake caches its child buttons and label by name. Init then
 * sets the text, optionally revealed by a UILabelTicker added on first use, along with an
 * auto-continue delay and an optional goto callback. Update hides the buttons while the ticker is
 * still revealing text. It counts the delay down only when no enabled ticker remains, then closes
 * the dialog. Closing always means deactivating the whole object. Init must run after Awake.
 */
using UnityEngine;

class CharacterDialog : MonoBehaviour
{
	// Data
    GameObject	  m_continueButton;
    GameObject	  m_gotoButton;
    UILabel       m_messageLabel;
    UILabel       m_gotoButtonLabel;
    UILabelTicker m_messageTicker;
    float         m_delayBeforeContinue;
    ContinueCallback   m_gotoCallback;

    void Awake()
    {
        m_messageLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "MessageLabel");        
        m_continueButton = GameObjectUtils.FindChildGameObject(transform, "ContinueButton");
        m_gotoButton = GameObjectUtils.FindChildGameObject(transform, "GotoButton");
        m_gotoButtonLabel = m_gotoButton.GetComponentInChildren<UILabel>();
    }	

    public void Init(string message, bool tickerText, float autoContinueAfterTime, string gotoButtonText, ContinueCallback callback)
    {
        if(tickerText)
        {
            if(m_messageTicker == null)
            {
                m_messageTicker = m_messageLabel.gameObject.AddComponent<UILabelTicker>();
                m_messageTicker.Setup(m_messageLabel);
            }
            
            m_messageTicker.SetText(message);
            m_messageTicker.enabled = true;
            // Without an auto-continue time, the ticker is given float.MaxValue seconds before it
            // disables.
            m_messageTicker.m_disableAfterSeconds = autoContinueAfterTime > 0 ? autoContinueAfterTime : float.MaxValue;
            // A positive time becomes float.Epsilon, so Update closes the dialog on its first
            // frame after the ticker is no longer enabled. With 5, for example, the ticker gets 5
            // seconds. Zero or a negative time leaves the delay at or below zero, so the dialog
            // never closes by itself.
            m_delayBeforeContinue = Mathf.Min(float.Epsilon, autoContinueAfterTime);
        }
        else
        {
            m_messageLabel.text = message;
            if(m_messageTicker != null)
            {
                m_messageTicker.enabled = false;
            }

            m_delayBeforeContinue = autoContinueAfterTime;
        }

        m_gotoCallback = callback;
	    // The goto button appears only when a callback is given. Its label is set either way.
	    m_gotoButton.SetActiveRecursively(m_gotoCallback != null);
        m_gotoButtonLabel.text = gotoButtonText;              
    }

    void OnContinueClicked()
    {
        gameObject.SetActiveRecursively(false);
    }

    void OnGotoClicked()
    {
        // The callback runs before the dialog is deactivated.
        m_gotoCallback();
        
        gameObject.SetActiveRecursively(false);
    }

    void Update()
    {
        // Without a ticker the delay counts down in frame time, so a delay of 3 closes the dialog
        // after about 3 seconds.
        if(m_delayBeforeContinue > 0)
        {
            if(m_messageTicker == null || !m_messageTicker.enabled)
            {
                m_delayBeforeContinue -= Time.deltaTime;
                if(m_delayBeforeContinue <= 0)
                {
                    OnContinueClicked();
                    return;
                }
            }
        }

	    bool showButtons = true;
        if(m_messageTicker != null)
        {
            if(m_messageTicker.enabled)
            {
                if(!m_messageTicker.AllTextDisplayed())
                {
                    showButtons = false;
                }
            }
        }

        // The continue button's active state records whether the buttons are currently shown, so
        // they are switched only when that state changes.
        if(m_continueButton.active != showButtons)
        {
            m_continueButton.SetActiveRecursively(showButtons);
            m_gotoButton.SetActiveRecursively(showButtons && m_gotoCallback!=null);
        }

    }

    void OnFastForward()
    {
        // Without a ticker, fast-forward does nothing. With one, it closes the dialog only once
        // all the text is shown, and otherwise advances the ticker.
        if (m_messageTicker)
        {
            if(m_messageTicker.AllTextDisplayed())
            {
                OnContinueClicked();
            }
            else
            {
                m_messageTicker.FastForward(20);
            }
        }
    }
}
