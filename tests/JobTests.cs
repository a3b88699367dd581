/*
 * Plays each job through the host's text commands and checks two things: the live objects, found
 * by path, and the console lines captured since the constructor, which include "scene: " lines for
 * loads and "path: text" lines for each Text set. Tests that never call Load work on the scene
 * that Host.Start leaves, where the Menu object lives. The game tests go through StartGame, then
 * Arrange, then a move. Arrange takes zero-based faces, but the printed questions name face + 1,
 * so asking with a 5 prints "HAVE ANY 6s?".
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of ../shared/jobs.md, through the scenes that the start builds.
public class JobTests : GameTest
{
    [Fact]
    public void MainMenuNavigation()
    {
        Run("click Menu/main menu/Settings");
        Assert.True(Find("Menu/main menu/Settings/Ripple").activeSelf);
        Assert.Equal("settings", MainMenuScript.currentMenu);
        Run("wait 2");
        Assert.True(Find<CanvasGroup>("Menu/settings").alpha > 0.99f);
        Assert.True(Find<CanvasGroup>("Menu/main menu").alpha < 0.01f);
        // While the settings menu is current, a click on a main-menu button is expected to leave
        // the menu unchanged.
        Run("click Menu/main menu/Play Solo");
        Assert.Equal("settings", MainMenuScript.currentMenu);
        Run("key escape");
        Assert.Equal("main menu", MainMenuScript.currentMenu);
        // A two-part "how to play~play solo" request made from the main menu is expected to do
        // nothing.
        Find<MainMenuScript>("Menu").SetMenuLocal("how to play~play solo");
        Assert.Equal("main menu", MainMenuScript.currentMenu);
        Run("click Menu/main menu/Play Solo", "click Menu/play solo/How To Play");
        Assert.Equal("how to play", MainMenuScript.currentMenu);
        Run("key escape");
        Assert.Equal("play solo", MainMenuScript.currentMenu);
        Run("click Menu/play solo/Back");
        Assert.Equal("main menu", MainMenuScript.currentMenu);
        // The press and the release are split around another click, and the ripple is still
        // expected to be gone a second after the release.
        Find("Menu/main menu/Settings").SendMessage("OnMouseDown");
        Run("click Menu/main menu/Play Solo");
        Find("Menu/main menu/Settings").SendMessage("OnMouseUp");
        Run("wait 1");
        Assert.False(Find("Menu/main menu/Settings/Ripple").activeSelf);
    }

    [Fact]
    public void VolumeBars()
    {
        // The expected pairs fit a bar where 60 dB spans the full fill: -30 dB gives half, -45
        // gives a quarter, and -80 SFX is expected at 0.
        Scenes.mixer.SetFloat("Music Volume", -30);
        Scenes.mixer.SetFloat("SFX Volume", -80);
        Load("Main Menu");
        Assert.Equal(0.5f, Find<Image>("Menu/settings/Music").fillAmount, 3);
        Assert.Equal(0, Find<Image>("Menu/settings/SFX").fillAmount);
        // The settings menu is not open yet, so this drag is expected to leave the music at -30.
        Run("drag Menu/settings/Music 520");
        Scenes.mixer.GetFloat("Music Volume", out float music);
        Assert.Equal(-30, music);
        Run("click Menu/main menu/Settings", "drag Menu/settings/Music 340", "drag Menu/settings/SFX 200");
        Scenes.mixer.GetFloat("Music Volume", out music);
        Scenes.mixer.GetFloat("SFX Volume", out float sfx);
        // The drags to 340 and 460 give -45 and -15, so 120 units of drag equal 30 dB here.
        Assert.Equal(-45, music, 3);
        Assert.Equal(-80, sfx);
        Assert.Equal(0.25f, Find<Image>("Menu/settings/Music").fillAmount, 3);
        Load("Game");
        // The Game scene's bar is expected to show the level set in the menu, so the volume must
        // survive the scene load.
        Assert.Equal(0.25f, Find<Image>("Canvas/Menu Panel/Music").fillAmount, 3);
        Run("click Canvas/Menu Icon", "wait 1", "drag Canvas/Menu Panel/Music 460");
        Scenes.mixer.GetFloat("Music Volume", out music);
        Assert.Equal(-15, music, 0);
    }

    [Fact]
    public void PlaySolo()
    {
        // Play is clicked before the play solo menu is open, so the camera animation is expected
        // not to start.
        Run("click Menu/play solo/Play");
        Assert.False(Find<Animator>("Camera Rig").enabled);
        Run("click Menu/main menu/Play Solo", "click Menu/play solo/Play");
        Assert.True(Find<Animator>("Camera Rig").enabled);
        // The Game load is expected to land between 5.4 and 5.6 seconds after the click.
        Run("wait 5.4");
        Assert.Equal("Main Menu", LastScene);
        Run("wait 0.2");
        Assert.Equal("Game", LastScene);
    }

    [Fact]
    public void IntroAndDeal()
    {
        Load("Game");
        // The player names are expected between 9.9 and 10.1 seconds after the load, once the
        // canvas has nearly faded in.
        Run("wait 9.9");
        Assert.DoesNotContain("Canvas/Player 1: Player 1", Output);
        Assert.True(Find<CanvasGroup>("Canvas").alpha > 0.95f);
        Run("wait 0.2");
        Assert.Contains("Canvas/Player 1: Player 1", Output);
        Assert.Contains("Canvas/CPU 1: CPU 1", Output);
        ManagerScript m = Manager;
        WaitUntil(() => m.gameState == "Waiting For Response");
        Run("wait 1");
        Assert.Equal(52, m.deckArray.Select(o => (o.card.face, o.card.suit)).Distinct().Count());
        Assert.All(m.deckArray, o => Assert.Equal(o.card.face + "-" + (int)o.card.suit, o.mat.mainTexture.name));
        // 14 dealt cards means 7 each. A hand's count plus four cards for each scored book must
        // still total 7, so books taken out during the deal are accounted for.
        Assert.Equal(14, m.cardsDealtCount);
        Assert.All(m.players, p => Assert.Equal(7, p.hand.Count + 4 * p.score));
        // The human's hand is expected to lie in exactly two rows, counted by rounded y.
        Assert.Equal(2, m.players[0].hand.Select(c => Math.Round(c.cardObject.transform.position.y)).Distinct().Count());
    }

    [Fact]
    public void HumanAsks()
    {
        StartGame();
        Assert.Contains("Canvas/Message Board/Top: ASK", Output);
        // The human holds faces 5 and 8, and the CPU holds two 5s around a 2, so asking with
        // hand[0] should win both 5s.
        Arrange(new[] { 5, 8 }, new[] { 5, 2, 5 });
        ManagerScript m = Manager;
        Assert.True(m.players[0].hand[0].cardObject.mat.GetFloat("_OutlineWidth") > 0);
        // deckArray[30] is not in the human's hand, so this click must leave the state unchanged.
        Host.Click(m.deckArray[30].gameObject);
        Run("wait 1");
        Assert.Equal("Waiting For Response", m.gameState);
        Ask(0);
        // 2 own cards + 2 taken = 4, which leaves the CPU with only its 2.
        WaitUntil(() => m.players[0].hand.Count == 4);
        Assert.Contains("Top: HAVE ANY 6s?", Output);
        Assert.Contains("Top: YOU GOT 2 6s!", Output);
        Assert.Contains("Bottom: From CPU 1", Output);
        Assert.Equal(new[] { 2 }, m.players[1].hand.Select(c => c.face));
    }

    [Fact]
    public void GoFish()
    {
        StartGame();
        // The CPU holds no 5, so the ask ends in a go fish. The deck cards start at index 4 (2 +
        // 2), with the 9 first.
        Arrange(new[] { 5, 8 }, new[] { 2, 3 }, 9, 10);
        ManagerScript m = Manager;
        Ask(0);
        WaitUntil(() => m.gameState == "Draw From Deck");
        Assert.Contains("Top: GO FISH!", Output);
        CardObject top = m.deckArray[m.cardsDealtCount];
        Assert.True(top.mat.GetFloat("_OutlineWidth") > 0);
        // Only the top card of the deck may be drawn; a click on the card under it must be
        // ignored.
        Host.Click(m.deckArray[m.cardsDealtCount + 1].gameObject);
        Run("wait 1");
        Assert.Equal("Draw From Deck", m.gameState);
        Host.Click(top.gameObject);
        WaitUntil(() => m.players[0].hand.Contains(top.card));
        Assert.Equal(0, top.mat.GetFloat("_OutlineWidth"));
        // 4 cards arranged into hands + 1 drawn = 5.
        Assert.Equal(5, m.cardsDealtCount);
    }

    [Fact]
    public void CpuTurn()
    {
        StartGame();
        // The human draws the 9 and misses 6s, so the turn passes. The CPU takes the human's only
        // 3 ("4s") and then asks for its 2 ("3s"). It misses, so it draws deckArray[6], the 11: 3
        // + 1 + 1 = 5 cards.
        Arrange(new[] { 5, 3 }, new[] { 2, 3, 3 }, 9, 11);
        ManagerScript m = Manager;
        Ask(0);
        WaitUntil(() => m.gameState == "Draw From Deck");
        Host.Click(m.deckArray[m.cardsDealtCount].gameObject);
        WaitUntil(() => Output.Contains("Bottom: To CPU 1"));
        Assert.Contains("Top: HAVE ANY 4s?", Output);
        Assert.Contains("Top: YOU LOST 1 4!", Output);
        WaitUntil(() => m.players[1].hand.Count == 5);
        Assert.Contains("Top: HAVE ANY 3s?", Output);
        Assert.Contains(m.deckArray[6].card, m.players[1].hand);
        Assert.Equal(new[] { 5, 9 }, m.players[0].hand.Select(c => c.face));
    }

    [Fact]
    public void BooksAndRefills()
    {
        StartGame();
        // The human's three 3s plus the CPU's 3 make a book. The human's hand empties, and the
        // expected refill of 7 takes the dealt count from 5 to 12.
        Arrange(new[] { 3, 3, 3 }, new[] { 3, 6 }, 1, 2, 4, 5, 7, 8, 9, 10);
        ManagerScript m = Manager;
        Card[] book = m.players[0].hand.Concat(m.players[1].hand.Take(1)).ToArray();
        float shake = 0;
        Ask(0);
        WaitUntil(() =>
        {
            // The largest offset of the manager's transform during the wait is kept, which shows
            // the screen shook at some point.
            shake = Math.Max(shake, m.transform.localPosition.magnitude);
            return m.players[0].score == 1;
        });
        Assert.Contains("Canvas/Player 1/Score Box/Score: 1", Output);
        Assert.True(shake > 0);
        Assert.Equal(0, Find<Animation>("Game/Player 1 Highlight")["Big Highlight|Highlight"].normalizedTime);
        Assert.All(book, c => Assert.False(c.cardObject.gameObject.activeSelf));
        WaitUntil(() => m.gameState == "Waiting For Response");
        Assert.Equal(7, m.players[0].hand.Count);
        Assert.Equal(12, m.cardsDealtCount);
    }

    [Fact]
    public void GameEnd()
    {
        StartGame();
        Arrange(new[] { 3, 3, 3 }, new[] { 3 });
        ManagerScript m = Manager;
        // Marking all 52 cards dealt leaves nothing to draw, so the book below empties both the
        // human's and the CPU's hands.
        m.cardsDealtCount = 52;
        Ask(0);
        WaitUntil(() => m.gameState == "Transitioning Out");
        WaitUntil(() => LastScene == "Results", 2);
        Assert.True(m.fadeToWhite.alpha >= 1);
        // The final names and scores must reach the results scene through these static arrays.
        Assert.Equal(new[] { "Player 1", "CPU 1" }, ResultsScreenScript.names);
        Assert.Equal(new[] { 1, 0 }, ResultsScreenScript.scores);
    }

    [Fact]
    public void Results()
    {
        ResultsScreenScript.names = new[] { "Player 1", "CPU 1" };
        ResultsScreenScript.scores = new[] { 3, 1 };
        Load("Results");
        Assert.Contains("Canvas/Name 1: Player 1", Output);
        Assert.Contains("Canvas/Name 2: CPU 1", Output);
        Run("wait 5");
        Rigidbody[] markers = Engine.objects.Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null).ToArray();
        // Four markers are expected, the total of the two scores (3 + 1) here.
        Assert.Equal(4, markers.Length);
        Run("wait 2");
        Assert.All(markers, r => Assert.True(r.velocity.magnitude > 0));
        Assert.Contains("Canvas/Final Text: CONGRATS Player 1 / YOU WIN!!", Output);
        Assert.True(Find<ParticleSystem>("Particles").isPlaying);
        Run("wait 4");
        // The Leave button must be fully faded in before the click, which is expected to return to
        // the Main Menu.
        Assert.True(Find<CanvasGroup>("Canvas/Leave").alpha >= 0.99f);
        Run("click Canvas/Leave");
        Assert.Equal("Main Menu", LastScene);
    }

    [Fact]
    public void InGameMenu()
    {
        Load("Game");
        Run("click Canvas/Menu Icon", "wait 1");
        // A blend weight of 100 and an x above -1 mean the menu icon and panel are open; 0 and
        // below -499 mean they are closed again.
        Assert.True(Find<SkinnedMeshRenderer>("Canvas/Menu Icon").GetBlendShapeWeight(0) >= 100);
        Assert.True(Find("Canvas/Menu Panel").transform.localPosition.x > -1);
        Run("click Canvas/Menu Icon", "wait 1");
        Assert.True(Find<SkinnedMeshRenderer>("Canvas/Menu Icon").GetBlendShapeWeight(0) <= 0);
        Assert.True(Find("Canvas/Menu Panel").transform.localPosition.x < -499);
        Run("click Canvas/Menu Panel/Main Menu");
        Assert.Equal("Main Menu", LastScene);
    }

    [Fact]
    public void AdGate()
    {
        ResultsScreenScript.names = new[] { "Player 1", "CPU 1" };
        ResultsScreenScript.scores = new[] { 1, 0 };
        Load("Game");
        // According to these checks, loading Game adds 2 to the counter and loading Results adds
        // 3: 0, 2, 5, and then 7 and 10.
        Assert.Equal(2, PlayerPrefs.GetInt("Ad Counter"));
        Load("Results");
        Assert.Equal(5, PlayerPrefs.GetInt("Ad Counter"));
        Load("Game");
        Load("Results");
        // The value must also be written to the prefs file, not only held in memory.
        Assert.Contains("Ad Counter=10", File.ReadAllText(PlayerPrefs.file));
        Run("click Canvas/Leave", "wait 0.05");
        // At 10, leaving the results is expected to open the Ad scene instead of the menu. The
        // Game menu's Main Menu button is expected to do the same.
        Assert.Equal("Ad", LastScene);
        Load("Game");
        Run("click Canvas/Menu Panel/Main Menu");
        Assert.Equal("Ad", LastScene);
        Run("click Ad/Watch");
        Assert.Equal("Main Menu", LastScene);
        // A watched ad leads on to the Main Menu and resets the counter.
        Assert.Equal(0, PlayerPrefs.GetInt("Ad Counter"));
    }

    [Fact]
    public void MenuDecorations()
    {
        Run("wait 1");
        GameObject bubble = Engine.objects.First(o => o.name == "Stream Bubble(Clone)");
        float y = bubble.transform.position.y;
        Run("wait 0.5");
        // Between 1 and 1.5 seconds, a stream bubble is expected to rise, and it is expected to be
        // destroyed within the next 2 seconds.
        Assert.True(bubble.transform.position.y > y);
        Run("wait 2");
        Assert.DoesNotContain(bubble, Engine.objects);
        GameObject popped = Engine.objects.Last(o => o.name == "Bubble(Clone)");
        float scale = popped.transform.localScale.x;
        Host.Click(popped);
        Run("wait 0.2");
        // A clicked bubble is expected to grow and fade within 0.2 seconds and to be gone 0.3
        // seconds later.
        Assert.True(popped.GetComponent<CanvasGroup>().alpha < 0.5f);
        Assert.True(popped.transform.localScale.x > scale);
        Run("wait 0.3");
        Assert.DoesNotContain(popped, Engine.objects);
        Run("click Menu/main menu/Play Online", "wait 2");
        Assert.True(Find("Menu/play online/Earth").transform.eulerAngles.z > 50);
        // The Earth's material alpha is expected to follow the panel's fade to two decimals.
        Assert.Equal(Find<CanvasGroup>("Menu/play online").alpha, Find<Renderer>("Menu/play online/Earth").material.color.a, 2);
        Run("show Online");
        Assert.DoesNotContain("Menu/play online/Online", Output);
    }
}
