/*
 * Static helpers for range mapping, animator parameter lookup, a connectivity probe, timed
 * movement and time formatting. The two IEnumerator methods are coroutines and only advance when
 * Unity runs them, one step per frame or per finished request.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Networking;
using System.Collections.Generic;

public static class Utils
{
    public static float MapInterval(float val, float srcMin, float srcMax, float dstMin, float dstMax)
    {
        if (val >= srcMax) return dstMax;
        if (val <= srcMin) return dstMin;
        return dstMin + (val - srcMin) / (srcMax - srcMin) * (dstMax - dstMin);
    }

    /// <summary>
    /// Multiplies before dividing so that integer division truncates only once: 3 in 0..4 mapped to
    /// 0..10 gives 30 / 4 = 7. Both map methods clamp to the destination ends outside the source
    /// range.
    /// </summary>
    public static int MapIntInterval(int val, int srcMin, int srcMax, int dstMin, int dstMax)
    {
        if (val >= srcMax) return dstMax;
        if (val <= srcMin) return dstMin;
        return dstMin + (val - srcMin) * (dstMax - dstMin) / (srcMax - srcMin);
    }

    public static bool ContainsParam(this Animator _Anim, string _ParamName)
    {
        foreach (AnimatorControllerParameter param in _Anim.parameters)
        {
            if (param.name == _ParamName) return true;
        }
        return false;
    }

    public static IEnumerator CheckInternetConnection(Action onConnection, Action onDisconnection)
    {
        WWW www = new WWW("https://www.google.com/");

        yield return www;

        if (www.error != null)
        {
            onDisconnection();
        }
        else
        {
            onConnection();
        }
        www.Dispose();
    }

    /// <summary>
    /// Advances by scaled frame time, so the move lasts about movementDuration seconds and stalls
    /// while Time.timeScale is zero.
    /// </summary>
    public static IEnumerator MoveObjectTo(Transform t, Vector3 destiny, float movementDuration)
    {
        float lerp = 0.0f;
        Vector3 originalPos = t.position;

        do
        {
            lerp += Time.deltaTime / movementDuration;
            t.position = Vector3.Lerp(originalPos, destiny, lerp);

            yield return null;
        } while (lerp < 1.0f);

        //Just to stick exactly to the destination point
        t.position = destiny;
    }

    /// <summary>
    /// Drops the fractional part and does not wrap hours: 3725.9 gives 01:02:05, and 90000 gives
    /// 25:00:00.
    /// </summary>
    public static void SecondsToHHMMSS(double seconds, out string timeString)
    {
        timeString = string.Empty;
        int minutes = (((int)seconds) / 60);
        int hours = minutes / 60;
        minutes -= hours * 60;

        int finalSeconds = (int)seconds - (hours * 60 * 60) - (minutes * 60);
        timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, finalSeconds);
        return;
    }
}
