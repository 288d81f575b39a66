// Stand-in for NGUI's UIButtonMessage: when the button is clicked it sends functionName to target
// (its own GameObject when target is unset), with the button's GameObject as the argument.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
