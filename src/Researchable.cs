using UnityEngine;

/// <summary>
/// One step of a research tree: unlocks its item (an Equipment) or upgrades a stat of the tree's
/// equipment, for research points and time. It can be researched once the step above it (its
/// parent Researchable, or at the top of a tree the tree's equipment) is unlocked. Its state and
/// remaining time are saved with the profile under its path in the scene.
/// </summary>
public class Researchable : MonoBehaviour
{
	public enum eState
	{
		LOCKED,
		RESEARCHABLE,
		RESEARCHING,
		UNLOCKED,
		MAX,
	}

	public GameObject	m_itemToResearch;
	public int			m_researchPoints;

	eState		m_state = eState.LOCKED;
	int			m_researchableNumber;
	float		m_researchSeconds;
	float		m_timeRemaining;
	int			m_goldCost;

	void Start()
	{
		if (m_itemToResearch != null)
		{
			m_itemToResearch.SendMessage("OnRegisterResearchable", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Init(int researchableNumber, int researchPoints, int researchMinutes, int goldCost)
	{
		m_researchableNumber = researchableNumber;
		m_researchPoints = researchPoints;
		m_researchSeconds = MathUtils.MinutesToSeconds(researchMinutes);
		m_goldCost = goldCost;
	}

	public eState GetState()
	{
		if (m_state == eState.LOCKED)
		{
			Researchable previous = transform.parent.GetComponent<Researchable>();
			bool open = previous != null ? previous.GetState() == eState.UNLOCKED : GetEquipment().IsUnlocked();
			return open ? eState.RESEARCHABLE : eState.LOCKED;
		}
		return m_state;
	}

	/// <summary>
	/// The equipment whose tree this is in.
	/// </summary>
	Equipment GetEquipment()
	{
		return GameObjectUtils.FindComponentInParents(transform, typeof(Equipment)) as Equipment;
	}

	public string GetItemName()
	{
		return m_itemToResearch.name;
	}

	public int GetResearchableNumber()
	{
		return m_researchableNumber;
	}

	public void StartResearch()
	{
		m_state = eState.RESEARCHING;
		m_timeRemaining = m_researchSeconds;
		EquipmentDatabase.Instance().AddActiveResearch(this);
	}

	public void UpdateReseaching(float dt)
	{
		m_timeRemaining -= dt;
		if (m_timeRemaining <= 0.0f)
		{
			Finish();
		}
	}

	public void InstantFinish()
	{
		Finish();
	}

	/// <summary>
	/// An Equipment item (or one that shares its research) is told OnResearchFinished; anything
	/// else is a stat upgrade of the tree's equipment.
	/// </summary>
	void Finish()
	{
		m_state = eState.UNLOCKED;
		m_timeRemaining = 0.0f;
		if (m_itemToResearch.GetComponent<Equipment>() != null || m_itemToResearch.GetComponent<ShareResearch>() != null)
		{
			m_itemToResearch.SendMessage("OnResearchFinished");
		}
		else
		{
			Equipment equipment = GetEquipment();
			equipment.OnStatUpgraded();
			EquipmentDatabase.Instance().UpgradeFinished(equipment);
		}
	}

	/// <summary>
	/// Seconds of research left.
	/// </summary>
	public float GetRemainingTime()
	{
		return m_timeRemaining;
	}

	/// <summary>
	/// How far the research has got, from 0 to 1.
	/// </summary>
	public float GetUpgradeTimePercentage()
	{
		return m_researchSeconds > 0.0f ? 1.0f - m_timeRemaining / m_researchSeconds : 1.0f;
	}

	/// <summary>
	/// The zomberry price falls with the time left.
	/// </summary>
	public int GetNumZomberriesToFinish()
	{
		return Mathf.CeilToInt(m_goldCost * (1.0f - GetUpgradeTimePercentage()));
	}

	string GetPath()
	{
		string path = name;
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			path = t.name + "/" + path;
		}
		return path;
	}

	void OnResetProfile()
	{
		m_state = eState.LOCKED;
		m_timeRemaining = 0.0f;
	}

	void OnSaveProfile(SaveProfileUtil profile)
	{
		profile.PushPath(GetPath());
		profile.SerialiseValue("m_state", ref m_state);
		profile.SerialiseValue("m_timeRemaining", ref m_timeRemaining);
		profile.PopPath();
	}

	void OnLoadProfile(LoadProfileUtil profile)
	{
		profile.PushPath(GetPath());
		profile.SerialiseValue("m_state", ref m_state);
		profile.SerialiseValue("m_timeRemaining", ref m_timeRemaining);
		profile.PopPath();
		if (m_state == eState.RESEARCHING)
		{
			EquipmentDatabase.Instance().AddActiveResearch(this);
		}
	}
}
