/*
 * Waits seven seconds after Start and, if currentMode is above 0, turns on the mode controls once.
 * Awake sets the cycle pref to 1.
 */
using UnityEngine;

public class ModeManager : MonoBehaviour
{
    public int mode;
    public GameObject mode_controls;
    private bool check;
    private void Awake()
    {
        PlayerPrefs.SetInt("cycle", 1);
    }
    void Start()
    {
        check = false;
        if(PlayerPrefs.GetInt("currentMode")>0)
        {
            Invoke("enableStick", 7f);
        }
    }
    void enableStick()
    {
        if (!check)
        {
            mode = PlayerPrefs.GetInt("currentMode");
            if (mode != 0)
            {
                mode_controls.SetActive(true);
            }
            else
            {
                gameObject.GetComponent<UIController>().activatingStick(0);
                mode_controls.SetActive(false);
            }
            check = true;
        }
    }
}
