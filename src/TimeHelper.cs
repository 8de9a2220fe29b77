/*
 * Formats a count of seconds as minutes-and-seconds text. Each method strips whole minutes by
 * subtracting 60 repeatedly and pads single digits through GetZeroValue.
 */
using UnityEngine;

public class TimeHelper
{
    public const int SecondsForAMinute = 60;

    /// <summary>
    /// Both parts are padded, so 125 gives "02 : 05"; minutes above 99 simply print more digits.
    /// </summary>
    public static string GetTimeStyle(int value)
    {
        int minutes = 0;
        for (; value >= SecondsForAMinute; value -= SecondsForAMinute)
            minutes++;

        string mins = GetZeroValue(minutes);
        string secs = GetZeroValue(value);

        return mins + " : " + secs;
    }

    /// <summary>
    /// The fraction after the whole seconds is truncated to hundredths and minutes are not padded,
    /// so 75.25 gives "1 : 15 : 25".
    /// </summary>
    public static string GetTimeStyleWithoutZeroMinutesF(float value, bool nospaceBetweenNumber = false)
    {
        int minutes = 0;
        while (value >= SecondsForAMinute)
        {
            value -= SecondsForAMinute;
            minutes++;
        }

        if (nospaceBetweenNumber)
        {
            return minutes + ":" + GetZeroValue((int)value) + ":" + GetZeroValue((int)((value - (int)value) * 100));
        }
        else
        {
            return minutes + " : " + GetZeroValue((int)value) + " : " + GetZeroValue((int)((value - (int)value) * 100));
        }
    }

    public static string GetTimeStyleWithoutZeroMinutes(int value, bool nospaceBetweenNumber = false)
    {
        int minutes = 0;
        for (; value >= SecondsForAMinute; value -= SecondsForAMinute)
            minutes++;
        if(nospaceBetweenNumber)
        {
            return minutes + ":" + GetZeroValue(value);
        }
        else
        {
            return minutes + " : " + GetZeroValue(value);
        }
    }

    /// <summary>
    /// Adds one leading zero only below 10, so 7 gives "07" while 12 stays "12".
    /// </summary>
    public static string GetZeroValue(int value)
    {
        if (value > 9)
            return value.ToString();

        return "0" + value;
    }
}
