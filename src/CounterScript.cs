/*
 * Stores the moment of first launch in PlayerPrefs once, then each frame subtracts it from the
 * current time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class CounterScript : MonoBehaviour
{
    public Text Timer;
    void Awake()
    {
        if (!PlayerPrefs.HasKey("sysTime"))
        {
            // ToBinary keeps the DateTime kind, so FromBinary restores the same value.
            PlayerPrefs.SetString("sysTime", System.DateTime.Now.ToBinary().ToString());
        }
    }
    void Update()
    {
        DateTime curTime = DateTime.Now;
        TimeSpan diff = curTime.Subtract(DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("sysTime"))));
    }
}
