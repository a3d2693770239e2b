/*
 * Load-scene controller that registers as an IxviRo ad listener and optionally applies a debug
 * time scale or wipes saved prefs. It then schedules a notification and, after a delay, signals
 * that loading is done. Moving on to the Menu scene happens only when the load ad is closed.
 */
using UnityEngine;
using System.Collections;

public class LoadScreen : MonoBehaviour, IBXListener
{
    [SerializeField]
    private bool clearPlayerPrefs;

    [SerializeField]
    private float timeScale;

    [SerializeField]
    private bool debugByTimeScale;

    private void Start()
    {
        // Registers with the IxviRo singleton so its ad callbacks reach this object; OnDestroy
        // removes it again.
        IxviRo.GetInstance().AddListener(this);

        if (debugByTimeScale)
        {
            Time.timeScale = timeScale;
        }
        if (clearPlayerPrefs)
        {
            PlayerPrefs.DeleteAll();
        }

        StartCoroutine(SetNotificationAndLoad());
    }

    IEnumerator SetNotificationAndLoad()
    {
        // Earlier notifications are cleared before the new one is set, so they do not pile up.
        IxviRo.GetInstance().ClearGameNotifications();
        IxviRo.GetInstance().SetGameNotificationActive(true);
        IxviRo.GetInstance().SetGameNotification(IxviRo.GetInstance().GetLanguageValue("dailyNotificationTitle"), IxviRo.GetInstance().GetLanguageValue("dailyNotificationMessage"), 259200, 1);
        // The coroutine belongs to this MonoBehaviour, so if the object is destroyed during this
        // wait, OnLoaded is never sent.
        yield return new WaitForSeconds(5.0f);
        IxviRo.GetInstance().OnLoaded();
        IxviRo.GetInstance().SetBannerPosition(0);
    }

    void OnDestroy()
    {
        IxviRo.GetInstance().RemoveListener(this);
    }

    /// <summary>
    /// This is the only callback that does anything here; the others are empty.
    /// </summary>
    public void onAdLoadClosed()
    {
        Application.LoadLevel("Menu");
    }

    public void onAdWinClosed()
    {
    }

    public void onAdLoseClosed()
    {
    }

    public void onAdExitClosed()
    {
    }

    public void onAdRewardedClosed()
    {
    }
}
