using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's statics live across tests, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start does, with the screen's output captured.
public abstract class GameTest
{
    private readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.SetInt("Ad Counter", 0);
        Scenes.mixer.SetFloat("Music Volume", 0);
        Scenes.mixer.SetFloat("SFX Volume", 0);
        AdScript.failed = false;
        Host.Start();
    }

    protected string Output => output.ToString();

    protected string LastScene => Output.Split('\n').Last(l => l.StartsWith("scene: ")).Substring(7);

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Host.Run(command);
    }

    protected static GameObject Find(string path) => Engine.objects.First(o => Host.Path(o) == path);

    protected static T Find<T>(string path) => Find(path).GetComponent<T>();

    protected static ManagerScript Manager => Find<ManagerScript>("Game");

    protected static void WaitUntil(Func<bool> condition, float seconds = 60)
    {
        for (float waited = 0; !condition(); waited += 0.1f)
        {
            Assert.True(waited < seconds, "timed out");
            Run("wait 0.1");
        }
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Run("wait 0.05");
    }

    // Loads the Game scene and waits for the human's first "ASK".
    protected static void StartGame()
    {
        Load("Game");
        WaitUntil(() => Manager.gameState == "Waiting For Response");
    }

    // Relabels the deck's card objects in order as the human's hand, the CPU's hand, then the
    // next cards to draw; the human's cards are the touchable ones.
    protected static void Arrange(int[] human, int[] cpu, params int[] deckTop)
    {
        ManagerScript m = Manager;
        int next = 0;
        int[] suits = new int[13];
        List<Card> Take(int[] faces) => faces.Select(f => Label(m.deckArray[next++], f, (Suit)(suits[f]++ % 4))).ToList();
        m.players[0].hand = Take(human);
        m.players[1].hand = Take(cpu);
        m.cardsDealtCount = next;
        Take(deckTop);
        foreach (CardObject cardObject in m.deckArray)
            cardObject.SetTouchable(m.players[0].hand.Contains(cardObject.card));
    }

    protected static Card Label(CardObject cardObject, int face, Suit suit)
    {
        cardObject.card = new Card(face, suit) { cardObject = cardObject };
        return cardObject.card;
    }

    protected static void Ask(int handIndex) => Host.Click(Manager.players[0].hand[handIndex].cardObject.gameObject);
}
