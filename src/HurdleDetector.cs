using UnityEngine;

public class HurdleDetector : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnCollisionEnter(Collision other)
    {


        Debug.Log("In On Collision Enter !!!");

    }
}
