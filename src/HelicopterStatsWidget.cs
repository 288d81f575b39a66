/*
 * Shows capacity, firepower and fuel for one helicopter, using labels and sliders found under its
 * own transform. OnSetHelicopter stores the helicopter and draws everything once. Update then
 * keeps only the fuel slider in step every frame.
 */
using UnityEngine;

class HelicopterStatsWidget : MonoBehaviour
{
    HelicopterData m_helicopter;
    UILabel     m_capacityLabel;
    UISlider    m_maxFirepower;
    UISlider    m_currentFirepower; 
    UISlider    m_fuelSlider;
    UISlider    m_maxFuelSlider;


    void Awake()
    {
        m_capacityLabel     = GameObjectUtils.GetChildComponent<UILabel>(transform, "CapacityLabel");
        m_maxFirepower       = GameObjectUtils.GetChildComponent<UISlider>(transform, "MaxFirepowerSlider");
        m_currentFirepower  = GameObjectUtils.GetChildComponent<UISlider>(transform, "CurrentFirepowerSlider");
        m_fuelSlider        = GameObjectUtils.GetChildComponent<UISlider>(transform, "FuelSlider");
        m_maxFuelSlider     = GameObjectUtils.GetChildComponent<UISlider>(transform, "MaxFuelSlider");
    }

    public void OnSetHelicopter(HelicopterData helicopter)
    {
        m_helicopter = helicopter;
        UpdateView();
    }

    void UpdateView()
    {
        // An ID of -1 is handled separately. The label shows bare capacity, the max firepower
        // slider is set to zero, and the current firepower slider takes the maximum firepower
        // instead of a live value.
        if ( m_helicopter.GetID() == -1 )
        {
            m_capacityLabel.text    = ""+m_helicopter.m_capacity;

            m_maxFirepower.sliderValue = 0.0f;

            m_currentFirepower.sliderValue  = m_helicopter.GetMaxFirepower();

        }
        else
        {
            // Shows the soldiers on board over the helicopter's max capacity
            int numSoldiers = SoldierRoster.Instance().GetNumSoldiersOnHelicopter(m_helicopter.GetID());
            // For example, 3 soldiers on a 6-seat helicopter reads 3/6.
            m_capacityLabel.text    = ""+numSoldiers+"/"+m_helicopter.m_capacity;   

            m_maxFirepower.sliderValue  = m_helicopter.GetMaxFirepower();
            m_currentFirepower.sliderValue  = m_helicopter.GetFirepower();
        }

        // The max fuel slider is always set. The fuel slider is optional and skipped when the
        // prefab has none.
        m_maxFuelSlider.sliderValue = m_helicopter.m_maxFuel;  // Needs to fill up to max no matter what
        if ( m_fuelSlider != null )
            m_fuelSlider.sliderValue = m_helicopter.GetFuel();


    }

    // Temporary quick and dirty way to update the fuel. 
    void Update()
    {
        // Does nothing until OnSetHelicopter has supplied a helicopter.
        if ( m_fuelSlider != null && m_helicopter != null )
        {
            m_fuelSlider.sliderValue = m_helicopter.GetFuel();
        }
    }

}
