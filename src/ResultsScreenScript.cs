/*
 * Shows the end-of-game results from the static names and scores arrays, which are filled before
 * this scene loads. Start adds to the stored ad counter, labels the two players and starts
 * SpawnPoints. SpawnPoints drops one physics marker per point for each player in rounds, then
 * blasts them apart with two explosion forces, shakes the camera, flashes white and shows a win,
 * loss or tie message. Update fades the scene in each frame and, once the coroutine sets the
 * flags, fades in a grey overlay after a loss and fills in the leave button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ResultsScreenScript : MonoBehaviour
{

    public static string[] names;
    public static int[] scores;
    public Text[] twoPlayerNames;
    public CanvasGroup cg, greyCG;

    public GameObject pointMarkerPrefab;
    private List<Rigidbody> markerTransforms;

    public Transform spawnParent;
    public Transform explosionTransform1, explosionTransform2;
    private Transform[] twoPlayerSpawnPositions;

    public float explosionForce = 1, explosionRadius = 1;
    public GameObject whiteFlash;
    public ParticleSystem ps;

    public Text finalText;
    public GameObject buttonObject;
    private Image buttonImage;
    private CanvasGroup buttonCG;

    private bool bringTheGrey, bringTheButton;
    private float buttonVal;

    private int playerCount = 2;

    void Start()
    {
        PlayerPrefs.SetInt("Ad Counter", PlayerPrefs.GetInt("Ad Counter") + 3);

        markerTransforms = new List<Rigidbody>();

        buttonCG = buttonObject.GetComponent<CanvasGroup>();
        buttonImage = buttonObject.GetComponent<Image>();

        if (playerCount == 2)
        {
            twoPlayerSpawnPositions = new Transform[2];

            for (int i = 0; i < 2; i++)
            {
                twoPlayerNames[i].text = names[i];
                twoPlayerSpawnPositions[i] = spawnParent.GetChild(0).GetChild(i);
            }
        }
        StartCoroutine(SpawnPoints());
    }

    void Update()
    {
        if (cg.alpha < 1)
        {
            cg.alpha += 1 * Time.deltaTime;
        }

        if (bringTheGrey)
        {
            greyCG.alpha += 1 * Time.deltaTime;
            if (greyCG.alpha >= 1)
            {
                bringTheGrey = false;
            }
        }

        if (bringTheButton)
        {
            // Adds a fixed 0.1 per frame rather than scaling by time, so the button fills in about
            // ten frames.
            buttonVal += 0.1f;
            buttonCG.alpha = buttonVal;
            buttonImage.fillAmount = buttonVal;

            if (buttonVal >= 0.99f)
            {
                bringTheButton = false;
            }
        }
    }

    private IEnumerator SpawnPoints()
    {
        // A single WaitForSeconds instance is reused for every round's 0.8 second pause.
        WaitForSeconds w = new WaitForSeconds(0.8f);

        // Number of spawn rounds; with scores {3, 1}, three rounds run, player 0 gets a marker in
        // rounds 0 to 2 and player 1 only in round 0.
        int highestScore = Mathf.Max(scores);

        yield return new WaitForSeconds(2);

        for (int i = 0; i < highestScore; i++)
        {
            for (int j = 0; j < playerCount; j++)
            {
                // A player gets a marker in round i only while their score is above i, so each
                // player ends up with exactly as many markers as points.
                if (scores[j] > i)
                {
                    Vector3 randomRotation = new Vector3(Random.Range(-1f, 1f), Random.Range(-3f, 3f), Random.Range(-3f, 3f));
                    markerTransforms.Add(Instantiate(pointMarkerPrefab, twoPlayerSpawnPositions[j].position, Quaternion.Euler(twoPlayerSpawnPositions[j].eulerAngles + randomRotation)).GetComponent<Rigidbody>());
                }
            }
            yield return w;
        }

        yield return new WaitForSeconds(2);

        GetComponent<ShakeCameraScript>().Shake(0.5f);
        whiteFlash.SetActive(true);

        foreach (Rigidbody r in markerTransforms)
        {
            r.AddExplosionForce(explosionForce, explosionTransform1.position, explosionRadius);
            r.AddExplosionForce(explosionForce, explosionTransform2.position, explosionRadius);
        }

        int winnerIndex = DetermineWinner();

        if(winnerIndex == -1)
        {
            finalText.text = "THE GAME ENDED\nIN A TIE!";
        }
        else
        {
            if (winnerIndex == 0) 
            {
                finalText.text = "CONGRATS " + names[0] + "\n YOU WIN!!";

                ps.Play();
            }
            else
            {
                finalText.text = names[winnerIndex] + " WON...\n MAYBE NEXT TIME...";
                // Any winner other than index 0 gets the losing message and the grey fade.
                bringTheGrey = true;
            }
        }

        yield return new WaitForSeconds(0.12f);
        whiteFlash.SetActive(false);

        yield return new WaitForSeconds(3);

        bringTheButton = true;
    }

    //returns -1 if the game ends in a tie
    private int DetermineWinner()
    {
        // Keeps the first index holding the top score, but a second index at that score returns -1
        // at once; scores {2, 2} give -1 and {1, 4} give 1.
        int maxScore = Mathf.Max(scores), result = -1;

        for(int i = 0; i < playerCount; i++)
        {
            if(scores[i] == maxScore)
            {
                if (result == -1)
                {
                    result = i;
                }
                else
                {
                    return -1;
                }
            }
        }
        return result;
    }

    public void Leave()
    {
        SceneManager.LoadScene("Main Menu");
    }

}
