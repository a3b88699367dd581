/*
 * Checks single rules of the game by setting a card layout directly, through Arrange, Label or the
 * public fields of the manager, the CPU logic and the results screen. Most tests then wait on
 * printed lines or on the state. The CPU's choice is read straight from ManagerScript.inputtedCard
 * after one RequestCard call, with no waiting.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The rules that the jobs rest on, each arranged with a known hand.
public class RuleTests : GameTest
{
    [Fact]
    public void CpuChoosesARememberedCardElseTheLongestWaitElseTheFaceItHoldsMost()
    {
        StartGame();
        ManagerScript m = Manager;
        AIBehavior ai = m.GetComponent<AIBehavior>();
        Player cpu = m.players[1];
        Card Choose(int remembered, params (int face, int wait)[] cards)
        {
            // Cards are relabelled from deckArray[20] onward, so suits cycle by position and no
            // two cards are the same card.
            cpu.hand = cards.Select((c, i) => Label(m.deckArray[20 + i], c.face, (Suit)(i % 4))).ToList();
            for (int i = 0; i < cards.Length; i++)
                cpu.hand[i].turnsSinceLastAsk = cards[i].wait;
            // Only the card at the remembered index is kept; -1 matches none, so nothing is
            // remembered.
            ai.susCards = cpu.hand.Where((c, i) => i == remembered).ToList();
            ai.RequestCard(cpu);
            return ManagerScript.inputtedCard;
        }

        // The remembered 9 wins, although the 2 has waited 5 turns to the 9's 1.
        Assert.Equal(9, Choose(1, (2, 5), (9, 1)).face);
        // With nothing remembered, the 5 wins because it has waited longest (7).
        Assert.Equal(5, Choose(-1, (2, 3), (5, 7), (9, 1)).face);
        // All cards have waited 4 turns, so the tie goes to 9, the only face held twice.
        Assert.Equal(9, Choose(-1, (2, 4), (9, 4), (4, 4), (9, 4)).face);
    }

    [Fact]
    public void BooksInAStartingHandAreScoredTwoInOneHand()
    {
        Load("Game");
        ManagerScript m = Manager;
        m.handSize = 8;
        // The 24 faces hold three full books (4s, 9s and 0s). The human is expected to score two,
        // the CPU one, and the CPU to end with 8 - 4 = 4 cards.
        int[] faces = { 4, 4, 4, 4, 9, 9, 9, 9, 6, 7, 8, 10, 11, 12, 6, 7, 0, 0, 0, 0, 1, 2, 3, 5 };
        for (int i = 0; i < faces.Length; i++)
            Label(m.deckArray[i], faces[i], (Suit)(i % 4));
        WaitUntil(() => m.gameState == "Waiting For Response");
        Assert.Equal(new[] { 2, 1 }, m.players.Select(p => p.score));
        Assert.Contains("Canvas/Player 1/Score Box/Score: 2", Output);
        Assert.Contains("Canvas/CPU 1/Score Box/Score: 1", Output);
        Assert.Equal(new[] { 8, 4 }, m.players.Select(p => p.hand.Count));
    }

    [Fact]
    public void HumanHandOverThirteenCardsStacksMatchingFaces()
    {
        StartGame();
        // Asking with hand[2], the face 1, takes the CPU's 1, so the hand grows from 15 to 16.
        Arrange(new[] { 0, 0, 1, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, new[] { 1, 6 });
        ManagerScript m = Manager;
        Ask(2);
        WaitUntil(() => m.players[0].hand.Count == 16);
        Run("wait 2");
        // Each face's cards are grouped by rounded slot. Every face must share one slot, and the
        // 13 faces must lie in 13 different columns.
        var slots = m.players[0].hand.GroupBy(c => c.face).Select(g => g.Select(c => (System.Math.Round(c.cardObject.transform.position.x, 2), System.Math.Round(c.cardObject.transform.position.y))).Distinct().ToArray()).ToArray();
        Assert.All(slots, s => Assert.Single(s));
        Assert.Equal(13, slots.Select(s => s[0]).Distinct().Count());
    }

    [Theory]
    [InlineData(5, true)]
    [InlineData(7, false)]
    public void DrawingTheAskedFaceGoesAgainElseTheTurnPasses(int drawn, bool goesAgain)
    {
        StartGame();
        // The drawn card is either 5, the face just asked for (shown as 6), or 7.
        Arrange(new[] { 5, 8 }, new[] { 2, 3 }, drawn);
        ManagerScript m = Manager;
        Ask(0);
        WaitUntil(() => m.gameState == "Draw From Deck");
        Host.Click(m.deckArray[m.cardsDealtCount].gameObject);
        // The loop stops at a second ASK (the human goes again) or a second HAVE ANY (the CPU's
        // turn).
        WaitUntil(() => Regex.Matches(Output, "Top: ASK").Count == 2 || Regex.Matches(Output, "Top: HAVE ANY").Count == 2, 10);
        Assert.Equal(goesAgain, Output.Contains("Top: YOU DREW A 6!") && Output.Contains("Bottom: Go Again!"));
        Assert.Equal(goesAgain, Regex.Matches(Output, "Top: ASK").Count == 2);
    }

    [Theory]
    [InlineData(1, 3, "CPU 1 WON... / MAYBE NEXT TIME...")]
    [InlineData(2, 2, "THE GAME ENDED / IN A TIE!")]
    public void ResultsNameTheLoserOrATie(int human, int cpu, string text)
    {
        ResultsScreenScript.names = new[] { "Player 1", "CPU 1" };
        ResultsScreenScript.scores = new[] { human, cpu };
        Load("Results");
        Run("wait 10");
        Assert.Contains("Canvas/Final Text: " + text, Output);
        Assert.False(Find<ParticleSystem>("Particles").isPlaying);
        // The grey overlay is expected only when the human loses; in a tie it stays below full.
        Assert.Equal(human < cpu, Find<CanvasGroup>("Canvas/Grey").alpha >= 1);
    }

    [Fact]
    public void FailedAdReloadsTheAdSceneWithItsError()
    {
        PlayerPrefs.SetInt("Ad Counter", 10);
        Load("Main Menu");
        Assert.Equal("Ad", LastScene);
        // A failed ad is expected to reload the Ad scene straight away, show its error, and keep
        // the counter at 10.
        Advertisement.nextResult = ShowResult.Failed;
        Run("click Ad/Watch", "wait 0.05");
        Assert.Equal("Ad", LastScene);
        Assert.Contains("scene: Ad\nscene: Ad", Output);
        Assert.True(Find("Ad/Error Message").activeSelf);
        Assert.Equal(10, PlayerPrefs.GetInt("Ad Counter"));
    }
}
