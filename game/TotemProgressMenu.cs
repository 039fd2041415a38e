/*
 * Shows a popup for a data transmitter with a weather icon, a countdown and a progress fill. Init
 * stores the transmitter, places the menu near the transmitter's screen position, applies the
 * current display mode and summary text, then hands the object to SystemUIManager to show. From
 * then on, each frame, Update reads the transmitter's remaining and total time to drive both timer
 * labels and the fill. Init must run before the first Update, because the timer reads the
 * transmitter set there.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class TotemProgressMenu : MonoBehaviour
{
    public GameObject timeRemaining;
    public GameObject fullInfo;

    public GameObject icoSun;
    public GameObject icoClouds;
    public GameObject icoVariableClouds;
    public GameObject icoMoon;

    public Text timerText;
    public Text timerText2;
    public Text summaryText;
    public Image fillImage;

    public RectTransform bounds;

    /// <summary>
    /// Static, so a mode chosen with Flip carries over to every menu opened later; the starting
    /// Icon mode hides both the time panel and the full panel.
    /// </summary>
    private static Mode _mode = Mode.Icon;
    private PocoDataTransmitter dataTransmitter;
    public float xOffset = 0.1f;
    public float yOffset = -0.1f;
    public float screenMatSize = 0.05f;

    private enum Mode
    {
        Icon,
        IconAndTime,
        Full,
    }

    public void Init(PocoDataTransmitter dt)
    {
        dataTransmitter = dt;

        Camera cam = Camera.main;
        Vector3 spawnPos = cam.WorldToScreenPoint(dt.Position);

        Vector3 position = UIUtils.CalculateMenuPos(spawnPos, transform.position.z, screenMatSize, xOffset, yOffset, bounds, transform);
        transform.position = position;

        SetMode(_mode);

        summaryText.text = GetDemoTotemString();

        SystemUIManager.Instance.ShowMenu(gameObject);
    }

    private string GetDemoTotemString()
    {
        var totemCondition = GetTotemWeatherCondition();
        switch (totemCondition)
        {
            case WeatherManager.Condition.SUNNY:
                return "<b>Sun Totem</b>\n Collecting at 75% efficiency.";
            case WeatherManager.Condition.MOONY:
                return "<b>Moon Totem</b>\n Collecting at 75% efficiency.";
            case WeatherManager.Condition.RAIN:
                return "<b>Rain Totem</b>\n Collecting at 75% efficiency.";
            case WeatherManager.Condition.CLOUDY:
                return "<b>Cloud Totem</b>\n Collecting at 75% efficiency.";
            default:
                // Any condition not listed above falls through to the lunar text.
                return "<b>Lunar Totem</b>\n Collecting at 75% efficiency.";
        }
    }

    public void Update()
    {
        UpdateTimer();
    }

    private void UpdateTimer()
    {
        if (dataTransmitter.IsGainingDataPacket)
        {
            float totalRemaining = dataTransmitter.TimeRemaining();
            float totalTime = dataTransmitter.TimeTotal();

            SetTime(totalRemaining, totalTime);
        }
        else
        {
            // With no packet in progress, zero seconds of one shows a zero clock and a fill of 1 -
            // 0/1 = 1.
            SetTime(0f, 1f);
        }
    }

    private bool HasTimer(PocoDataTransmitter dt)
    {
        var dataFlow = GetDataFlow();

        // True only when the first flow from a PocoDataSource into this menu's transmitter also
        // ends at dt; with no such flow, GetDataFlow gives null and the result is false.
        if (dataFlow != null && dataFlow.destNode == dt )
        {
            return true;
        }

        return false;
    }

    private bool DataFlowIsSource(PocoDataPacketFlow df)
    {
        if (df.sourceNode is PocoDataSource && df.destNode == dataTransmitter)
        {
            return true;
        }

        return false;
    }

    private PocoDataPacketFlow GetDataFlow()
    {
        // FirstOrDefault returns null when no flow matches, so callers must check for null.
        return PocoDataFlowManager.Instance().dataFlows.Where(DataFlowIsSource).FirstOrDefault();
    }

    private void SetFill(float amount)
    {
        fillImage.fillAmount = amount;
    }

    private void SetMode(Mode mode)
    {
        _mode = mode;
        timeRemaining.SetActive(mode == Mode.IconAndTime);
        fullInfo.SetActive(mode == Mode.Full);
        SetIcon();
    }

    private void SetIcon()
    {
        var condition = GetTotemWeatherCondition();
        icoSun.SetActive(condition == WeatherManager.Condition.SUNNY);
        // Rain has no icon of its own and shares the cloud icon.
        icoClouds.SetActive(condition == WeatherManager.Condition.CLOUDY || condition == WeatherManager.Condition.RAIN);
        icoMoon.SetActive(condition == WeatherManager.Condition.MOONY);
        icoVariableClouds.SetActive(false);
    }

    private WeatherManager.Condition GetTotemWeatherCondition()
    {
        return dataTransmitter.data.condition;
    }

    private void SetTime(float secondsLeft, float totalTime)
    {
        string timeStr = TimeUtil.SecondsToNiceClockString(secondsLeft, true, false);
        timerText.text = timeStr;
        timerText2.text = timeStr;

        // The fill shows the elapsed fraction: 30 seconds left of 120 gives 1 - 0.25 = 0.75.
        SetFill(1 - secondsLeft / totalTime );
    }

    //Click to change icons.
    public void Flip()
    {
        int mode = (int)_mode;
        ++mode;

        // Steps Icon, IconAndTime, Full and back to Icon; 3 is the number of Mode values.
        if (mode >= 3) mode = 0;

        SetMode((Mode)mode);
    }
}
