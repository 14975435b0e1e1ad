/*
 * Clears every saved PlayerPrefs key once, when its object starts.
 */
using UnityEngine;

public class PlayerPrefDelete : MonoBehaviour
{
    void Start()
    {
        PlayerPrefs.DeleteAll();
    }
}
