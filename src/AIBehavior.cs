using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// handles the behavior of AIs
public class AIBehavior : MonoBehaviour
{
    // the manager
    [HideInInspector]
    public ManagerScript m;

    // tracks the current request player
    public Player p;

    // visible cards, like when the player left cards in their hand in the deck and the card got cycled to the top
    public List<Card> susCards;

    private void Start()
    {
        // create a new list
        susCards = new List<Card>();
    }

    private void Update()
    {
        
    }

    // we need to request a card
    public void RequestCard(Player player)
    {
        // save the current requesting ai
        p = player;

        // Setting the state first blocks other input while the choice coroutine waits.
        m.gameState = "Player Request Card";

        StartCoroutine(ChooseCard());
    }

    IEnumerator ChooseCard()
    {
        Card chosenCard = null;

        bool foundCard = false;

        List<Card> filteredCards = new List<Card>();
        List<Card> filteredCards2 = new List<Card>();

        List<int> highestCardCountFaces = new List<int>();

        int longestAskTime = 0;

        // Indexed by face, 0 to 12, matching the range Card gives faces.
        int[] cardCounts = new int[13];

        // debug
        foreach (var c in p.hand)
        {
            print(c.face + ", " + c.turnsSinceLastAsk);
        }

        // method 1: if a card turned up after we cycled that card to the bottom
        foreach (var c in susCards)
        {
            // Every match overwrites the last, so the latest visible card still in hand wins.
            if (p.hand.Contains(c))
            {
                chosenCard = c;
                foundCard = true;

                print("FOUND YOU!");
            }
        }

        if (!foundCard)
        {
            // method 2: choose the card you've lasted asked for the longest
            // first get the longest ask time
            for (int i = 0; i < p.hand.Count; i++)
            {
                // Starts at 0, so an empty hand leaves longestAskTime at 0 and filteredCards
                // empty, which makes filteredCards2[a] throw below.
                longestAskTime = Mathf.Max(longestAskTime, p.hand[i].turnsSinceLastAsk);
            }

            print("longestAskTime: " + longestAskTime);

            // then get all the cards that have that ask time
            for (int i = 0; i < p.hand.Count; i++)
            {
                if (p.hand[i].turnsSinceLastAsk == longestAskTime)
                {
                    filteredCards.Add(p.hand[i]);
                }
            }

            // if there's only one card with the ask time, choose it
            if (filteredCards.Count == 1)
            {
                chosenCard = filteredCards[0];

                foundCard = true;

                print("by method 2");
            }
        }

        if (!foundCard)
        {
            // method 3: if there's more than one card with the same longest ask time, count the cards and choose from the highest card counts
            // count the filtered cards
            for (int i = 0; i < filteredCards.Count; i++)
            {
                // Only tied cards are counted, so a face held twice outranks faces held once among
                // them.
                cardCounts[filteredCards[i].face]++;
            }

            // get the highest card count
            int highestCardCount = Mathf.Max(cardCounts);

            // get the faces to filter with
            for (int i = 0; i < 13; i++)
            {
                if (cardCounts[i] == highestCardCount)
                {
                    highestCardCountFaces.Add(i);
                }
            }

            // filter the filtered cards now 
            for (int i = 0; i < filteredCards.Count; i++)
            {
                if (highestCardCountFaces.Contains(filteredCards[i].face))
                {
                    filteredCards2.Add(filteredCards[i]);
                }
            }

            // choose a random card now
            int a = Random.Range(0, filteredCards2.Count);

            // debug for below
            print("filtered1: " + filteredCards.Count + ", filtered2: " + filteredCards2.Count);

            foreach (var b in highestCardCountFaces)
            {
                print(b + " has highestCardCount");
            }

            for (int i = 0; i < filteredCards2.Count; i++)
            {
                print(filteredCards2[i].face + " of " + filteredCards2[i].suit);
            }

            // set it
            chosenCard = filteredCards2[a];
        }

        print("chose: " + chosenCard.face + " of " + chosenCard.suit);

        ManagerScript.inputtedCard = chosenCard;

        foreach (var c in p.hand)
        {
            // every card increases by 1...
            c.turnsSinceLastAsk += 1;

            // ...except the chosen one
            if (c.face == chosenCard.face)
            {
                c.turnsSinceLastAsk = 0;

                print("RESETTING " + chosenCard.face + " (" + c.face + ", " + chosenCard.face + ")");
            }
        }

        // The pause gives the request a visible thinking time before the manager resolves it.
        yield return new WaitForSeconds(1.6f);

        StartCoroutine(m.PlayerRequestCard(0));
    }

    public void DrawFromDeck()
    {
        m.gameState = "Drew from Deck";

        StartCoroutine(PullCard());
    }

    IEnumerator PullCard()
    {
        // Once all 52 cards are dealt, inputtedCard keeps its earlier value and the manager still
        // handles the draw.
        if (m.cardsDealtCount < 52)
        {
            // choose the next card in the deck
            ManagerScript.inputtedCard = m.deckArray[m.cardsDealtCount].card;
        }

        // Longer than the request pause, matching the slower draw animation.
        yield return new WaitForSeconds(2.8f);

        StartCoroutine(m.DrawFromDeck());
    }
}
