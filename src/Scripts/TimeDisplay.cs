/*
 * Keeps a persistent life-refill timer and a once-a-day reward check. Start loads the refill
 * interval and life cap from ConstVariables and seeds the saved keys. Each frame, Update converts
 * elapsed time since lostLifeTimeStamp into whole lives and formats the countdown into the static
 * NewLifeTime string. When the app pauses, the timestamp is saved as "DateOfExit" and an Android
 * notification is scheduled for when lives are full; resuming cancels it. CheckForWheel shows the
 * daily reward once per calendar day.
 */
using System;
using BE;
using UnityEngine;

public class TimeDisplay : MonoBehaviour
{

    /// <summary>
    /// Static default of 2 minutes; Start replaces it with the configured hours, minutes and
    /// seconds.
    /// </summary>
    private static TimeSpan newLifeInterval = new TimeSpan(0, 2, 0);
    public static string NewLifeTime = string.Empty;

    int MAX_LIVES = 3;
    public UISGDailyReward DailyReward;
    public DateTime lostLifeTimeStamp;
    private int amountOfIntervalsPassed;

    private static bool created = false;

    void Awake()
    {
        if (!created)
        {
            // this is the first instance - make it persist
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            // this must be a duplicate from a scene reload - DESTROY!
            Destroy(this.gameObject);
        }
        CancelNotifications();

        StartCoroutine(CheckForWheel());
    }

    void Start()
    {
        MAX_LIVES = ConstVariables.CapOfLife;
        newLifeInterval = new TimeSpan((int)ConstVariables.TotalTimeForRestLifeHours,
            (int)ConstVariables.TotalTimeForRestLifeMin,
            (int)ConstVariables.TotalTimeForRestLifeSec);

        if (!PlayerPrefs.HasKey("GlobleLifes"))
        {
            PlayerPrefs.SetInt("GlobleLifes", ConstVariables.CapOfLife);
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("WheelDate"))
        {
            // Seeds the date 1 day plus 56 hours (80 hours) before today, so IsToday is false on
            // first launch and the reward is offered.
            PlayerPrefs.SetString("WheelDate", DateTime.Today.Subtract(new TimeSpan(1, 56, 0,0)).ToString());
            PlayerPrefs.Save();
        }


        ConstVariables.Lifes = PlayerPrefs.GetInt("GlobleLifes");
        if (ConstVariables.Lifes < MAX_LIVES)
        {
            // Restores the refill clock saved by CreateNotification, so time spent away still
            // counts toward new lives.
            lostLifeTimeStamp = DateTime.Parse(PlayerPrefs.GetString("DateOfExit"));
        }


    }

    private void OnHideUnity(bool isGameShown)
    {
        print(isGameShown);
    }

    System.Collections.IEnumerator CheckForWheel()
    {
        // Waits one second before looking up the HomeScreenController.
        yield return new WaitForSeconds(1f);

        if (!IsToday())
        {
            FindObjectOfType<HomeScreenController>().ShowDailyReward();
            // Storing today's date makes IsToday true for the rest of the day, so the reward
            // appears at most once per calendar day.
            PlayerPrefs.SetString("WheelDate", DateTime.Today.ToString());
        }
    }

    bool IsToday()
    {
        DateTime dt1 = DateTime.Parse(PlayerPrefs.GetString("WheelDate"));
        DateTime dt2 = DateTime.Today;
        if(dt1.Year == dt2.Year && dt1.Month == dt2.Month && dt1.Day == dt2.Day)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        if (ConstVariables.Lifes < MAX_LIVES)
        {
            TimeSpan ts = DateTime.Now - lostLifeTimeStamp;
            try
            {
                // Whole intervals elapsed: with a 2-minute interval and 5 minutes passed, this is
                // 2. Two lives are added and the stamp moves forward 4 minutes, leaving 1 minute
                // counted toward the next life.
                double intervalsPassed = Math.Floor(ts.TotalSeconds / newLifeInterval.TotalSeconds);
                if (intervalsPassed > 0)
                {
                    int lifesToAdd = (int)intervalsPassed;
                    ConstVariables.AddLife(lifesToAdd);

                    for (int i = 0; i < lifesToAdd; i++)
                        lostLifeTimeStamp = lostLifeTimeStamp.Subtract(-newLifeInterval);

                    ts = DateTime.Now - lostLifeTimeStamp;
                }
            }
            catch (OverflowException)
            {
                // If the interval arithmetic overflows, lives are simply set to full.
                ConstVariables.Lifes = MAX_LIVES;
            }
            // Time until the next life: with 1 minute elapsed of a 2-minute interval, this is
            // 1:00, shown as "01 : 00".
            TimeSpan leftTime = newLifeInterval - ts;
            if (ConstVariables.TotalTimeForRestLifeHours > 0)
            {
                NewLifeTime = string.Empty + string.Format("{0:00} : {1:00} : {2:00}",
                   leftTime.Hours, leftTime.Minutes, leftTime.Seconds);
            }
            else
            {
                NewLifeTime = string.Empty + string.Format("{0:00} : {1:00}",
                   leftTime.Minutes, leftTime.Seconds);
            }
        }
        else
        {
            NewLifeTime = "FULL";
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            CreateNotification();
        else
            CancelNotifications();
    }

    void CancelNotifications()
    {
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
    }

    void CreateNotification()
    {
        if (ConstVariables.Lifes < MAX_LIVES)
        {
            // Saved so Start can resume the countdown on the next launch.
            PlayerPrefs.SetString("DateOfExit", lostLifeTimeStamp.ToString());
            PlayerPrefs.Save();
            TimeSpan ts = DateTime.Now - lostLifeTimeStamp;
            TimeSpan leftTime = newLifeInterval - ts;
            // Starts with the time until the next life, then adds one full interval per further
            // missing life. With a cap of 3 and 1 life left, the loop adds one interval, since
            // only 2 refills are needed.
            double secondsFromNowTillAllLives = leftTime.TotalSeconds;
            int index = 1;
            while (ConstVariables.Lifes + index < MAX_LIVES)
            {
                index++;
                secondsFromNowTillAllLives += newLifeInterval.TotalSeconds;
            }


            var notificationParams = new Assets.SimpleAndroidNotifications.NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = System.TimeSpan.FromSeconds(secondsFromNowTillAllLives),
                Title = "Pic Fall",
                Message = "Your lives are refilled. Play Now!",
                Ticker = "Pic Fall",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = Assets.SimpleAndroidNotifications.NotificationIcon.Message,
                SmallIconColor = new Color(1, 1, 1),
                LargeIcon = "app_icon"
            };

            Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(notificationParams);
        }
    }
}
