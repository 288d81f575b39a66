using UnityEngine;

/// <summary>
/// Singleton set in Awake; the icon starts hidden and HelpManager shows it while any popup group is
/// registered.
/// </summary>
public class HelpButton : MonoBehaviour
{
    static HelpButton g_instance = null;

    void Awake()
    {
        g_instance = this;
        SetIconEnabled( false );   // Temporary while we can function without needing the info. 
    }

    public static HelpButton Instance()
    {
        return g_instance;
    }

    public void SetIconEnabled( bool state )
    {
        gameObject.SetActiveRecursively(state);
    }

}
