using UnityEngine;

public class TurnTableAnimation : MonoBehaviour
{
    public GameObject turn_table;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        turn_table.GetComponent<Transform>().Rotate(0, 0, 360 / 10 * Time.deltaTime);
    }
}
