/*
 * Switches the front end between screens that are its own child GameObjects, looked up by name,
 * with one active at a time. ChangeScreen broadcasts the two away messages to the old screen and
 * deactivates it recursively, then activates the new one; TransitionToNewScreen then broadcasts
 * the two arrival messages. PushScreen records the current screen's name before switching, and
 * PopScreen switches back to the popped name and adds OnScreenResumed. The controller also holds
 * the location, equipment, soldier, tower and helicopter the player has selected, for other
 * screens to read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The front end's screens are its children, GameObjects named after them; one is active at a time,
/// and PushScreen keeps the one it leaves on a stack for PopScreen to go back to.
/// </summary>
public class FrontEndStateController : MonoBehaviour
{
	GameObject m_currentScreen;
	Stack<string> m_screenStack = new Stack<string>();
	int m_selectedLocation = -1;
	Equipment m_selectedEquipment;
	SoldierData m_selectedSoldier;
	GlobeTowerData m_selectedTower;
	HelicopterData m_selectedHelicopter;

	static FrontEndStateController g_instance = null;

	void Awake()
	{
		g_instance = this;
		// If several children are active, the last one becomes current; if none is, the current
		// screen stays null until the first transition.
		foreach (Transform screen in transform)
		{
			if (screen.gameObject.active)
			{
				m_currentScreen = screen.gameObject;
			}
		}
	}

	public static FrontEndStateController Instance()
	{
		return g_instance;
	}

	public bool IsAtScreen(string screenName)
	{
		return m_currentScreen != null && m_currentScreen.name == screenName;
	}

	public int GetStackSize()
	{
		return m_screenStack.Count;
	}

	public void ClearScreenStack()
	{
		m_screenStack.Clear();
	}

	public void PushScreen(string screenName)
	{
		// Requires a current screen, since its name is what gets pushed.
		m_screenStack.Push(m_currentScreen.name);
		TransitionToNewScreen(screenName);
	}

	/// <summary>
	/// The screen gone back to is told the transition messages, then OnScreenResumed.
	/// </summary>
	public void PopScreen()
	{
		// Pop on an empty stack throws InvalidOperationException, so each PopScreen needs an
		// earlier PushScreen.
		TransitionToNewScreen(m_screenStack.Pop());
		m_currentScreen.BroadcastMessage("OnScreenResumed", SendMessageOptions.DontRequireReceiver);
	}

	public void TransitionToNewScreen(string screenName)
	{
		ChangeScreen(screenName);
		m_currentScreen.BroadcastMessage("OnTransitionToScreenStarted", SendMessageOptions.DontRequireReceiver);
		m_currentScreen.BroadcastMessage("OnTransitionToScreenFinished", SendMessageOptions.DontRequireReceiver);
	}

	void ChangeScreen(string screenName)
	{
		if (m_currentScreen != null)
		{
			m_currentScreen.BroadcastMessage("OnTransitionAwayFromScreenStarted", SendMessageOptions.DontRequireReceiver);
			m_currentScreen.BroadcastMessage("OnTransitionAwayFromScreenFinished", SendMessageOptions.DontRequireReceiver);
			m_currentScreen.SetActiveRecursively(false);
		}
		// screenName must match a child's name exactly; the new screen is activated with all its
		// children.
		m_currentScreen = transform.FindChild(screenName).gameObject;
		m_currentScreen.SetActiveRecursively(true);
	}

	public int GetSelectedLocation()
	{
		return m_selectedLocation;
	}

	public void SetSelectedLocation(int locationID)
	{
		m_selectedLocation = locationID;
	}

	public Equipment GetSelectedEquipment()
	{
		return m_selectedEquipment;
	}

	public void SetSelectedEquipment(Equipment equipment)
	{
		m_selectedEquipment = equipment;
	}

	public SoldierData GetSelectedSoldier()
	{
		return m_selectedSoldier;
	}

	public void SetSelectedSoldier(SoldierData soldier)
	{
		m_selectedSoldier = soldier;
	}

	public GlobeTowerData GetSelectedTower()
	{
		return m_selectedTower;
	}

	public void SetSelectedTower(GlobeTowerData tower)
	{
		m_selectedTower = tower;
	}

	public void SetSelectedHelicopter(HelicopterData helicopter)
	{
		m_selectedHelicopter = helicopter;
	}
}
