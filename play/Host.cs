/*
 * Drives the game from typed lines. The static constructor prints every Text change and scene load
 * and registers the scenes. Start loads the first scene, and Run turns each line into input
 * followed by engine frames. Objects are named by their slash-joined path. Show keeps the matching
 * clickable objects as a numbered list that later click and drag lines may use, so a number only
 * means something after a show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: loads "Main Menu", then runs frames for each typed command and prints what the
// screen shows (each Text as it is set, each scene as it loads).
public static class Host
{
    /// <summary>
    /// Filled only by Show, and click and drag numbers index it from 1. It keeps its objects until
    /// the next show even if they have been deactivated since, which Find checks.
    /// </summary>
    private static List<GameObject> shown = new List<GameObject>();

    static Host()
    {
        // Tags are removed, and each line break with the blanks around it becomes " / ", so
        // "<b>Score</b>\n  12" prints as "Score / 12" after the object's path.
        Text.textChanged += text => Console.WriteLine(Path(text.gameObject) + ": " + Regex.Replace(Regex.Replace(text.text, "<[^>]*>", ""), @"\s*\n\s*", " / "));
        SceneManager.sceneLoaded += scene => Console.WriteLine("scene: " + scene);
        // Run from the static constructor, so the scenes are registered before Start asks for
        // "Main Menu".
        Scenes.Register();
    }

    // Loads at the end of one frame, then runs the scene's first frame.
    public static void Start()
    {
        SceneManager.LoadScene("Main Menu");
        Engine.Frame();
        Engine.Frame();
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "show":
                Show(rest);
                break;
            case "click":
                Click(Find(rest));
                break;
            case "drag":
                // The last space splits off x, so a path containing spaces still works. With no
                // space, cut is -1, the target becomes empty and the whole rest is read as x.
                int cut = rest.LastIndexOf(' ');
                Drag(Find(rest.Substring(0, Math.Max(cut, 0))), float.Parse(rest.Substring(cut + 1)));
                break;
            case "key" when rest == "escape":
                // Frame clears the keys at its end, so escape is down for exactly this one frame.
                Input.keysDown.Add(KeyCode.Escape);
                Engine.Frame();
                break;
            case "wait":
                // Seconds become whole frames at 60 per second: wait 0.5 runs 30 frames, and less
                // than half a frame rounds to none.
                for (int frames = (int)Math.Round(float.Parse(rest) / Time.deltaTime); frames > 0; frames--)
                    Engine.Frame();
                break;
            case "":
                break;
            default:
                Console.Error.WriteLine("unknown command: " + line + " (show [word], click N, drag N X, key escape, wait S)");
                break;
        }
    }

    public static string Path(GameObject gameObject)
    {
        Transform parent = gameObject.transform.parent;
        return (parent == null ? "" : Path(parent.gameObject) + "/") + gameObject.name;
    }

    // Active objects with a script that takes mouse events, or an enabled Button.
    private static bool AnswersClicks(GameObject gameObject)
    {
        return gameObject.activeInHierarchy && (gameObject.GetComponent<Button>()?.enabled == true || gameObject.GetComponents<MonoBehaviour>().Any(b =>
            new[] { "OnMouseDown", "OnMouseUp", "OnMouseDrag" }.Any(m => b.GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) != null)));
    }

    private static void Show(string word)
    {
        shown = Engine.objects.Where(o => AnswersClicks(o) && Path(o).Contains(word)).ToList();
        for (int i = 0; i < shown.Count; i++)
        {
            GameObject gameObject = shown[i];
            string line = (i + 1) + ". " + Path(gameObject);
            Material[] materials = gameObject.GetComponent<Renderer>()?.materials ?? new Material[0];
            if (materials.Any(m => m.mainTexture != null))
                line += " [" + string.Join(" ", materials.Where(m => m.mainTexture != null).Select(m => m.mainTexture.name)) + "]";
            if (materials.Any(m => m.GetFloat("_OutlineWidth") > 0))
                line += " outlined";
            Image image = gameObject.GetComponent<Image>();
            if (image != null)
                line += " fill " + image.fillAmount.ToString("0.00");
            Console.WriteLine(line);
        }
    }

    // A number from the last show, or a path; null where nothing active answers to it.
    private static GameObject Find(string target)
    {
        // Numbers outside 1 to the count of the last show give null. A path must match in full,
        // and the first active match in Engine.objects wins.
        GameObject found = int.TryParse(target, out int n)
            ? (n >= 1 && n <= shown.Count ? shown[n - 1] : null)
            : Engine.objects.FirstOrDefault(o => o.activeInHierarchy && Path(o) == target);
        if (found == null || !found.activeInHierarchy)
        {
            Console.Error.WriteLine("nothing to click at " + target);
            return null;
        }
        return found;
    }

    public static void Click(GameObject gameObject)
    {
        if (gameObject == null)
            return;
        // Both mouse messages go out, then the Button's onClick if it is enabled, then one frame
        // so that Start, Update, coroutines and any scene load the click asked for all run.
        gameObject.SendMessage("OnMouseDown");
        gameObject.SendMessage("OnMouseUp");
        Button button = gameObject.GetComponent<Button>();
        if (button != null && button.enabled)
            button.onClick?.Invoke();
        Engine.Frame();
    }

    private static void Drag(GameObject gameObject, float x)
    {
        if (gameObject == null)
            return;
        // Only x varies, with y held at mid-screen. x is in screen pixels, so with the volume bars
        // Scenes builds, 400 is halfway between their ends at 280 and 520.
        Input.mousePosition = new Vector3(x, Camera.pixelHeight / 2f, 0);
        gameObject.SendMessage("OnMouseDrag");
        Engine.Frame();
    }
}
