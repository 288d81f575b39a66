using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one equipment's research tree: its node widgets take the tree's researchables in order,
/// top down, and nodes left over are hidden.
/// </summary>
public class UpgradeTreeWidget : MonoBehaviour
{
	public void SetEquipment(Equipment equipment)
	{
		List<Researchable> researchables = new List<Researchable>();
		ResearchTree15 tree = equipment.GetComponentInChildren<ResearchTree15>();
		if (tree != null)
		{
			AddResearchables(tree.transform, researchables);
		}

		UpgradeTreeNodeWidget[] nodes = GetComponentsInChildren<UpgradeTreeNodeWidget>(true);
		for (int i = 0; i < nodes.Length; ++i)
		{
			nodes[i].gameObject.SetActiveRecursively(i < researchables.Count);
			if (i < researchables.Count)
			{
				nodes[i].Init(researchables[i]);
			}
		}
	}

	void AddResearchables(Transform parent, List<Researchable> researchables)
	{
		foreach (Transform child in parent)
		{
			Researchable researchable = child.GetComponent<Researchable>();
			if (researchable != null)
			{
				researchables.Add(researchable);
				AddResearchables(child, researchables);
			}
		}
	}
}
