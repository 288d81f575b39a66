/*
 * Drives one row of the helicopter shop. SetHelicopter stores the helicopter data and its
 * equipment record, passes them to child widgets and draws the name, price and buy button. Update
 * redraws whenever ownership in the equipment database no longer matches the stored purchasable
 * flag. A buy click spends credits straight away when the selected outpost tower has no
 * helicopter. When the tower already has one, it checks that credits plus the current helicopter's
 * selling price cover the cost, then asks for confirmation through a yes/no dialog whose callback
 * spends the difference. Both paths end in CreateHelicopter, which builds the helicopter on the
 * tower and moves to the next screen.
 */
using UnityEngine;

// An entry in the list of the helicopters you can purchase / equip 
class HelicopterSelectListItem : MonoBehaviour
{
    HelicopterData m_helicopter;
    Equipment      m_equipment;
    UILabel        m_nameLabel;
    UILabel        m_cost;
    HelicopterStatsWidget m_statsWidget;
    GameObject     m_buyButton;
    bool           m_isPurchasable;

    void Awake()
    {
        // These lookups depend on the prefab's child objects being named NameLabel, BuyButton and
        // CostLabel.
        m_nameLabel     = GameObjectUtils.GetChildComponent<UILabel>(transform, "NameLabel");
        m_statsWidget   = gameObject.GetComponentInChildren<HelicopterStatsWidget>();
        m_buyButton     = GameObjectUtils.FindChildTransform( transform, "BuyButton").gameObject;
        m_cost          = GameObjectUtils.GetChildComponent<UILabel>(transform, "CostLabel");
    }

    /// <summary>
    /// Must run after Awake, because it uses the stats widget and labels found there. Passing
    /// currentlyInstalled as true marks the row as already fitted, so the buy button is hidden.
    /// </summary>
    public void SetHelicopter(HelicopterData helicopter, Equipment equipment, bool currentlyInstalled )
    {
        m_helicopter = helicopter;
        m_equipment  = equipment;
        // Children that handle OnSetEquipment receive the equipment before the stats widget and
        // labels are refreshed.
        GameObjectUtils.SendMessageToChildren( transform, "OnSetEquipment", m_equipment, true );
        m_statsWidget.OnSetHelicopter(m_helicopter);


        m_isPurchasable = !currentlyInstalled;
        UpdateView();
    }

    void Update()
    {
        // Compares the stored flag with the database's ownership answer every frame and redraws on
        // any mismatch. UpdateView does not change the flag, so only SetHelicopter or the database
        // can change the result of this comparison.
        if( m_isPurchasable != EquipmentDatabase.Instance().IsOwned( m_equipment ) )
            UpdateView();
    }

    void UpdateView()
    {
        m_nameLabel.text             = m_helicopter.m_niceName;


        if ( m_isPurchasable )
        {
            m_buyButton.SetActiveRecursively(true);

            // A zero or negative cost shows an assign caption instead of a price. When the row is
            // not purchasable, the cost label keeps its previous text.
            if (m_equipment.m_cost > 0)
            {
                m_cost.text = NGUIUtils.GetNiceCredits(m_equipment.m_cost);
            }
            else
            {
                if (BuildSettings.UseLocalisedStrings())
                {
                    m_cost.text = Localization.instance.Get("TEXT_Assign_Soldier");
                }
                else
                {
                    m_cost.text = "ASSIGN";
                }
            }
        }
        else
            m_buyButton.SetActiveRecursively(false);


    }

    void OnBuyClicked()
    {
        // The target outpost is whichever tower the front-end controller has selected, not
        // something stored on this row.
        GlobeOutPostTowerData outpost =  FrontEndStateController.Instance().GetSelectedTower().GetComponent<GlobeOutPostTowerData>();

        if ( outpost.GetHelicopter() != null )
        {
            // I have to show a dialog saying "to swap your helicopter costs xxx"
            Equipment currentTowerHeli = EquipmentDatabase.Instance().FindEquipment( outpost.GetHelicopter().GetEquipmentID() );
            // The existing helicopter's selling price counts toward the purchase. With 300
            // credits, a selling price of 200 and a cost of 600, the total of 500 is short of 600,
            // so the credit purchase prompt is shown and nothing else changes.
            int sellValueOfCurrentHeli = currentTowerHeli.GetSellingPrice();

            // Do they have enough credits to carry out the operation ?
            if( PlayerData15.Instance().GetNumCredits() + sellValueOfCurrentHeli < m_equipment.m_cost )
            {
                // Need to spend xxx to buy xxx
                GameCurrencyController.Instance().ShowConfirmCreditsPurchase();
                // Returning here leaves the tower untouched and opens no confirmation dialog.
                return;
            }
            else
            {
                // Show a dialog asking them if they want to switch and what the cost is
                if (BuildSettings.UseLocalisedStrings())
                {
                    // The dialog text shows the current helicopter's selling price. The actual
                    // charge is worked out again in OnConfirmDestroyHelicopter when the player
                    // answers.
                    DialogManager.Instance().ShowYesNo(string.Format(Localization.instance.Get("TEXT_Replace_Heli"), NGUIUtils.GetNiceCredits(sellValueOfCurrentHeli)), Localization.instance.Get("TEXT_Confirm_Yes"), Localization.instance.Get("TEXT_Confirm_No"), new YesNoCallback(this.OnConfirmDestroyHelicopter) );
                }
                else
                {
                    DialogManager.Instance().ShowYesNo("Are you sure you want to replace the current helicopter for $" + NGUIUtils.GetNiceCredits(sellValueOfCurrentHeli) + "?", "Yes", "No", new YesNoCallback(this.OnConfirmDestroyHelicopter));
                }
            }
        }
        else if (GameCurrencyController.Instance().SpendCredits(m_equipment.m_cost, m_equipment.m_niceName))
        {
            // Only reached when SpendCredits reports success, so the helicopter is built after
            // payment and the analytics event below is logged only for completed purchases.
            CreateHelicopter(outpost);

            {
                // The HelicopterBought event carries the stage index, minutes played, outpost
                // location, equipment name and cost.
                var paramMap = AnalyticsTracker.Instance().GetParamsDictionary();
                paramMap.Add("CurrentStage", GameStateDataController.Instance().GetCurrentStageIndex().ToString());
                paramMap.Add("TimeInMinutes", TimeData.Instance().GetTotalMinutesPlayed().ToString());
                paramMap.Add("Location", outpost.GetLocationID().ToString());
                paramMap.Add("Item", m_equipment.name);
                paramMap.Add("CostInCredits", m_equipment.m_cost.ToString());
                AnalyticsTracker.Instance().LogEvent("HelicopterBought", paramMap);
            }
        }

    }

    // Delegate fired by Yes / No Dialog 
    void OnConfirmDestroyHelicopter( bool yes )
    {
        GlobeOutPostTowerData outpost =  FrontEndStateController.Instance().GetSelectedTower().GetComponent<GlobeOutPostTowerData>();
        // The tower and selling price are read again at answer time rather than carried over from
        // OnBuyClicked.
        int sellValueOfCurrentHeli = EquipmentDatabase.Instance().FindEquipment( outpost.GetHelicopter().GetEquipmentID() ).GetSellingPrice();
        // The charge is the cost minus the selling price, for example 600 - 200 = 400 credits. A
        // No answer and a failed payment both take the else branch, which pops the screen without
        // building anything.
        if ( yes && GameCurrencyController.Instance().SpendCredits(m_equipment.m_cost - sellValueOfCurrentHeli,"Replaced helicopter") )
        {
            // Actually purchase the helicopter 
            CreateHelicopter(outpost);
        }
        else
        {
            // Pop back a screen so we dont remain on the head screen           
            FrontEndStateController.Instance().PopScreen();
        }
    }

    void CreateHelicopter(GlobeOutPostTowerData outpost)
    {
        // The tower's CreateHelicopter returns the new helicopter, which becomes the selected one
        // for the next screen.
        HelicopterData helicopter = outpost.CreateHelicopter(m_equipment);
        FrontEndStateController.Instance().SetSelectedHelicopter(helicopter);

        // A helicopter with seats goes to squad selection. One with zero capacity goes straight to
        // the outpost control screen.
        if (helicopter.m_capacity > 0)
        {
            FrontEndStateController.Instance().TransitionToNewScreen("SquadSelectScreen");
        }
        else
        {
            FrontEndStateController.Instance().TransitionToNewScreen("OutPostControlScreen");
        }
    }

}
