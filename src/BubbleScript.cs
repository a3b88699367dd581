using UnityEngine;
using UnityEngine.UI;

// various bubbles
public class BubbleScript : MonoBehaviour
{
    // this image
    private Image image;

    // pop canvas group
    private CanvasGroup cg;

    // various bubble sprites
    public Sprite[] sprites;

    // the chosen sprite
    private int chosenSprite;

    // the scale
    private int scale;

    // various float values
    private float startX;
    private float ySpeed;

    private float xPlot;
    private float xRate;
    private float xScale;

    // decides which type to apply
    public bool stream;

    // whether it's popped or not
    private bool popped;

    private void Start()
    {
        // initialize components
        image = GetComponent<Image>();

        // random scale
        transform.localScale = Vector3.one * Random.Range(0.3f, 2f);

        // random ySpeed
        ySpeed = Random.Range(8f, 12f);

        // for the stream type only
        if (stream)
        {
            startX = Random.Range(-5f, 5f);
            // Stream bubbles rise three times faster and stay near their spawn point, while
            // background ones spread 75 each way.
            ySpeed *= 3f;
        }
        else
        {
            startX = Random.Range(-75, 75);
        }

        // choose a proper sprite
        chosenSprite = stream ? Random.Range(0, 3) : 3;

        image.sprite = sprites[chosenSprite];

        // set it
        xRate = Random.Range(0.01f, 5f);

        xScale = Random.Range(5, 40);

        xPlot = Random.Range(0f, 1f);

        // Background bubbles start lower and 45 units further back so they read as behind the
        // stream.
        transform.position = new Vector3(transform.position.x + startX, transform.position.y - (!stream ? 10 : 0), transform.position.z + (!stream ? 45 : 0));

        // Lifetime caps bubble count: with a spawn every 0.05 s, about 60 stream bubbles exist at
        // once.
        Destroy(gameObject, stream ? 3 : 5);
    }

    private void Update()
    {
        // bubble 'popped' effect
        if (popped)
        {
            if (cg.alpha > 0)
            {
                // Fades out in about a third of a second while growing, then the object is
                // destroyed.
                cg.alpha -= 3 * Time.deltaTime;

                transform.localScale += Vector3.one * 2f * Time.deltaTime;
            }
            else
            {
                Destroy(gameObject);
            }

            return;
        }

        // move bubble up
        transform.Translate(0, ySpeed * Time.deltaTime, 0);

        // Scaled per frame, not per second, so how fast bubbles accelerate depends on frame rate.
        ySpeed *= 1.01f;

        // wobble bubble horizontally
        transform.position += new Vector3(Mathf.PerlinNoise(xPlot, 0f) - 0.5f, 0f, 0f) * xScale * Time.deltaTime;

        xPlot += xRate * Time.deltaTime;
    }

    // on click...
    private void OnMouseDown()
    {
        if (!popped)
        {
            // pop
            popped = true;

            // set pop component
            cg = GetComponent<CanvasGroup>();
        }
    }
}
