using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundMusicController : MonoBehaviour
{
    public AudioSource music_source;
    // Start is called before the first frame update
    void Start()
    {

    }


}
