using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's unread messages. The newest is read first; each message added gets the next ID,
/// counting from 1.
/// </summary>
public class MessageData : MonoBehaviour
{
	public class Message
	{
		public string	m_message;
	}

	List<Message>	m_messages = new List<Message>();
	int				m_lastAddedMessageID = 0;

	static MessageData	g_instance = null;
	public static MessageData Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public void AddMessage(string message)
	{
		Message added = new Message();
		added.m_message = message;
		m_messages.Add(added);
		m_lastAddedMessageID++;
	}

	public int GetNumMessages()
	{
		return m_messages.Count;
	}

	public int GetLastAddedMessageID()
	{
		return m_lastAddedMessageID;
	}

	public Message GetLastAddedMessage()
	{
		return m_messages[m_messages.Count - 1];
	}

	public void SetLastMessageRead()
	{
		m_messages.RemoveAt(m_messages.Count - 1);
	}
}
