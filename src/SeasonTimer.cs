/*
 * Runs a countdown toward regaining one season heart, with the next-heart time and heart counts
 * kept in SaveLoadManager. startCountDown first sets the buttons and countdown background from the
 * stored heart count, then stops if hearts are at or above the default. Otherwise, if the stored
 * time parses, it schedules UpdateTimer to run every second. UpdateTimer shows the remaining time
 * and, once it runs out, cancels the repeat and adds one heart.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonTimer : MonoBehaviour
{
    public Text txt_countDown, hearCount;
    public Image img_countDonwBG;
    public Button btn_Play, btn_WatchRewarded;
    /// <summary>
    /// Set by the first component whose Awake runs; later instances leave it unchanged.
    /// </summary>
    public static SeasonTimer instance;
    public Sprite full_heart, empty_heart;

    System.DateTime finished;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {
        checkTimer();
    }

    public void checkTimer()
    {
    }

    void UpdateTimer()
    {
        System.DateTime now = System.DateTime.Now;
        System.DateTime finished = now;

        if (System.DateTime.TryParse(SaveLoadManager.getNextSeasonTime(), out finished))
        {
            System.TimeSpan remainingTime = finished - now;
            Debug.Log("UPDATE : " + finished.ToString());
            // A past time, such as 5 seconds ago, gives components of -0:00:05, so the branch ends
            // the countdown.
            if (remainingTime.Hours <= 0 && remainingTime.Minutes <= 0 && remainingTime.Seconds <= 0)
            {
                CancelInvoke("UpdateTimer");
                increaseHeart();
            }
            else
            {
                txt_countDown.text = remainingTime.Hours.ToString("00") + ":" + remainingTime.Minutes.ToString("00") + ":" +
                remainingTime.Seconds.ToString("00");
            }
        }
    }

    public void startCountDown()
    {
        System.DateTime now = System.DateTime.Now;

        setAllFull(false);
        Debug.Log(SaveLoadManager.getSeasonHeart() + " - " + SaveLoadManager.getSeasonDefaultHeart());
        if (SaveLoadManager.getSeasonHeart() >= SaveLoadManager.getSeasonDefaultHeart())
        {
            setAllFull(true);
            return;
        }

        // The parse only gates the schedule; the parsed value is not used further here.
        if (System.DateTime.TryParse(SaveLoadManager.getNextSeasonTime(), out now))
        {
            InvokeRepeating("UpdateTimer", .1f, 1f);
        }
    }

    void increaseHeart()
    {
        SaveLoadManager.addSeasonHeart(1);
    }

    void setAllFull(bool isReady)
    {
        Debug.Log(SaveLoadManager.getSeasonHeart() > 0 ? "SIFIRDAN BÜYÜK " : "SIFIR");
        // With 0 hearts and a default of 5, Play is hidden, the rewarded button is shown and the
        // countdown background is shown.
        btn_Play.gameObject.SetActive(SaveLoadManager.getSeasonHeart() > 0);
        btn_WatchRewarded.gameObject.SetActive(SaveLoadManager.getSeasonHeart() <= 0);
        img_countDonwBG.gameObject.SetActive(SaveLoadManager.getSeasonHeart() < SaveLoadManager.getSeasonDefaultHeart());

        Debug.Log(SaveLoadManager.getSeasonHeart() < SaveLoadManager.getSeasonDefaultHeart() ? SaveLoadManager.getSeasonDefaultHeart() + "dan KÜÇÜK " : "TAM " + SaveLoadManager.getSeasonDefaultHeart());
        // UpdateTimer overwrites this on its next tick.
        txt_countDown.text = "00:00:00";
    }
}
