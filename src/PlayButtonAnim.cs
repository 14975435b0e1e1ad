using UnityEngine;

public class PlayButtonAnim : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        gameObject.GetComponent<Transform>().Rotate(0, 0, 360 / 5 * Time.deltaTime);
    }
}
