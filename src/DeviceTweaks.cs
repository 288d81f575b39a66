using UnityEngine;

/// <summary>
/// Settings made for the phone the game runs on, such as the texture quality.
/// </summary>
public class DeviceTweaks : MonoBehaviour
{
	public enum eTextureQuality
	{
		HIGH,
		MEDIUM,
		LOW
	}

	static DeviceTweaks g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static DeviceTweaks Instance()
	{
		return g_instance;
	}

	/// <summary>
	/// Full, half or quarter size textures.
	/// </summary>
	public void SetTextureQuality(eTextureQuality quality)
	{
		Debug.Log("Texture quality: " + quality);
		QualitySettings.masterTextureLimit = (int)quality;
	}
}
