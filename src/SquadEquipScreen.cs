/*
 * Screen component whose back and confirm click handlers have empty bodies.
 */
using UnityEngine;

class SquadEquipScreen : MonoBehaviour
{
	
	void OnBackClicked()
	{
	}

	void OnConfirmClicked()
	{
	}
}
