using UnityEngine;

// the earth panel background script that's mainly just aesthetic.
public class EarthScript : MonoBehaviour
{
    // this canvas group
    public CanvasGroup cg;

    // the componentized material
    private Material mat;

    private void Start()
    {
        // initialize components
        mat = GetComponent<Renderer>().material;
    }

    private void Update()
    {
        // aesthetic background
        transform.Rotate(Vector3.forward * 50f * Time.deltaTime, Space.Self);

        // Keeps the material's alpha tied to the canvas group so the 3D earth fades with the UI.
        mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, cg.alpha);
    }
}
