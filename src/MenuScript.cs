/*
 * Animates a menu icon's blend shape and slides a menu panel in or out whenever ToggleMenu is
 * called. ToggleMenu flips the open flag and clears iconTransformed. Update then eases the icon
 * and panel every frame until the blend weight passes its end value, and does nothing more until
 * the next toggle.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour
{
    private bool iconTransformed = true, menuOpen;
    private SkinnedMeshRenderer iconMesh;
    private float r1, r2;
    public Transform menuPanel;

    void Start()
    {
        iconMesh = GetComponent<SkinnedMeshRenderer>();
    }

    void Update()
    {        
        if (!menuOpen)
        {
            if (!iconTransformed)
            {
                // Aims at -1 rather than 0 because SmoothDamp only approaches its target, so
                // aiming past 0 lets the weight reach the <= 0 check and end the animation; the
                // open branch aims at 101 for the same reason.
                iconMesh.SetBlendShapeWeight(0, Mathf.SmoothDamp(iconMesh.GetBlendShapeWeight(0), -1, ref r1, 0.2f));

                if (iconMesh.GetBlendShapeWeight(0) <= 0)
                {
                    iconTransformed = true;
                }

                menuPanel.localPosition = new Vector3(Mathf.SmoothDamp(menuPanel.localPosition.x, -500, ref r2, 0.1f), menuPanel.localPosition.y, menuPanel.localPosition.z);
            }
        }
        else
        {
            if (!iconTransformed)
            {
                iconMesh.SetBlendShapeWeight(0, Mathf.SmoothDamp(iconMesh.GetBlendShapeWeight(0), 101, ref r1, 0.2f));

                if (iconMesh.GetBlendShapeWeight(0) >= 100)
                {
                    iconTransformed = true;
                }

                menuPanel.localPosition = new Vector3(Mathf.SmoothDamp(menuPanel.localPosition.x, 0, ref r2, 0.1f), menuPanel.localPosition.y, menuPanel.localPosition.z);
            }
        }
    }

    public void ToggleMenu()
    {
        menuOpen = !menuOpen;
        iconTransformed = false;

    }
}
