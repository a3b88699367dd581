/*
 * Drives a message board through three states: 0 hidden, 1 fading and filling in, and 2 sliding
 * right while fading out. Callers set the text with SetText and then set state. Once a leaving
 * board passes x 5.5, Update resets it to state 0 at x 0 with alpha and fill at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageScript : MonoBehaviour
{
    [HideInInspector]
    public int state;
    private CanvasGroup cg;
    private Image i;
    private Text topText, bottomText;
    void Start()
    {
        cg = GetComponent<CanvasGroup>();
        i = GetComponent<Image>();
        topText = transform.GetChild(0).GetComponent<Text>();
        bottomText = transform.GetChild(1).GetComponent<Text>();

        ResetState();
    }

    void Update()
    {
        if (state == 1)
        {
            cg.alpha = Mathf.Lerp(cg.alpha, 1, 10 * Time.deltaTime);
            i.fillAmount = Mathf.Lerp(i.fillAmount, 1, 10 * Time.deltaTime);
        }
        if(state == 2)
        {
            if (transform.position.x < 5.5f)
            {
                // Lerps toward 6, past the 5.5 cutoff, so the exit ends in a finite time.
                transform.position = new Vector3(Mathf.Lerp(transform.position.x, 6, 4 * Time.deltaTime), transform.position.y, transform.position.z);
                cg.alpha = Mathf.Lerp(cg.alpha, 0, 15 * Time.deltaTime);
            }
            else
            {
                ResetState();
            }
        }
    }

    public void SetText(string newTopText, string newBottomText)
    {
        topText.text = newTopText;
        bottomText.text = newBottomText;
    }

    public void ResetState()
    {
        state = 0;
        cg.alpha = 0;
        i.fillAmount = 0;
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
    }
}
