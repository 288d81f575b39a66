/*
 * Starts the tutorial mission when the story finishes or is skipped: it builds two level-40
 * soldiers with fixed weapon loadouts, sets up a night city tutorial mission and loads it.
 */
using UnityEngine;

public class PreMissionStoryScreen : MonoBehaviour
{
	/// <summary>
	/// Stops a second start while one is in progress; it is cleared only when LoadMission fails, so
	/// a later click can retry.
	/// </summary>
	private bool m_starting;

	public void Finished()
	{
		StartMission();
	}

	private void OnSkipClicked()
	{
		StartMission();
	}

	private void StartMission()
	{
		if (!m_starting)
		{
			m_starting = true;
			SoldierData firstSoldier = CreateSoldier(40, "M60", "SPAS12");
			SoldierData secondSoldier = CreateSoldier(40, "M4A1", "MiniUzi");
			Debug.Log(firstSoldier.name + " " + firstSoldier.GetLevel());
			Debug.Log(secondSoldier.name + " " + secondSoldier.GetLevel());
			CurrentMissionSetup.Instance().AddSoldier(firstSoldier);
			CurrentMissionSetup.Instance().AddSoldier(secondSoldier);
			// The mode is TUTORIAL, but the level spec comes from the EXTERMINATE mode.
			CurrentMissionSetup.Instance().Init(0, 0, eLocale.CITY, eMode.TUTORIAL, eTimeOfDay.NIGHT, MissionSpecController.Instance().GetSpecForMode(eMode.EXTERMINATE), 1f, null, null);
			// Clears the pickup list of the spec that Init just set up, so it must come after
			// Init.
			CurrentMissionSetup.Instance().GetLevelSpec().m_pickups.Clear();
			if (!FlowController.Instance().LoadMission())
			{
				m_starting = false;
			}
		}
	}

	private SoldierData CreateSoldier(int level, string primary, string secondary)
	{
		SoldierData soldierData = SoldierRoster.Instance().CreateNewSoldier(level, -1);
		soldierData.BuyWeapon(primary);
		soldierData.BuyWeapon(secondary);
		// Each weapon is bought before it is equipped in its slot.
		soldierData.SetWeapon(primary, primary: true);
		soldierData.SetWeapon(secondary, primary: false);
		return soldierData;
	}
}
