using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// just the intro part before it's handed off to the manager
public class InGameIntroScript : MonoBehaviour
{
    // the game's canvas group
    public CanvasGroup cg;

    // the cameras
    public Transform c1;
    public Transform c2;
    public Transform c3;

    // the manager script
    private ManagerScript ms;

    private void Start()
    {
        // initialize components
        ms = GetComponent<ManagerScript>();

        StartCoroutine(DelayedStart());
    }

    private void Update()
    {
        // fade in the game
        cg.alpha += 0.1f * Time.deltaTime;
    }

    IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(10f);

        // separate the cameras so that they can be controlled individually
        c1.parent = transform;
        c2.parent = transform;
        c3.parent = transform;

        // call the game ready function
        ms.GetReady();

        // the intro is complete
        GetComponent<Animator>().enabled = false;

        // Turning this off stops the fade in Update once the intro is done.
        enabled = false;
    }
}
