/*
 * Makes the attached Button open the ObveRia more-apps URL, which is read fresh on every click.
 */
using UnityEngine;
using UnityEngine.UI;
using ConsoliDLL;

public class OpenMoreAppsLink : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate { Application.OpenURL(ObveRia.Instance.MoreFunURL()); });
    }
}
