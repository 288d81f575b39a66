using UnityEngine;
using System;

/// <summary>
/// A curve drawn on the normalised square 0..1 by 0..1, as evenly spaced points joined by straight
/// lines, with the real ranges beside it: Evaluate maps x from m_minX..m_maxX onto the curve and
/// the curve's value onto m_minY..m_maxY. Inputs outside the range take the end values.
/// </summary>
[Serializable]
public class NormalisedAnimationCurve
{
	public float	m_minX = 0.0f;
	public float	m_maxX = 1.0f;
	public float	m_minY = 0.0f;
	public float	m_maxY = 1.0f;
	public float[]	m_points = new float[] { 0.0f, 1.0f };

	public float Evaluate(float x)
	{
		float t = Mathf.Clamp01((x - m_minX) / (m_maxX - m_minX)) * (m_points.Length - 1);
		int i = Mathf.Min(Mathf.FloorToInt(t), m_points.Length - 2);
		return Mathf.Lerp(m_minY, m_maxY, Mathf.Lerp(m_points[i], m_points[i + 1], t - i));
	}

	public void SaveToProfile(string key, SaveProfileUtil profile)
	{
		profile.PushPath(key);
		profile.SerialiseValue("m_minX", ref m_minX);
		profile.SerialiseValue("m_maxX", ref m_maxX);
		profile.SerialiseValue("m_minY", ref m_minY);
		profile.SerialiseValue("m_maxY", ref m_maxY);
		profile.SerialiseValue("m_points", ref m_points);
		profile.PopPath();
	}

	public void LoadFromProfile(string key, LoadProfileUtil profile)
	{
		profile.PushPath(key);
		profile.SerialiseValue("m_minX", ref m_minX);
		profile.SerialiseValue("m_maxX", ref m_maxX);
		profile.SerialiseValue("m_minY", ref m_minY);
		profile.SerialiseValue("m_maxY", ref m_maxY);
		profile.SerialiseValue("m_points", ref m_points);
		profile.PopPath();
	}
}
