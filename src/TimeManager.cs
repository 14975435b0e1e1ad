/*
 * Once RaceManager sets start_timer, adds frame time each frame and shows the elapsed time as
 * mm:ss in UIManager's time text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour
{
    private float game_timer;

    public float minutes;
    public float seconds;

    // Update is called once per frame
    void Update()
    {
        if (gameObject.GetComponent<RaceManager>().start_timer == true)
        {
            // Whole seconds are shown before this frame's time is added, e.g. 125.7 seconds
            // displays 02:05.
            minutes = Mathf.Floor(((int)game_timer) / 60);
            seconds = ((int)game_timer) % 60;
            game_timer += Time.deltaTime;

            gameObject.GetComponent<UIManager>().time_text.text = minutes.ToString("00") + ":" + seconds.ToString("00");
        }
    }
}
