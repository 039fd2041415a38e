/*
 * Drives a day/night cycle from the local wall clock, mapping seconds since midnight to dawn, day,
 * dusk and night. Awake derives the four boundaries from sunrise, sunset and duskDawnDuration.
 * Start builds the lighting manager and puts the controller in Unentangled. Each Update calls
 * CheckPhase, which does nothing while Unentangled and otherwise compares the clock's phase with
 * the stored one. SetDayPhase is the one place a change is applied to music, weather and
 * analytics. Time cheats move the clock by a stored offset instead of replacing it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Keeps a time of day wrapped into one day, so setting 90000 stores 3600. C# float remainder keeps
/// the sign, so a negative value stays negative.
/// </summary>
public class DayCycleTime
{
    private float _cycleSeconds;

    public DayCycleTime()
    {
    }

    public float CycleTime
    {
        get
        {
            return _cycleSeconds;
        }
        set
        {
            _cycleSeconds = value;
            ClampCurrentCycleTime();
        }
    }

    private void ClampCurrentCycleTime()
    {
        _cycleSeconds %= DayNightController.SECONDS_IN_DAY;
    }
}

public class DayNightController : MonoBehaviour
{
    public enum DayPhase
    {
        Unentangled,
        Night,
        Dawn,
        Day,
        Dusk,
        INVALID
    }
    /// <summary>
    /// Its values equal the matching DayPhase members, so casting between the two enums keeps Night
    /// and Day.
    /// </summary>
    public enum MainPhase
    {
        Night = DayPhase.Night,
        Day = DayPhase.Day,
    }

    public const float SECONDS_IN_DAY = 86400f;
    public const float SECONDS_PER_HOUR = 3600f;

    /// <summary>
    /// The defaults put sunrise at 21600 s (06:00) and sunset at 73800 s (20:30), with a one-hour
    /// dawn and dusk.
    /// </summary>
    public float sunrise = (6 * 60 * 60);
    public float sunset = (20 * 60 * 60 + 30 * 60);
    public float duskDawnDuration = (60 * 60);

    private DayPhase _currentPhase = DayPhase.INVALID;

    private static DayNightController mInstance;

    public List<TimeOfDaySettings> timeOfDaySettings;

    public LightSettingsManager lightSettings;

    private float cheatAmount = 0.0f;

    public static DayNightController Instance()
    {
        // Finds the first controller in the scene and caches it; this returns null while none
        // exists.
        if (mInstance == null)
        {
            mInstance = FindObjectOfType<DayNightController>();
        }
        return mInstance;
    }

    public float currentCycleTime
    {
        get
        {
            // This is seconds since local midnight plus the cheat offset. It is not wrapped, so a
            // large offset can push it past SECONDS_IN_DAY.
            return (float)(DateTime.Now - DateTime.Today).TotalSeconds + cheatAmount;
        }
        set
        {
            Debug.Log("/currentCycleTime: " + currentCycleTime);
            // The setter shifts the offset so the getter returns value at this moment, and the
            // clock keeps running from there.
            cheatAmount += (value - currentCycleTime);
            Debug.LogWarning("cheating with time: +" + cheatAmount);
            Debug.Log("\\currentCycleTime: +" + currentCycleTime);
        }
    }

    public DayPhase currentPhase
    {
        get
        {
            return _currentPhase;
        }

        set
        {
            _currentPhase = value;
        }
    }

    [HideInInspector]
    public float dawnTime { get; private set; }

    [HideInInspector]
    public float dayTime { get; private set; }

    [HideInInspector]
    public float duskTime { get; private set; }

    [HideInInspector]
    public float nightTime { get; private set; }

    public DayPhase GetCurrentDayPhase()
    {
        return currentPhase;
    }

    /// <summary>
    /// Returns the seconds until the next start of Day or Night: dawn and pre-dawn count down to
    /// dayTime, while day and dusk count down to nightTime. With the defaults, 30000 gives 77400 -
    /// 30000 = 47400, and 80000 gives 86400 - 80000 + 25200 = 31600.
    /// </summary>
    public float TimeToNextDayNightPhaseChange()
    {
        float timeToNextPhase;

        if (currentCycleTime >= dawnTime && currentCycleTime < dayTime)
        {
            timeToNextPhase = dayTime - currentCycleTime;
        }
        else if (currentCycleTime >= dayTime && currentCycleTime < duskTime)
        {
            timeToNextPhase = nightTime - currentCycleTime;
        }
        else if (currentCycleTime >= duskTime && currentCycleTime < nightTime)
        {
            timeToNextPhase = nightTime - currentCycleTime;
        }
        else if (currentCycleTime >= nightTime)
        {
            timeToNextPhase = (SECONDS_IN_DAY - currentCycleTime) + dayTime;
        }
        else
        {
            timeToNextPhase = dayTime - currentCycleTime;
        }

        return timeToNextPhase;
    }

    public void AddSeconds(float seconds)
    {
        Debug.Log("/AddSeconds currentCycleTime: " + currentCycleTime);

        currentCycleTime += seconds;

        Debug.Log("\\AddSeconds currentCycleTime: " + currentCycleTime);
    }

    public void AddHours(float timeToAddInHours = 0.5f)
    {
        AddSeconds(SECONDS_PER_HOUR * timeToAddInHours);
    }

    /// <summary>
    /// Drops the date and any fraction of a second, leaving whole seconds since midnight.
    /// </summary>
    private static float ToCycleTime(System.DateTime systemTime)
    {
        int hour = systemTime.Hour;
        int minutes = systemTime.Minute;
        int seconds = systemTime.Second;

        TimeSpan timeToday = new System.TimeSpan(hour, minutes, seconds);

        return (float)timeToday.TotalSeconds;
    }

    public void Awake()
    {
        InitDayPhaseTimes();
    }

    public void InitDayPhaseTimes()
    {
        // With the defaults this gives dawn 21600, day 25200, dusk 73800 and night 77400.
        dawnTime = sunrise;
        dayTime = dawnTime + duskDawnDuration;
        duskTime = sunset;
        nightTime = sunset + duskDawnDuration;
    }

    public void SetTimeToDawn()
    {
        currentCycleTime = dawnTime;
        // Setting the phase directly makes it take effect at once, even while Unentangled makes
        // CheckPhase ignore the new time.
        SetDawn();
    }

    public void SetTimeToDay()
    {
        currentCycleTime = dayTime;
        SetDay();
    }

    public void SetTimeToDusk()
    {
        currentCycleTime = duskTime;
        SetDusk();
    }

    public void SetTimeToNight()
    {
        currentCycleTime = nightTime;
        SetNight();
    }

    public void Initialise()
    {
        // init subsystems
        lightSettings = new LightSettingsManager(timeOfDaySettings);

        RenderSettings.fog = true;

        // This leaves the controller in Unentangled, so CheckPhase changes nothing until one of
        // the Set methods moves it out.
        SetUnentangled();

        AudioManager.Instance().SetMusicMixFromDayPhase(currentPhase, false, false);
    }

    public void InvalidateDayPhase()
    {
        currentPhase = DayPhase.INVALID;
    }

    void Start()
    {
        Initialise();
    }

    void Update()
    {
        CheckPhase();

        lightSettings.Update();
    }

    /// <summary>
    /// Anything outside dawn, day or dusk is night, including times before dawnTime and cycle times
    /// past SECONDS_IN_DAY.
    /// </summary>
    public DayPhase ToDayPhase(float dayPhaseSeconds)
    {
        DayPhase dayPhase;

        if (dayPhaseSeconds >= dawnTime && dayPhaseSeconds < dayTime)
        {
            dayPhase = DayPhase.Dawn;
        }
        else if (dayPhaseSeconds >= dayTime && dayPhaseSeconds < duskTime)
        {
            dayPhase = DayPhase.Day;
        }
        else if (dayPhaseSeconds >= duskTime && dayPhaseSeconds < nightTime)
        {
            dayPhase = DayPhase.Dusk;
        }
        else
        {
            dayPhase = DayPhase.Night;
        }

        return dayPhase;
    }

    public bool IsDayTime()
    {
        float cycleTime = currentCycleTime;

        // Uses sunrise and sunset directly, so dawn counts as daytime but dusk, which starts at
        // sunset, does not.
        if (cycleTime >= sunrise && cycleTime < sunset)
        {
            return true;
        }

        return false;
    }

    public string GetNextDayPhase(out float timeToNextPhase)
    {
        string nextDayPhase;

        if (currentCycleTime >= dawnTime && currentCycleTime < dayTime)
        {
            timeToNextPhase = dayTime - currentCycleTime;
            nextDayPhase = "Day";
        }
        else if (currentCycleTime >= dayTime && currentCycleTime < duskTime)
        {
            timeToNextPhase = duskTime - currentCycleTime;
            nextDayPhase = "Dusk";
        }
        else if (currentCycleTime >= duskTime && currentCycleTime < nightTime)
        {
            timeToNextPhase = nightTime - currentCycleTime;
            nextDayPhase = "Night";
        }
        else if (currentCycleTime >= nightTime && currentCycleTime < SECONDS_IN_DAY)
        {
            // At 80000 with the defaults this gives 86400 - 80000 + 21600 = 28000 seconds until
            // dawn.
            timeToNextPhase = (SECONDS_IN_DAY - currentCycleTime) + dawnTime;
            nextDayPhase = "Dawn";
        }
        else // before dawn, or past the end of the day
        {
            // The time is wrapped into one day first: 10000 gives 21600 - 10000 = 11600, and 90000
            // becomes 3600, giving 18000.
            timeToNextPhase = dawnTime - currentCycleTime % SECONDS_IN_DAY;
            nextDayPhase = "Dawn";
        }
        return nextDayPhase;
    }

    // Returns true if the day phase has changed.
    public bool CheckPhase(bool forceChange = false, bool simmingTime = false)
    {
        // if we are unentangled, don't do anything
        if (currentPhase == DayPhase.Unentangled)
        {
            return false;
        }

        if (forceChange)
        {
            // ToDayPhase never returns INVALID, so this makes the phase below count as changed and
            // be applied again.
            currentPhase = DayPhase.INVALID;
        }

        DayPhase cPhase = ToDayPhase(currentCycleTime);

        bool changed = currentPhase != cPhase;

        if (changed)
        {
            // Setup the audio mixers to the new phase.
            AudioManager.Instance().SetMusicMixFromDayPhase(cPhase, false, simmingTime);

            // SetDayPhase sets the music mix again, with simmingTime false, and then updates
            // weather and analytics.
            SetDayPhase(cPhase);
        }

        return changed;
    }

    private void SetDayPhase(DayPhase dayPhase)
    {
        // Setting the phase it already has does no audio, weather or analytics work.
        if (currentPhase == dayPhase)
        {
            return;
        }

        currentPhase = dayPhase;
        AudioManager.Instance().SetMusicMixFromDayPhase(dayPhase, false, false);
        WeatherManager.Instance().BroadcastWeatherChangeNotification();
        WeatherManager.Instance().RequestWeather();

        // Records the new phase and the raw cycle time, and only when analytics is available.
        if (AnalyticsManager.IsAvailable())
        {
            DeltaDNA.GameEvent gameEvent = new DeltaDNA.GameEvent("dayPhase").AddParam("dayPhase", currentPhase).AddParam("currentCycleTime", currentCycleTime);

            AnalyticsManager.Instance().RecordEvent(gameEvent);
        }
    }

    public void SetDawn()
    {
        SetDayPhase(DayPhase.Dawn);
    }

    public void SetDay()
    {
        SetDayPhase(DayPhase.Day);
    }

    public void SetDusk()
    {
        SetDayPhase(DayPhase.Dusk);
    }

    public void SetNight()
    {
        SetDayPhase(DayPhase.Night);
    }

    public void SetUnentangled()
    {
        SetDayPhase(DayPhase.Unentangled);
    }

    void OnDrawGizmos()
    {
        // Draws a ten-unit timeline where x from 0 to 1 spans one day, with ticks at the phase
        // boundaries and a yellow tick for the current time.
        Gizmos.matrix = transform.localToWorldMatrix * Matrix4x4.Scale(new Vector3(10, 10, 10));

        Gizmos.color = Color.white;
        Gizmos.DrawLine(Vector3.zero, Vector3.right);

        DrawTick(0); // Midnight
        DrawTick(1); // Midnight

        // Sample values let the gizmo show something before Awake has set the boundaries.
        // Assigning currentCycleTime goes through its setter, so it changes the cheat offset.
        if (dawnTime == 0 && currentCycleTime == 0)
        {
            dawnTime = 20000;
            dayTime = 23000;
            duskTime = 70000;
            nightTime = 73000;
            currentCycleTime = 50000;
        }

        DrawTick((dawnTime) / SECONDS_IN_DAY);
        DrawTick((duskTime) / SECONDS_IN_DAY);
        DrawTick((dayTime) / SECONDS_IN_DAY);
        DrawTick((nightTime) / SECONDS_IN_DAY);

        Gizmos.color = Color.yellow;
        DrawTick(currentCycleTime / SECONDS_IN_DAY);
    }

    static void DrawTick(float t)
    {
        Gizmos.DrawLine(Vector3.up * -0.1f + Vector3.right * t, Vector3.up * 0.1f + Vector3.right * t);
    }

    /// <summary>
    /// Calls to this method are removed at compile time unless DEBUG is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    public void Log(string s)
    {
        Debug.Log("#day#" + s);
    }
}
