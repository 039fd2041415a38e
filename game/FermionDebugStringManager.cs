/*
 * Places and fills per-fermion debug text. It computes a menu position clamped to screen bands and
 * builds a coloured status string with state, weather skills, selection and target markers. It
 * also maps weather conditions to characters. The first instance to run Awake becomes the
 * singleton. Instance returns it only while CoreController's fermionDebugTextVisible flag is on,
 * and null otherwise.
 */
using System;
using UnityEngine;

public class FermionDebugStringManager : MonoBehaviour
{
    /// <summary>
    /// These offsets and band limits are fractions of screen width or height.
    /// </summary>
    public float percentOfScreenFrmTappedObject_x = 0.1f;
    public float percentOfScreenFrmTappedObject_y = 0.05f;
    public float percentageOfScreenRightVertLine = 0.68f;
    public float percentageOfScreenUpperHorzLine = 0.7f;
    public float percentageOfScreenLowerHorzLine = 0.2f;

    static FermionDebugStringManager mInstance = null;

    public static FermionDebugStringManager Instance()
    {
        if (CoreController.Instance().fermionDebugTextVisible)
        {
            return mInstance;
        }
        return null;
    }

    void Awake()
    {
        // Later instances leave the field unchanged, so the first awakened one stays in use.
        if (mInstance == null)
        {
            mInstance = this;
        }
    }
    
    /// <summary>
    /// On a 1000x800 screen with the defaults, a fermion at (800, 600) is past the 680 line, so x
    /// becomes 800 - 100 = 700. Its y of 600 + 40 = 640 is clamped down to the upper band at 560.
    /// </summary>
    public Vector3 CalculateFermionMenuPos(Vector3 fermionScreenPos, float menuZPos)
    {
        float rightVertLine = Screen.width * percentageOfScreenRightVertLine;
        float upperHorzLine = Screen.height * percentageOfScreenUpperHorzLine;
        float lowerHorzLine = Screen.height * percentageOfScreenLowerHorzLine;

        float xSign = 1.0f;
        if (fermionScreenPos.x > rightVertLine)
        {
            xSign = -1.0f;
        }

        float y = fermionScreenPos.y + (Screen.height * percentOfScreenFrmTappedObject_y);
        if (y > upperHorzLine)
        {
            y = upperHorzLine;
        }
        else if (y < lowerHorzLine)
        {
            y = lowerHorzLine;
        }
        return new Vector3(fermionScreenPos.x + (Screen.width * percentOfScreenFrmTappedObject_x * xSign), 
                            y, 
                            menuZPos);
    }

    /// <summary>
    /// Maps each condition to a Unicode code point, with several conditions mapping to a space.
    /// Values outside the enum throw ArgumentOutOfRangeException.
    /// </summary>
    private static int DebugWeatherToUnicode(WeatherManager.Condition condition)
    {
        switch (condition)
        {
            case WeatherManager.Condition.UNKNOWN:
                return 0x20; // NOTE: This is space
            case WeatherManager.Condition.SUNNY:
                return 0x2600;
            case WeatherManager.Condition.MOONY:
                return 0x263D;
            case WeatherManager.Condition.CLOUDY:
                return 0x2601;
            case WeatherManager.Condition.FOG:
                return 0x20;
            case WeatherManager.Condition.RAIN:
                return 0x2602;
            case WeatherManager.Condition.SNOW:
                return 0x2603;
            case WeatherManager.Condition.WIND:
                return 0x20;
            case WeatherManager.Condition.TEMP_LOW:
                return 0x20;
            case WeatherManager.Condition.TEMP_HIGH:
                return 0x2668;
            case WeatherManager.Condition.THUNDERSTORM:
                return 0x26A1;
            case WeatherManager.Condition.ECLIPSE_SOLAR:
                return 0x20;
            case WeatherManager.Condition.ECLIPSE_LUNAR:
                return 0x20;
            case WeatherManager.Condition.NUM_CONDITIONS:
                return 0x20;
            default:
                throw new ArgumentOutOfRangeException("condition", condition, null);
        }
    }

    public static string DebugWeatherToChar(WeatherManager.Condition condition)
    {
        int unicode = DebugWeatherToUnicode(condition);
        // ConvertFromUtf32 turns the code point into a string; every value here fits in a single
        // char.
        return Char.ConvertFromUtf32(unicode);
    }

    public void UpdateStateIndicator(FermionBehaviour fermionBehaviour)
    {
        PocoFermion fermion = fermionBehaviour.PocoFermion;

        // We dont want to Append this information all the time!
        if (!CoreController.Instance().fermionDebugTextVisible)
        {
            return;
        }

        string str = "<color=white>" + fermion.FermionDef.type + "</color> : ";
        str += "CurrState:" + fermion.CurrentState.DebugString + "\n";

        string[] frmColours = new [] { "white", "cyan", "magenta"};
        // The targets line cycles through the three colours every half second. At Time.time 1.3,
        // (int)2.6 = 2 and 2 % 3 picks magenta.
        string tgtColour = frmColours[(int)(Time.time * 2) % frmColours.Length];

        str += "affinities:" + fermion.WeatherSkills + "\n";
        if (fermion.isSelected)
            str += "<color=white>***</color>\n";

        // targets
        string tgts = string.Empty;
        // Only the shrine target is reported, so the targets line appears only when one is set.
        if (fermion.ShrineTarget)
            tgts += "<st>";

        if (tgts != string.Empty)
        {
            str += string.Format("<color={0}>targets: {1}</color>\n", tgtColour, tgts);
        }

        // weather
        WeatherManager.Condition weather = WeatherManager.Instance().GetCurrentCondition();
        if(weather != WeatherManager.Instance().GetCurrentCondition())
            str+="weather: "+weather;

        // stack
        str += fermion.DebugStateStackString;

        // gui
        fermionBehaviour.debugText.SetText(str);
    }
}
