/*
 * Yes/no dialog that shows a message and an optional infection level slider, then reports the
 * choice to a callback and hides itself.
 */
using UnityEngine;

class YesNoDialog : MonoBehaviour
{
	YesNoCallback	m_callback	= null;

	GameObject		m_infectionLevelGO	= null;
	UISlider		m_infectionLevelSlider = null;

	void Awake()
	{
		m_infectionLevelGO = GameObjectUtils.FindChildGameObject(transform, "InfectionLevel");
		m_infectionLevelSlider = m_infectionLevelGO.GetComponentInChildren<UISlider>();
	}

	public void Init(string message, string yesLabelString, string noLabelString, float infectionLevel, YesNoCallback callback)
	{
		m_callback = callback;

		// A negative level, e.g. -1, hides the slider object. Any other value is written to the
		// slider, and this method does not reactivate the slider object.
		if(infectionLevel < 0.0f)
		{
			m_infectionLevelGO.SetActiveRecursively(false);
		}
		else
		{
			m_infectionLevelSlider.sliderValue = infectionLevel;
		}

		UILabel messageLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "MessageLabel");
		messageLabel.text = message;
	}

	void OnYesClicked()
	{
		m_callback(true);
		gameObject.SetActiveRecursively(false);
	}

	void OnNoClicked()
	{
		m_callback(false);
		gameObject.SetActiveRecursively(false);
	}
}
