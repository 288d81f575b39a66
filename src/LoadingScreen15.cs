/*
 * Shows a loading overlay by instantiating a widget prefab under this object, picking a random tip
 * and playing fade animations. Tips come from a pool without repeats: it is filled from localised
 * text IDs when those are available, otherwise from m_tips, and refilled only once empty. Show can
 * run a callback after the fade-in; Hide saves the profile, fades out, then destroys the widget
 * and clears its references.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class LoadingScreen15 : MonoBehaviour
{
    public delegate void FinishedFadeInCallback();

    private static LoadingScreen15 g_instance = null;

    public GameObject m_widgetPrefab;

    public string[] m_tips = new string[] { "Keep moving", "Do better" };

    public string[] m_tipLocalizedTextIDs;

    private GameObject m_widgetGO;

    private List<string> m_tipsToShow;

    private Animation m_animation;

    private UILabelTicker[] m_tickers;

    private UILabelTicker m_tipsTicker;

    public static LoadingScreen15 Instance()
    {
        return g_instance;
    }

    private void Awake()
    {
        g_instance = this;
        // The pool starts empty and is filled on the first Show.
        m_tipsToShow = new List<string>(m_tips.Length);
    }

    public void Show(FinishedFadeInCallback callback)
    {
        m_widgetGO = Instantiate(m_widgetPrefab) as GameObject;
        m_widgetGO.name = m_widgetPrefab.name;
        m_widgetGO.transform.parent = transform;
        m_widgetGO.transform.localPosition = Vector3.zero;
        m_widgetGO.transform.localScale = Vector3.one;
        m_widgetGO.transform.localRotation = Quaternion.identity;
        // Animation and tickers are looked up after the widget is parented, so the new widget's
        // components are found.
        m_animation = gameObject.GetComponentInChildren<Animation>();
        m_tickers = gameObject.GetComponentsInChildren<UILabelTicker>();
        m_tipsTicker = GameObjectUtils.GetChildComponent<UILabelTicker>(transform, "MainTipText");
        if (m_tipsToShow.Count == 0)
        {
            if (BuildSettings.UseLocalisedStrings() && m_tipLocalizedTextIDs != null && m_tipLocalizedTextIDs.Length > 0 && Localization.instance != null)
            {
                foreach (string textID in m_tipLocalizedTextIDs)
                {
                    if (!string.IsNullOrEmpty(textID))
                    {
                        m_tipsToShow.Add(Localization.instance.Get(textID));
                    }
                }
            }
            // If localisation is off or gives no entries, the fixed tips are used instead.
            if (m_tipsToShow.Count == 0)
            {
                m_tipsToShow.AddRange(m_tips);
            }
        }
        // The chosen tip is removed, so with two tips each is shown once before the pool is
        // refilled.
        int index = Random.Range(0, m_tipsToShow.Count);
        m_tipsTicker.SetText(m_tipsToShow[index]);
        m_tipsToShow.RemoveAt(index);
        m_animation.Rewind("MasterFadeIn");
        m_animation.Play("MasterFadeIn");
        if (callback != null)
        {
            StartCoroutine(CallbackWhenFinished(callback));
        }
    }

    public bool IsFinishedFading()
    {
        // With no widget, fading counts as finished; otherwise the animation must have stopped and
        // every ticker must show all its text.
        return m_widgetGO == null || (!m_animation.isPlaying && AreTickersFinished());
    }

    private IEnumerator CallbackWhenFinished(FinishedFadeInCallback callback)
    {
        while (m_animation.isPlaying)
        {
            // Time scale is held at 1 on each frame of the fade, since the legacy animation
            // advances with scaled time.
            Time.timeScale = 1f;
            yield return 0;
        }
        callback();
    }

    public void Hide()
    {
        // Leaderboard data is initialised with the profile's player name only when there is no
        // player token yet.
        if (R2Settings.PlayerToken() == string.Empty)
        {
            LeaderboardData.Instance().Initialise(ProfileManager.Instance().GetPlayerName());
        }
        ProfileManager.Instance().Save();
        m_animation.Rewind("MasterFadeOut");
        m_animation.Play("MasterFadeOut");
        StartCoroutine(DisableWhenFinished());
    }

    private IEnumerator DisableWhenFinished()
    {
        while (m_animation.isPlaying)
        {
            Time.timeScale = 1f;
            yield return 0;
        }
        Object.Destroy(m_widgetGO);
        // Clearing these references makes IsFinishedFading report true and AreTickersFinished skip
        // the ticker check until the next Show.
        m_widgetGO = null;
        m_animation = null;
        m_tickers = null;
        m_tipsTicker = null;
    }

    private bool AreTickersFinished()
    {
        if (m_tickers == null)
        {
            return true;
        }
        foreach (UILabelTicker ticker in m_tickers)
        {
            if (!ticker.AllTextDisplayed())
            {
                return false;
            }
        }
        return true;
    }
}
