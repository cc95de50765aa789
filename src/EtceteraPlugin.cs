/*
 * Schedules Android local notifications from the R_Push and R_Time tables and cancels them again
 * on a later run. When the app is paused, PushNotification first cancels everything listed in the
 * PUSH_NOTIFICATION record and clears it. It then works out each push's next firing times with
 * CalcTime (weekday) and CalcDate (day, month, year and end limits), and schedules the ones still
 * in the future. Finally it rewrites the record so the next pause can cancel them. RequestCode
 * ties the two halves together: the same push ID and time always give the same Android request
 * code.
 */
using Prime31;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Android local notification scheduling. Push IDs and target ticks are kept in PlayerPrefs
/// under PUSH_NOTIFICATION as "id:ticks" lines joined by '\n', so they can be cancelled on a later
/// run.
/// </summary>
public class EtceteraPlugin : MonoBehaviour
{
    public static EtceteraPlugin Instance;

    /// <summary>
    /// Maps a push ID to the target ticks already known for it; PushNotification clears it before
    /// each pass and reads it to skip ticks it already holds.
    /// </summary>
    private Dictionary<int, List<long>> initRecords = new Dictionary<int, List<long>>();
    /// <summary>
    /// Records built during one PushNotification pass, serialized into PlayerPrefs at the end of
    /// the pass.
    /// </summary>
    private List<PushRecord> newRecords = new List<PushRecord>();

    void Awake()
    {
        // Sets the static singleton and attaches the Android event listener as soon as the
        // component wakes.
        Instance = this;
        gameObject.AddComponent<EtceteraAndroidEventListener>();
    }

    void Start()
    {
        EtceteraAndroid.initTTS();
    }

    public int ScheduleLocalNotification(int secondsFromNow, string title, string message, int requestCode)
    {
        return EtceteraAndroid.scheduleNotification(secondsFromNow, title, message, string.Empty, string.Empty, requestCode);
    }

    // Cancels all recorded local notifications and clears the record
    public void CancelAllLocalNotifications()
    {
        DeleteAllLocalNotifications();
        // Clearing the stored list after cancelling keeps a later call from cancelling the same
        // request codes again.
        PlayerPrefs.SetString("PUSH_NOTIFICATION", string.Empty);
    }

    public class PushRecord
    {
        public int PushID;
        public long Tick;
    }

    void DeleteAllLocalNotifications()
    {
        string temp = PlayerPrefs.GetString("PUSH_NOTIFICATION", string.Empty);
        // An empty stored string splits into one empty entry, which the empty check below skips,
        // so nothing is cancelled.
        string[] tRecords = temp.Split(new char[] { '\n' });
        List<PushRecord> oldItems = new List<PushRecord>();
        // A malformed entry (non-numeric text, or no ':' so item[1] is out of range) throws and
        // stops parsing; entries parsed before it are still cancelled below.
        try
        {
            foreach (string record in tRecords)
            {
                if (string.IsNullOrEmpty(record)) continue;
                string[] item = record.Split(new char[] { ':' });
                PushRecord tRecord = new PushRecord();
                tRecord.PushID = Convert.ToInt32(item[0]);
                tRecord.Tick = Convert.ToInt64(item[1]);
                oldItems.Add(tRecord);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("讀取推播紀錄發生錯誤：" + ex.Message);
        }

        foreach (PushRecord tRecord in oldItems)
        {
            // Rebuilding a DateTime from the stored ticks recovers its weekday, which gives the
            // same request code used when scheduling.
            EtceteraAndroid.cancelNotification(RequestCode(tRecord.PushID, new DateTime(tRecord.Tick)));
        }
    }

    /// <summary>
    /// Combines the push ID with the weekday, so each Mon/Wed/Fri time gets its own ID; the record
    /// keeps the push ID and time, from which DeleteAllLocalNotifications works it out again.
    /// </summary>
    static int RequestCode(int pushID, DateTime time)
    {
        // DayOfWeek runs 0 to 6, so with non-negative IDs each (pushID, weekday) pair gets its own
        // code. Example: push 5 on a Wednesday (3) gives 5*7+3 = 38.
        return pushID * 7 + (int)time.DayOfWeek;
    }

    // Schedules all the local push notifications
    void PushNotification()
    {
        // Cancelling first means every pass starts from a clean slate, and PlayerPrefs stays empty
        // if nothing ends up being scheduled.
        CancelAllLocalNotifications();

        List<R_Push> tPushList = TableData.GetList<R_Push>();
        if (tPushList == null || tPushList.Count <= 0) return;

        string temp = PlayerPrefs.GetString("PUSH_NOTIFICATION", string.Empty);
        initRecords.Clear();
        newRecords.Clear();
        int id;
        List<DateTime> times = new List<DateTime>();
        DateTime now = DateTime.Now;
        bool addRecord = false;
        for (int i = 0; i < tPushList.Count; i++)
        {
            R_Push tPush = tPushList[i];
            R_Time tTime;
            if (!TableData.GetData<R_Time>(tPush.TimeID, out tTime)) continue;

            id = tPush.ID;
            times.Clear();
            // The base candidate is today at the table's hour and minute; CalcTime then moves it
            // to the right weekday.
            DateTime date = new DateTime(now.Year, now.Month, now.Day, tTime.sHour, tTime.sMinute, 0);
            // Week 8 expands into three candidates: Monday, Wednesday and Friday, in CalcTime's 1
            // = Monday numbering.
            if (tTime.Week == 8)//週一、週三、週五
            {
                times.Add(CalcTime(now, date, 1));
                times.Add(CalcTime(now, date, 3));
                times.Add(CalcTime(now, date, 5));
            }
            else
            {
                times.Add(CalcTime(now, date, tTime.Week));
            }

            for (int j = 0; j < times.Count; j++)
            {
                // CalcDate returns DateTime.MinValue for excluded dates, which always fails the
                // future test and is dropped. Decrementing j after RemoveAt keeps the next item
                // from being skipped.
                date = CalcDate(times[j], tTime);
                if (date <= now)
                {
                    times.RemoveAt(j);
                    j--;
                }
                else
                {
                    times[j] = date;
                }
            }

            List<long> pushTicks;
            if (!initRecords.TryGetValue(id, out pushTicks))
            {
                pushTicks = new List<long>();
            }

            int aheadSec = tPush.aheadMinute * 60;
            for (int j = 0; j < times.Count; j++)
            {
                date = times[j];
                long newTick = date.Ticks;
                // Ticks are 100-nanosecond units, so dividing by 10,000,000 gives seconds.
                // Example: a target two hours away with aheadMinute 10 gives 7200 - 600 = 6600
                // seconds.
                long seconds = (newTick - now.Ticks) / 10000000;
                seconds -= aheadSec;

                if (seconds <= 0) continue;

                // The delay is cast to int below, so values that do not fit are logged and
                // skipped.
                if (seconds >= int.MaxValue)
                {
                    Debug.LogError(string.Format("推送秒數超過範圍　推播編號={0}", id));
                    continue;
                }

                // A tick already in pushTicks is recorded but not scheduled again; only a new
                // schedule sets addRecord.
                if (!pushTicks.Contains(newTick))
                {
                    addRecord = true;
                    ScheduleLocalNotification((int)seconds, "希望之星", tPush.Message, RequestCode(id, date));
                }

                PushRecord temp2 = new PushRecord();
                temp2.PushID = id;
                temp2.Tick = newTick;
                newRecords.Add(temp2);
            }
        }

        // The record is written only when at least one notification was scheduled in this pass.
        if (addRecord)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (newRecords.Count > 0)
            {
                // The first entry has no prefix and the rest are prefixed with '\n', giving the
                // "id:ticks" lines that DeleteAllLocalNotifications splits.
                sb.Append(string.Format("{0}:{1}", newRecords[0].PushID, newRecords[0].Tick));
            }
            for (int i = 1; i < newRecords.Count; i++)
            {
                sb.Append(string.Format("\n{0}:{1}", newRecords[i].PushID, newRecords[i].Tick));
            }
            PlayerPrefs.SetString("PUSH_NOTIFICATION", sb.ToString());
        }

    }

    /// <summary>
    /// Moves scheduleTime forward to the next matching weekday, using 1 = Monday to 7 = Sunday,
    /// with 99 meaning every day. Example: on a Thursday (4), a Monday target (1) moves 7+1-4 = 4
    /// days ahead. On the target weekday itself, it moves a full week only if the time has already
    /// passed. The weekday is read from scheduleTime, which the caller builds on today's date.
    /// </summary>
    DateTime CalcTime(DateTime currentTime, DateTime scheduleTime, int scheduleWeek)
    {
        int currentWeek = (int)scheduleTime.DayOfWeek;
        if (currentWeek == 0)
        {
            currentWeek = 7;
        }

        if (scheduleWeek == 99)
        {
            if (currentTime >= scheduleTime)
                scheduleTime = scheduleTime.AddDays(1);
        }
        else if (currentWeek < scheduleWeek)
        {
            scheduleTime = scheduleTime.AddDays(scheduleWeek - currentWeek);
        }
        else if (currentWeek > scheduleWeek)
        {
            scheduleTime = scheduleTime.AddDays(7 + scheduleWeek - currentWeek);
        }
        else if (scheduleTime <= currentTime)
        {
            scheduleTime = scheduleTime.AddDays(7);
        }

        return scheduleTime;
    }

    /// <summary>
    /// Applies the table's optional day, month and year, where 0 means any. A day already past
    /// moves back to that day and then on to the next month. Example: on the 20th with sDay 5, it
    /// goes back 15 days to the 5th, then ahead one month. A year already past, a time at or after
    /// the end time, or end fields that do not make a valid date all give DateTime.MinValue.
    /// </summary>
    DateTime CalcDate(DateTime scheduleTime, R_Time timeData)
    {
        if (timeData.sDay != 0)
        {
            if (scheduleTime.Day < timeData.sDay)
            {
                scheduleTime = scheduleTime.AddDays(timeData.sDay - scheduleTime.Day);
            }
            else if (scheduleTime.Day > timeData.sDay)
            {
                scheduleTime = scheduleTime.AddDays(timeData.sDay - scheduleTime.Day);
                scheduleTime = scheduleTime.AddMonths(1);
            }
        }
        if (timeData.sMonth != 0)
        {
            if (scheduleTime.Month < timeData.sMonth)
            {
                scheduleTime = scheduleTime.AddMonths(timeData.sMonth - scheduleTime.Month);
            }
            else if (scheduleTime.Month > timeData.sMonth)
            {
                scheduleTime = scheduleTime.AddMonths(timeData.sMonth - scheduleTime.Month);
                scheduleTime = scheduleTime.AddYears(1);
            }
        }
        if (timeData.sYear != 0)
        {
            if (scheduleTime.Year < timeData.sYear)
            {
                scheduleTime = scheduleTime.AddYears(timeData.sYear - scheduleTime.Year);
            }
            else if (scheduleTime.Year > timeData.sYear)
            {
                scheduleTime = DateTime.MinValue;
            }
        }
        if (timeData.eYear != 0)
        {
            try
            {
                DateTime endtime = new DateTime(timeData.eYear, timeData.eMonth, timeData.eDay, timeData.eHour, timeData.eMinute, 0);
                if (scheduleTime >= endtime)
                {
                    scheduleTime = DateTime.MinValue;
                }
            }
            catch
            {
                scheduleTime = DateTime.MinValue;
            }
        }

        return scheduleTime;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Going to the background is the point where the whole schedule is rebuilt.
            PushNotification();
        }
    }
}
