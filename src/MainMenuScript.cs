using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// controls some main menu behavior. since a lot of this is just static vars, we don't want the lifetime of these that long
public class MainMenuScript : MonoBehaviour
{
    // static vars!
    public static string lastMenu;
    public static string currentMenu;

    private static int menuScreen;

    private static bool changeMenu;

    // we need to specify the cg's we will use because we are supposed to use a dictionary
    private static Dictionary<string, CanvasGroup> menuCgs;

    int i;

    private void Start()
    {
        // After ten counted games the menu is replaced by the ad scene; the ad resets the counter
        // on success.
        if (PlayerPrefs.GetInt("Ad Counter", 0) >= 10)
        {
            SceneManager.LoadScene("Ad");
        }

        // initialize the components and add stuff to the dictionary

        currentMenu = "main menu";

        lastMenu = string.Empty;

        menuScreen = 0;

        changeMenu = false;

        menuCgs = new Dictionary<string, CanvasGroup>();

        // Child order fixes which panel each key uses, so reordering children changes the menus.
        menuCgs.Add("main menu", transform.GetChild(0).GetComponent<CanvasGroup>());
        menuCgs.Add("play solo", transform.GetChild(1).GetComponent<CanvasGroup>());
        menuCgs.Add("play online", transform.GetChild(2).GetComponent<CanvasGroup>());
        menuCgs.Add("settings", transform.GetChild(3).GetComponent<CanvasGroup>());
        menuCgs.Add("how to play", transform.GetChild(4).GetComponent<CanvasGroup>());
    }

    private void Update()
    {
        // fade effect
        if (changeMenu)
        {
            // Once the game is starting, fades stop so the intro animation owns the screen.
            if (currentMenu == "start")
            {
                return;
            }

            // change em
            foreach (string key in menuCgs.Keys)
            {
                // set visible if we want it to be
                menuCgs[key].alpha = Mathf.Lerp(menuCgs[key].alpha, (key == currentMenu) ? 1 : 0, 5f * Time.deltaTime);
            }

            // stop the effect when the desired menu is fully visible
            if (menuCgs[currentMenu].alpha > 0.9999f)
            {
                // done :)
                changeMenu = false;
            }

            // rotate this object toward the current menu screen
            transform.eulerAngles = Vector3.Slerp(transform.eulerAngles, new Vector3(0, 120 * menuScreen, 0), 3f * Time.deltaTime);
        }

        // ease of life: escape goes back the menu you came from
        if (Input.GetKeyDown(KeyCode.Escape) && currentMenu != "main menu")
        {
            // the exception...
            GoBackAMenu(currentMenu != "how to play");
        }
    }

    // set the menu
    public static void SetMenu(string inputMenuName)
    {
        // go to another screen
        menuScreen++;

        // ensure track of previous menu
        lastMenu = currentMenu;

        // update the new menu
        currentMenu = inputMenuName;

        // change menu
        changeMenu = true;

        // we only need the menu we are going to and the menu we are leaving of the current menus active
        foreach (string key in menuCgs.Keys)
        {
            // Only the two panels in the crossfade stay active, hiding the rest at once.
            menuCgs[key].gameObject.SetActive(key == currentMenu || key == lastMenu);
        }
    }

    // allow the editor to handle this (the local menu handler and menu setter)
    public void SetMenuLocal(string inputMenuNameAndShouldBeMenu)
    {
        // the menu just divides the string with a '~'
        string menuName = inputMenuNameAndShouldBeMenu.Substring(0, inputMenuNameAndShouldBeMenu.IndexOf('~'));

        // see if it should carry out the method at all
        string shouldBeMenu = inputMenuNameAndShouldBeMenu.Substring(inputMenuNameAndShouldBeMenu.IndexOf('~') + 1, inputMenuNameAndShouldBeMenu.Length - menuName.Length - 1);

        // Buttons on a faded-out panel can still fire, so the call is ignored unless the named
        // menu is current.
        if (currentMenu != shouldBeMenu)
        {
            // no.
            return;
        }

        // yes~

        SetMenu(menuName);
    }

    // "back" method
    public void GoBackAMenu(bool toMain)
    {
        // can't go back from main or start
        if (currentMenu == "main menu" || currentMenu == "start")
        {
            return;
        }

        // leave this screen
        menuScreen--;

        // update with the previous menu saved (additionally checks if the player wants to go back to the main menu)
        string tempMenu = lastMenu;
        lastMenu = currentMenu;
        // When toMain is true, lastMenu still becomes the screen being left, not main.
        currentMenu = toMain ? "main menu" : tempMenu;

        // change menu
        changeMenu = true;

        // we only need the menu we are going to and the menu we are leaving of the current menus active
        foreach (string key in menuCgs.Keys)
        {
            menuCgs[key].gameObject.SetActive(key == currentMenu || key == lastMenu);
        }
    }

    // this is called from the play button in "play solo"
    public void StartGame(bool fourPlayers)
    {
        // fourPlayers is never read; only the current menu gates starting.
        if (currentMenu == "play solo")
        {
            Camera.main.transform.parent.GetComponent<Animator>().enabled = true;

            StartCoroutine(SwitchToGame());

            // this is used for other scripts. we need to know when the player is trying to load the game instead of going back to the main menu
            currentMenu = "start";
        }
    }

    IEnumerator SwitchToGame()
    {
        // a little wait before moving to part two (the actual game) of the animation
        yield return new WaitForSeconds(5.5f);

        SceneManager.LoadScene("Game");
    }
}
