/*
 * Lists each level's opponent and lap counts, which LapManager looks up by level index.
 */
using UnityEngine;

[System.Serializable]
public class Levels
{
    public int opponent;
    public int laps;
};

public class LevelManager : MonoBehaviour
{
    public Levels[] levels;
}
