/*
 * Unity component holding a vehicle object reference and exposing nextVehicle, which takes an
 * integer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelManager : MonoBehaviour
{
    public GameObject vehicle;

    public void nextVehicle(int i)
    {
    }
}
