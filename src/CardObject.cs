using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// the behavior of each card object
public class CardObject : MonoBehaviour
{
    // the card
    public Card card;

    // materials
    [HideInInspector]
    public Material mat;
    [HideInInspector]
    public Material mat2;

    // local vars
    private Vector3 targetPos;
    private Vector3 targetRot;
    private Vector3 targetScale;

    private bool transforming;

    private float moveTime;

    // various rots
    private Vector3 r1;
    private Vector3 r2;
    private Vector3 r3;

    // whether we can touch it or not if human
    private bool touchable;

    private void OnEnable()
    {
        // initialize components
        card = new Card();
        // Material slot 1 shows the face and slot 2 the back; the renderer needs at least three
        // materials.
        mat = GetComponent<Renderer>().materials[1];
        mat2 = GetComponent<Renderer>().materials[2];

        // set texture in the event this object is reused
        mat.mainTexture = ManagerScript.cardImages[card.face][(int)card.suit];

        // now that we have the material, we can deal!
    }

    private void Update()
    {
        // speaks for itself
        if (transforming)
        {
            transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref r1, moveTime);

            // Each axis is damped as an angle so rotation takes the short way across 0 and 360.
            transform.eulerAngles = new Vector3(Mathf.SmoothDampAngle(transform.eulerAngles.x, targetRot.x, ref r2.x, moveTime), Mathf.SmoothDampAngle(transform.eulerAngles.y, targetRot.y, ref r2.y, moveTime), Mathf.SmoothDampAngle(transform.eulerAngles.z, targetRot.z, ref r2.z, moveTime));

            transform.localScale = Vector3.SmoothDamp(transform.localScale, targetScale, ref r3, moveTime);
        }
    }

    // move
    public IEnumerator Transform(int time, float moveTime, Vector3 targetPos, Vector3 targetRot, Vector3 targetScale, int renderStackLayer, bool faceUp)
    {
        transforming = true;

        // let the object show up in front of earlier objects
        if (faceUp)
        {
            // Only the visible side's material is raised; a higher renderStackLayer draws over
            // earlier cards in the transparent queue.
            mat.renderQueue = 3000 + renderStackLayer;
        }
        else
        {
            mat2.renderQueue = 3000 + renderStackLayer;
        }

        this.targetPos = targetPos;
        this.targetRot = targetRot;
        this.targetScale = targetScale;
        this.moveTime = moveTime;

        yield return new WaitForSeconds(time);

        transforming = false;
    }

    void OnMouseDown()
    {
        if (touchable)
        {
            // The pressed colour is a pale highlight; release restores the dark yellow used for a
            // touchable card.
            mat.SetColor("_OutlineColor", new Color(0.95f, 0.85f, 0.85f));
            mat2.SetColor("_OutlineColor", new Color(0.95f, 0.85f, 0.85f));
        }
    }

    void OnMouseUp()
    {
        if (touchable)
        {
            // select card
            ManagerScript.inputtedCard = card;

            mat.SetColor("_OutlineColor", new Color(0.55f, 0.55f, 0f));
            mat2.SetColor("_OutlineColor", new Color(0.55f, 0.55f, 0f));
        }
    }

    // set buttonability
    public void SetTouchable(bool on)
    {
        touchable = on;
        // Width 0 hides the outline, so untouchable cards show no highlight.
        mat.SetFloat("_OutlineWidth", on ? 0.06f : 0f);
        mat2.SetFloat("_OutlineWidth", on ? 0.06f : 0f);

        if (on)
        {
            mat.SetColor("_OutlineColor", new Color(0.55f, 0.55f, 0f));
            mat2.SetColor("_OutlineColor", new Color(0.55f, 0.55f, 0f));
        }
    }
}
