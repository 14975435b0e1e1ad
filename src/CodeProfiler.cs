/*
 * Times a call, such as an ad request until its load callback: Start notes the time, Stop logs
 * how long it took. A Stop with no Start running logs nothing.
 */
using UnityEngine;

public class CodeProfiler
{
    private bool running;
    private float startTime;

    public void Start(string className, string methodName, string gameObject = "")
    {
        running = true;
        startTime = Time.unscaledTime;
    }

    public void Stop(string className, string methodName, string gameObject = "")
    {
        if (running)
        {
            running = false;
            CALogManager.Instance.Log(CALogManager.LogType.DEV, className, methodName, "took " + (Time.unscaledTime - startTime).ToString("0.00") + " s", gameObject);
        }
    }

    public bool IsRunning()
    {
        return running;
    }
}
