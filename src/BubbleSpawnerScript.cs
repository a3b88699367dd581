using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// speaks for itself
public class BubbleSpawnerScript : MonoBehaviour
{
    // the bubble prefab, the stream prefab
    public GameObject bubblePrefab;
    public GameObject bubblePrefabStream;

    // stream position
    public Transform bubbleStreamPosition;

    // bubble background position
    public Transform bubbleBackgroundPosition;

    // wait for seconds
    private WaitForSeconds w;
    private WaitForSeconds w2;

    private void Start()
    {
        // initialize components
        w = new WaitForSeconds(0.05f);

        w2 = new WaitForSeconds(0.2f);

        StartCoroutine(SpawnStreamBubbles());

        StartCoroutine(SpawnBackgroundBubbles());
    }

    IEnumerator SpawnStreamBubbles()
    {
        // constantly instantiate stream bubbles over time
        while (true)
        {
            // Parented to the spawn point so bubbles follow it and sit in its canvas.
            Instantiate(bubblePrefabStream, bubbleStreamPosition.position, Quaternion.identity, bubbleStreamPosition);

            yield return w;
        }
    }

    IEnumerator SpawnBackgroundBubbles()
    {
        // constantly instantiate background bubbles over time
        while (true)
        {
            Instantiate(bubblePrefab, bubbleBackgroundPosition.position, Quaternion.identity, bubbleBackgroundPosition);

            yield return w2;
        }
    }
}
