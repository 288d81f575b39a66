using UnityEngine;

/// <summary>
/// Look-ups and messages over a hierarchy. The child searches go depth first through every child,
/// active or not, below the given transform (not the transform itself).
/// </summary>
public class GameObjectUtils
{
	public static Transform FindChildTransform(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (child.name == name)
			{
				return child;
			}
			Transform found = FindChildTransform(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static GameObject FindChildGameObject(Transform parent, string name)
	{
		Transform child = FindChildTransform(parent, name);
		return child != null ? child.gameObject : null;
	}

	public static T GetChildComponent<T>(Transform parent, string name) where T : Component
	{
		Transform child = FindChildTransform(parent, name);
		return child != null ? child.GetComponent<T>() : null;
	}

	/// <summary>
	/// The first component of the type on the transform or one of its parents.
	/// </summary>
	public static Component FindComponentInParents(Transform transform, System.Type type)
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			Component component = t.GetComponent(type);
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}

	public static void SendMessageToChildren(Transform parent, string message, object value, bool recursive)
	{
		foreach (Transform child in parent)
		{
			child.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			if (recursive)
			{
				SendMessageToChildren(child, message, value, true);
			}
		}
	}

	/// <summary>
	/// Turns drawing on or off for the transform and everything below it; the objects keep running.
	/// </summary>
	public static void EnableRecursive(Transform transform, bool enable)
	{
		foreach (Renderer renderer in transform.GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = enable;
		}
	}
}
