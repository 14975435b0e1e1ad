using UnityEngine;

public class Dummy : MonoBehaviour
{
    public GameObject target;
    public float resultant;
    public float resultant1;
    public GameObject target1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

}
