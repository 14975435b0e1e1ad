/*
 * Runs the race start countdown. Start takes the spawned opponents and player from
 * PlayersSpawnManager on the same object and disables control on every bike, so this component
 * must start only after spawning. The startingRace coroutine shows one ready_start child per
 * second, re-enables all bikes after the fourth step, sets start_timer, which TimeManager watches
 * before counting, and shows the fifth child half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaceManager : MonoBehaviour
{
    public bool raceStart;
    public int timer;
    public bool start_timer;

    public GameObject opponents;
    public GameObject player;
    public GameObject ready_start;

    // Start is called before the first frame update
    void Start()
    {
        start_timer = false;
        opponents = gameObject.GetComponent<PlayersSpawnManager>().opponents;
        player = gameObject.GetComponent<PlayersSpawnManager>().player;

        for (int i = 0; i < opponents.transform.childCount; i++)
        {
            opponents.transform.GetChild(i).gameObject.GetComponent<BikeControl>().activeControl = false;
        }
        player.GetComponent<BikeControl>().activeControl = false;

        timer = 0;
        StartCoroutine("startingRace");
    }

    IEnumerator startingRace()
    {
        activateCounting(0);
        yield return new WaitForSeconds(1f);
        activateCounting(1);
        yield return new WaitForSeconds(1f);
        activateCounting(2);
        yield return new WaitForSeconds(1f);
        activateCounting(3);

        for (int i = 0; i < opponents.transform.childCount; i++)
        {
            opponents.transform.GetChild(i).gameObject.GetComponent<BikeControl>().activeControl = true;
        }
        player.GetComponent<BikeControl>().activeControl = true;

        start_timer = true;

        yield return new WaitForSeconds(0.5f);
        activateCounting(4);
    }

    /// <summary>
    /// Shows only the child at index val and hides all others; a val outside the child range hides
    /// them all.
    /// </summary>
    void activateCounting(int val)
    {
        for (int i = 0; i < ready_start.transform.childCount; i++)
        {
            if (i == val)
            {
                ready_start.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                ready_start.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
