/*
 * Moves its object to height zero in Awake, orders markers by descending m_sortScore, and draws a
 * sphere gizmo scaled by the object's world scale.
 */
using UnityEngine;


public class ZomPodMarker : MonoBehaviour
{
	public float m_sortScore = 0f;
	
	void Awake()
	{
		Vector3 pos = this.transform.position;
		pos.y = 0f;
		this.transform.position = pos;
	}
	
	/// <summary>
	/// Higher scores come first: scores 5 and 2 return -1, so List.Sort places the marker scoring 5
	/// ahead, and equal scores return 0.
	/// </summary>
	public static int Sort(ZomPodMarker a, ZomPodMarker b)
	{
		if (a.m_sortScore > b.m_sortScore)
		{
			return -1;	
		}
		else
		if (a.m_sortScore < b.m_sortScore)
		{
			return 1;	
		}
		return 0;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawSphere(this.transform.position, this.transform.lossyScale.magnitude * 2.79f);
	}

}
