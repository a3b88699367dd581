/*
 * Builds each scene in code. Register maps the scene names to builder methods, which the scene
 * manager calls on a load. The builders create named objects with Make and Add, fill in the
 * scripts' fields and wire each Button's onClick to a script method. Objects used as prefabs, such
 * as the card, the bubbles and the point marker, are built with a second constructor argument and
 * handed to scripts instead of being placed under a parent.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The four scenes as code: just the objects that the scripts look up, with their fields and button
// wiring. Art is missing, so textures, sprites and meshes are blank.
public static class Scenes
{
    // One mixer asset, shared by every volume bar of every scene.
    public static readonly AudioMixer mixer = new AudioMixer("Music Volume", "SFX Volume");

    public static void Register()
    {
        // The names must match the strings passed to LoadScene, such as "Main Menu" from
        // Host.Start and from the in-game Main Menu button.
        SceneManager.Register("Main Menu", MainMenu);
        SceneManager.Register("Game", Game);
        SceneManager.Register("Results", Results);
        SceneManager.Register("Ad", Ad);
    }

    private static void MainMenu()
    {
        GameObject rig = Make("Camera Rig");
        rig.AddComponent<Animator>().enabled = false;
        Add<Camera>("Main Camera", rig.transform);

        MainMenuScript menu = Add<MainMenuScript>("Menu");
        // Index 0 is the main menu, and menus[i] pairs with buttonNames[i - 1], so the Play Solo
        // button gets menu "play solo".
        string[] menus = { "main menu", "play solo", "play online", "settings", "how to play" };
        CanvasGroup[] panels = menus.Select(m => Add<CanvasGroup>(m, menu.transform)).ToArray();
        string[] buttonNames = { "Play Solo", "Play Online", "Settings", "How To Play" };
        for (int i = 1; i < menus.Length; i++)
        {
            // Only the main menu panel stays at alpha 1, so it alone is visible at the start.
            panels[i].alpha = 0;
            MenuButtonScript button = Add<MenuButtonScript>(buttonNames[i - 1], panels[0].transform);
            button.menu = menus[i];
            Add<Image>("Ripple", button.transform).gameObject.SetActive(false);
        }

        AddButton("Play", panels[1].transform, () => menu.StartGame(false));
        AddButton("How To Play", panels[1].transform, () => menu.SetMenuLocal("how to play~play solo"));

        EarthScript earth = Add<EarthScript>("Earth", panels[2].transform);
        earth.cg = panels[2];
        // panels[2] is the play online panel. Its one blank Material gives Renderer.material an
        // element to return.
        earth.gameObject.AddComponent<Renderer>().materials = new[] { new Material() };
        Add<Button>("Online", panels[2].transform).gameObject.AddComponent<DisableButtonScript>();

        // panels[3] is settings: a music bar and an SFX bar, both marked as not in game.
        AddBar("Music", panels[3].transform, false, false);
        AddBar("SFX", panels[3].transform, true, false);

        for (int i = 1; i < menus.Length; i++)
        {
            // Only the how to play panel passes false; the Play Solo panel's How To Play button
            // also opens it. toMain is declared inside the loop, so each Back lambda keeps its own
            // value.
            bool toMain = menus[i] != "how to play";
            AddButton("Back", panels[i].transform, () => menu.GoBackAMenu(toMain));
        }

        BubbleSpawnerScript bubbles = Add<BubbleSpawnerScript>("Bubbles");
        bubbles.bubblePrefab = BubblePrefab("Bubble", false);
        bubbles.bubblePrefabStream = BubblePrefab("Stream Bubble", true);
        bubbles.bubbleStreamPosition = Make("Stream", bubbles.transform).transform;
        bubbles.bubbleBackgroundPosition = Make("Background", bubbles.transform).transform;
    }

    private static void Game()
    {
        // The manager, the two behaviours, the camera shake and the intro share this one root, so
        // each can reach the others with GetComponent.
        GameObject root = Make("Game");
        root.AddComponent<Animator>();
        ManagerScript manager = root.AddComponent<ManagerScript>();
        root.AddComponent<HumanBehavior>();
        root.AddComponent<AIBehavior>();
        root.AddComponent<ShakeCameraScript>();
        InGameIntroScript intro = root.AddComponent<InGameIntroScript>();
        Transform introRig = Make("Intro", root.transform).transform;
        intro.c1 = Add<Camera>("Camera 1", introRig).transform;
        intro.c2 = Add<Camera>("Camera 2", introRig).transform;
        intro.c3 = Add<Camera>("Camera 3", introRig).transform;
        Make("Table", root.transform);
        // Each Animation gets only this clip name, so a state looked up under any other name is
        // not there.
        Add<Animation>("Player 1 Highlight", root.transform).AddClip("Big Highlight|Highlight");
        Add<Animation>("CPU 1 Highlight", root.transform).AddClip("Big Highlight|Highlight");

        GameObject card = new GameObject("Card", true);
        card.AddComponent<Renderer>().materials = new[] { new Material(), new Material(), new Material() };
        card.AddComponent<CardObject>();
        manager.cardPrefab = card;
        manager.deckTransform = Make("Deck", null, 5, 0).transform;
        manager.handSize = 7;
        manager.cardParentTransform = Make("Hands").transform;
        Make("Free", manager.cardParentTransform);
        // Each side gets four anchors, 6 apart in x and 1 apart in y. Player 1's corners are at y
        // -3 and -2 and CPU 1's at 3 and 4, all at x -3 and 3.
        foreach ((string name, float y) in new[] { ("Player 1", -3f), ("CPU 1", 3f) })
        {
            Transform anchors = Make(name, manager.cardParentTransform).transform;
            Make("Bottom Left", anchors, -3, y);
            Make("Bottom Right", anchors, 3, y);
            Make("Top Left", anchors, -3, y + 1);
            Make("Top Right", anchors, 3, y + 1);
        }

        CanvasGroup canvas = Add<CanvasGroup>("Canvas");
        // This one group, hidden at the start, is both intro.cg and, through its transform,
        // manager.screenCanvas.
        canvas.alpha = 0;
        intro.cg = canvas;
        manager.screenCanvas = canvas.transform;
        MessageScript board = Add<MessageScript>("Message Board", canvas.transform);
        board.gameObject.AddComponent<CanvasGroup>();
        board.gameObject.AddComponent<Image>();
        Add<Text>("Top", board.transform);
        Add<Text>("Bottom", board.transform);
        manager.messageScript = board;
        foreach (string name in new[] { "Player 1", "CPU 1" })
            Add<Text>("Score", Make("Score Box", Add<Text>(name, canvas.transform).transform).transform);
        manager.fadeToWhite = Add<CanvasGroup>("Fade To White", canvas.transform);
        manager.fadeToWhite.alpha = 0;

        MenuScript icon = Add<MenuScript>("Menu Icon", canvas.transform);
        icon.gameObject.AddComponent<SkinnedMeshRenderer>();
        // The enabled Button makes the icon clickable through Host, and a click calls ToggleMenu.
        icon.gameObject.AddComponent<Button>().onClick = icon.ToggleMenu;
        icon.menuPanel = Make("Menu Panel", canvas.transform, -500, 0).transform;
        // The in-game bars share the static mixer with the main menu bars. A load destroys only
        // objects, so a volume set in one scene is still there in the next.
        AddBar("Music", icon.menuPanel, false, true);
        AddBar("SFX", icon.menuPanel, true, true);
        AddButton("Main Menu", icon.menuPanel, () => manager.ChangeScene("Main Menu"));
    }

    private static void Results()
    {
        ResultsScreenScript results = Add<ResultsScreenScript>("Results");
        results.gameObject.AddComponent<ShakeCameraScript>();
        results.cg = Add<CanvasGroup>("Canvas");
        results.cg.alpha = 0;
        Transform canvas = results.cg.transform;
        results.twoPlayerNames = new[] { Add<Text>("Name 1", canvas), Add<Text>("Name 2", canvas) };
        results.greyCG = Add<CanvasGroup>("Grey", canvas);
        results.greyCG.alpha = 0;
        results.pointMarkerPrefab = new GameObject("Point Marker", true);
        results.pointMarkerPrefab.AddComponent<Rigidbody>();
        results.spawnParent = Make("Spawns").transform;
        Transform spawns = Make("Two Players", results.spawnParent).transform;
        // Each spawn is 0.5 above its explosion point: Spawn 1 at (-2, 5) over Explosion 1 at (-2,
        // 4.5).
        Make("Spawn 1", spawns, -2, 5);
        Make("Spawn 2", spawns, 2, 5);
        results.explosionTransform1 = Make("Explosion 1", null, -2, 4.5f).transform;
        results.explosionTransform2 = Make("Explosion 2", null, 2, 4.5f).transform;
        results.whiteFlash = Make("White Flash", canvas);
        results.whiteFlash.SetActive(false);
        results.ps = Add<ParticleSystem>("Particles");
        results.finalText = Add<Text>("Final Text", canvas);
        results.buttonObject = Make("Leave", canvas);
        // Leave starts invisible with fill 0, yet its Button is enabled, so Host's show still
        // lists it and a click still reaches it.
        results.buttonObject.AddComponent<CanvasGroup>().alpha = 0;
        results.buttonObject.AddComponent<Image>().fillAmount = 0;
        results.buttonObject.AddComponent<Button>().onClick = results.Leave;
    }

    private static void Ad()
    {
        AdScript ad = Add<AdScript>("Ad");
        ad.errorMessage = Make("Error Message", ad.transform);
        ad.errorMessage.SetActive(false);
        AddButton("Watch", ad.transform, ad.ShowVideo);
    }

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject gameObject = new GameObject(name);
        // The parent is set first, then localPosition, so x and y count from the parent; with no
        // parent they are world coordinates.
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    private static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    private static void AddButton(string name, Transform parent, Action onClick) => Add<Button>(name, parent).onClick = onClick;

    // A volume bar with its two ends 4 units apart, screen x 280 to 520 under a camera at x 0.
    private static void AddBar(string name, Transform parent, bool sfx, bool inGame)
    {
        VolumeAdjustScript bar = Add<VolumeAdjustScript>(name, parent);
        bar.gameObject.AddComponent<Image>();
        bar.am = mixer;
        bar.sfx = sfx;
        bar.inGame = inGame;
        // The ends are 4 units apart. At 60 pixels per unit (a half-height of 5 units over 600
        // pixels) that is 240 pixels, 280 to 520 around the screen middle at 400.
        bar.minT = Make("Min", bar.transform, -2, 0).transform;
        bar.maxT = Make("Max", bar.transform, 2, 0).transform;
    }

    private static GameObject BubblePrefab(string name, bool stream)
    {
        GameObject prefab = new GameObject(name, true);
        prefab.AddComponent<Image>();
        prefab.AddComponent<CanvasGroup>();
        BubbleScript bubble = prefab.AddComponent<BubbleScript>();
        bubble.stream = stream;
        bubble.sprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        return prefab;
    }
}
