/*
 * Disables this object's Button component once, when Start first runs.
 */
using UnityEngine;
using UnityEngine.UI;

// speaks for itself
public class DisableButtonScript : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().enabled = false;
    }

    private void Update()
    {

    }
}
