/*
 * Keeps one spawned model per helicopter under this transform, following HelicopterDataController
 * through sigslot slots. A profile update destroys every model and rebuilds from the controller's
 * list, while create and remove signals add or drop single models matched by helicopter ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobeHelicopterRenderer : MonoBehaviour
{
    private static GlobeHelicopterRenderer g_instance = null;

    private List<HelicopterMapObject> m_helicopters = new List<HelicopterMapObject>(16);

    public static GlobeHelicopterRenderer Instance()
    {
        return g_instance;
    }

    private void Start()
    {
        // The static instance is only set in Start, so Instance() returns null before this runs.
        g_instance = this;
        SigslotController.RegisterSlot(this, "OnProfileUpdated");
        SigslotController.RegisterSlot(this, "OnHelicopterCreated");
        SigslotController.RegisterSlot(this, "OnHelicopterRemoved");
        // Called once directly so helicopters that already exist get models without waiting for a
        // signal.
        OnProfileUpdated();
    }

    private void OnDestroy()
    {
        SigslotController.UnRegisterSlot(this, "OnProfileUpdated");
        SigslotController.UnRegisterSlot(this, "OnHelicopterCreated");
        SigslotController.UnRegisterSlot(this, "OnHelicopterRemoved");
    }

    private void OnProfileUpdated()
    {
        for (int i = 0; i < m_helicopters.Count; i++)
        {
            // Unity defers the actual destruction, but the list is cleared right away so no stale
            // entry remains.
            Object.Destroy(m_helicopters[i].gameObject);
        }
        m_helicopters.Clear();
        HelicopterDataController helicopterDataController = HelicopterDataController.Instance();
        for (int j = 0; j < helicopterDataController.GetNumHelicopters(); j++)
        {
            CreateHelcopter(helicopterDataController.GetHelicopterByIndex(j));
        }
    }

    private void OnHelicopterCreated(HelicopterData helicopter)
    {
        CreateHelcopter(helicopter);
    }

    private void OnHelicopterRemoved(HelicopterData helicopter)
    {
        for (int i = 0; i < m_helicopters.Count; i++)
        {
            if (m_helicopters[i].GetHelicopterID() == helicopter.GetID())
            {
                Object.Destroy(m_helicopters[i].gameObject);
                m_helicopters.RemoveAt(i);
                // Only the first model with a matching ID is removed, and the break stops the loop
                // after RemoveAt has shifted the indices.
                break;
            }
        }
    }

    public void CreateHelcopter(HelicopterData helicopter)
    {
        // The prefab path is built from the helicopter's model name, and the prefab must carry a
        // HelicopterMapObject component for Init to run.
        GameObject prefab = Resources.Load("Frontend15/HelicopterModels/" + helicopter.m_modelName, typeof(GameObject)) as GameObject;
        GameObject model = Object.Instantiate(prefab) as GameObject;
        model.transform.parent = transform;
        model.transform.localScale = Vector3.one;
        HelicopterMapObject mapObject = model.GetComponent<HelicopterMapObject>();
        mapObject.Init(helicopter);
        m_helicopters.Add(mapObject);
    }
}
