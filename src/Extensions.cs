using System;
using Newtonsoft.Json;
using UnityEngine;

public static class Extensions
{
    public static void TryInvoke(this Action action)
    {
        if (action != null)
        {
            action();
        }
    }

    public static void TryInvoke<T>(this Action<T> action, T value)
    {
        if (action != null)
        {
            action(value);
        }
    }

    public static void SetPlayerPrefsString(this MonoBehaviour behaviour, PlayerPrefKeys key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
    }

    public static Web_CommonResult GetCommonResultObject(this string json)
    {
        return JsonConvert.DeserializeObject<Web_CommonResult>(json);
    }
}
