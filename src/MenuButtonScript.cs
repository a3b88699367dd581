using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//handles press/switch between menu button presses and animations
public class MenuButtonScript : MonoBehaviour
{
    private Transform c;
    private Image i;
    private Color grey;
    private bool growC;

    //populated from the editor
    public string menu;

    void Start()
    {
        c = transform.GetChild(0);
        i = c.GetComponent<Image>();
        grey = new Color(0.15f, 0.15f, 0.15f, 1);
    }

    void Update()
    {
        // The ripple grows by 3.5 each frame up to a scale of 100, so its speed depends on the
        // frame rate.
        if (growC)
        {
            if (c.localScale.x < 100)
                c.localScale += Vector3.one * 3.5f;
        }
    }

    private void OnMouseDown()
    {
        //only reacts while the main menu is shown
        if (MainMenuScript.currentMenu != "main menu")
            return;

        //sets this ripple to the position of the pointer
        c.position = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 1, 90));
        c.localPosition = new Vector3(c.localPosition.x, c.localPosition.y, 0);

        c.gameObject.SetActive(true);
        growC = true;
    }

    private void OnMouseUp()
    {
        StartCoroutine(ChangeMenu());
    }

    private IEnumerator ChangeMenu()
    {
        // Checked again on release because the menu may have changed since the press; the
        // ripple is then hidden and reset without changing the menu.
        if (MainMenuScript.currentMenu != "main menu")
        {
            c.localScale = Vector3.one;
            c.gameObject.SetActive(false);
            growC = false;
            yield break;
        }

        i.color = new Color(0.55f, 0.25f, 0.25f, 1);
        c.localScale = Vector3.one * 25;
        // Switches the menu before the 0.07 second flash ends, so the flash overlaps the
        // transition.
        MainMenuScript.SetMenu(menu);

        yield return new WaitForSeconds(0.07f);
        i.color = grey;
        c.localScale = Vector3.one;
        c.gameObject.SetActive(false);

        growC = false;
    }

}
