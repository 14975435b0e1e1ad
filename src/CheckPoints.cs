using UnityEngine;

public class CheckPoints : MonoBehaviour
{
    GameObject[] checkPoints;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
