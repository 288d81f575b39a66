/*
 * A component holding one Inspector-assigned prefab reference and no behaviour.
 */
using UnityEngine;

public class HelicopterEquipment : MonoBehaviour
{
    public GameObject m_helicopterDataPrefab; 
}
