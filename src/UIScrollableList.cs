using UnityEngine;

/// <summary>
/// A column of buttons that a drag scrolls up and down; the buttons hand it their drags.
/// </summary>
public class UIScrollableList : MonoBehaviour
{
	public void OnDrag(Vector2 delta)
	{
		transform.localPosition += new Vector3(0.0f, delta.y, 0.0f);
	}
}
