using UnityEngine;

/// <summary>
/// Something to say whether buying worked or not.
/// </summary>
class ConfirmIAPDialog : MonoBehaviour
{
	/// <summary>
	/// Pushes the dialog 150 units back along Z each time it is enabled, so it lands at that fixed
	/// depth.
	/// </summary>
	void OnEnable ()
	{
		// Move it away
		transform.localPosition = Vector3.back * 150f;
	}

	/// <summary>
	/// Initialise with a message (ie "Content unlocked" or "An error occurred")
	/// </summary>
	public void Init (string message)
	{
		// Expects a child called "MessageLabel".
		UILabel messageLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "MessageLabel");
		messageLabel.text = message;
	}
}
