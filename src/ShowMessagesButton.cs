/*
 * Keeps a button's count label and active state in step with the message store, and on click opens
 * a dialog for the most recently added message. The dialog's continue action opens the next
 * message while any remain.
 */
using UnityEngine;

internal class ShowMessagesButton : MonoBehaviour
{
	private UILabel m_label;

	void OnEnable()
	{
		m_label = gameObject.GetComponentInChildren<UILabel>();
	}

	private int m_numAddedMessages;
	/// <summary>
	/// Starting at -1 forces a refresh on the first frame unless the store already reports that id
	/// with no messages.
	/// </summary>
	private int m_lastMessagesID = -1;
	void Update()
	{
		MessageData messageData = MessageData.Instance();
		// The label and button are only updated when the last id or the count differs from the
		// cached pair.
		if(m_lastMessagesID != messageData.GetLastAddedMessageID()
		|| m_numAddedMessages != messageData.GetNumMessages())
		{
			m_numAddedMessages = messageData.GetNumMessages();
			m_lastMessagesID = messageData.GetLastAddedMessageID();

			NGUIUtils.ActivateButton(transform, (m_numAddedMessages > 0));
			m_label.text = "" + messageData.GetNumMessages();
		}
	}

	void OnClick()
	{
		ShowNextMessage();
	}

	void OnContinueClicked()
	{
		if(MessageData.Instance().GetNumMessages() > 0)
		{
			ShowNextMessage();
		}
	}

	void ShowNextMessage()
	{
		MessageData messageData = MessageData.Instance();
		MessageData.Message lastMessage = messageData.GetLastAddedMessage();
		
		// With more than one message waiting the dialog button reads Next, otherwise Continue;
		// both call OnContinueClicked, which stops once no messages are left.
		if(messageData.GetNumMessages() > 1)
		{
			if(BuildSettings.UseLocalisedStrings())
			{
				DialogManager.Instance().ShowContinue(lastMessage.m_message, Localization.instance.Get("TEXT_Action_Next"), OnContinueClicked);
			}
			else
			{
				DialogManager.Instance().ShowContinue(lastMessage.m_message, "Next", OnContinueClicked);
			}
		}
		else
		{
			if(BuildSettings.UseLocalisedStrings())
			{
				DialogManager.Instance().ShowContinue(lastMessage.m_message, Localization.instance.Get("TEXT_Action_Continue"), OnContinueClicked);
			}
			else
			{
				DialogManager.Instance().ShowContinue(lastMessage.m_message, "Continue", OnContinueClicked);
			}
		}

		messageData.SetLastMessageRead();
	}
}
