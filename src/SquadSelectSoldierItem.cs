using UnityEngine;

/// <summary>
/// A soldier's entry in the squad list; it is told its soldier with OnSetSoldier.
/// </summary>
public class SquadSelectSoldierItem : MonoBehaviour
{
	SoldierData	m_soldier;

	void OnSetSoldier(SoldierData soldier)
	{
		m_soldier = soldier;
	}

	public int GetOrderScore()
	{
		return SoldierListTools.ScoreSoldier(m_soldier);
	}
}
