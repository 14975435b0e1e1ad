/*
 * Loads the scene at build index 1 five seconds after LoadNextScene is called, without blocking
 * frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public void LoadNextScene()
    {
        StartCoroutine(LoadSceneNew());
    }
    IEnumerator LoadSceneNew()
    {
        // Scaled time, so a zero timeScale stalls the load.
        yield return new WaitForSeconds(5f);
        SceneManager.LoadScene(1);
    }
}
