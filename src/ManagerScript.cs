using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManagerScript : MonoBehaviour
{
    private bool ready = false;
    public string gameState = "Dealing";
    public static Texture[][] cardImages;
    public static bool[][] cardChosen;
    public static Card inputtedCard = null;
    private Card wantedCard;
    public GameObject cardPrefab;
    public Transform deckTransform, cardParentTransform;
    public Player[] players;
    public Transform[][] cardAnchors;
    public int handSize;
    private int playerCount = 2;
    private int currentPlayer;
    private bool[] dealtCards, dealingCards;
    private bool finishedDealingCards;
    private int[] clumpBaseIndices, clumpCardCount;
    public int cardsDealtCount;
    public CardObject[] deckArray;
    public MessageScript messageScript;
    private HumanBehavior humanBehavior;
    private AIBehavior aiBehavior;
    private ShakeCameraScript shakeCameraScript;
    private bool started;
    public Transform screenCanvas;
    public Text[] playerNameTexts, playerScoreTexts;
    private Animation[] scoreHighlights;
    public CanvasGroup fadeToWhite;

    private void Awake() 
    {
        // Adds 2 to the counter that ChangeScene compares against 10 before loading the "Ad"
        // scene; the results screen adds 3 more.
        PlayerPrefs.SetInt("Ad Counter", PlayerPrefs.GetInt("Ad Counter") + 2);

        //sets all fields to new instances
        inputtedCard = null;
        // The static arrays are rebuilt on every scene load so that nothing from a previous game
        // carries over.
        cardImages = new Texture[13][];
        cardChosen = new bool[13][];
        deckArray = new CardObject[52];
        players = new Player[playerCount];
        cardAnchors = new Transform[playerCount][];
        dealtCards = new bool[playerCount];
        dealingCards = new bool[playerCount];
        playerNameTexts = new Text[playerCount];
        playerScoreTexts = new Text[playerCount];
        scoreHighlights = new Animation[playerCount];

        //instantiates card images
        for (int i = 0; i < 13; i++)
        {
            cardImages[i] = new Texture[4];
            cardChosen[i] = new bool[4];

            for (int j = 0; j < 4; j++)
            {
                // Textures load by the resource name "face-suit", for example "3-1"; faces run 0
                // to 12 and suits 0 to 3.
                cardImages[i][j] = (Texture)Resources.Load(i + "-" + j);
            }
        }
        //makes deckArray cardPrefab instances
        for (int i = 0; i < 52; i++)
        {
            // Each card sits 0.01 higher than the one after it, so index 0 is on top of the stack
            // and cardsDealtCount always points at the next card to draw.
            deckArray[i] = Instantiate(cardPrefab, new Vector3(deckTransform.position.x, deckTransform.position.y + (52 - i) * 0.01f, deckTransform.position.z), deckTransform.rotation, deckTransform).GetComponent<CardObject>();
            deckArray[i].card.cardObject = deckArray[i];
            // Render queue falls with the index, 2000 for card 0 down to 1949 for card 51, so
            // cards higher in the stack draw over the ones beneath them.
            deckArray[i].mat2.renderQueue = 2000 - i;
        }
    }

    /// <summary>
    /// Must run before Update does anything, since Update returns early until ready is set at the
    /// end of this method.
    /// </summary>
    public void GetReady()
    {
        //gets behaviors
        humanBehavior = GetComponent<HumanBehavior>();
        humanBehavior.m = this;

        aiBehavior = GetComponent<AIBehavior>();
        aiBehavior.m = this;

        shakeCameraScript = GetComponent<ShakeCameraScript>();

        //initializes a variety of field values 
        clumpBaseIndices = new int[13];
        clumpCardCount = new int[13];

        //go through each player
        for (int i = 0; i < playerCount; i++)
        {
            //gets texts
            players[i] = new Player(i == 0 ? "Player 1" : "CPU " + i, i == 0);

            // The canvas child at index i + 1 belongs to player i; the score Text is nested two
            // levels below it.
            playerNameTexts[i] = screenCanvas.GetChild(i + 1).GetComponent<Text>();
            playerScoreTexts[i] = screenCanvas.GetChild(i + 1).GetChild(0).GetChild(0).GetComponent<Text>();

            playerNameTexts[i].text = players[i].name;

            // Highlight animations sit on children i + 2 of this object.
            scoreHighlights[i] = transform.GetChild(i + 2).GetComponent<Animation>();

            // Sets the highlight's normalizedTime to 1 so it starts at its end pose instead of
            // playing when the scene opens.
            scoreHighlights[i]["Big Highlight|Highlight"].normalizedTime = 1;

            //gets card anchors
            cardAnchors[i] = new Transform[4];

            // Four anchors per player: 0 and 1 bound the bottom row of cards, 2 and 3 the top row.
            for (int j = 0; j < 4; j++)
            {
                cardAnchors[i][j] = cardParentTransform.GetChild(i + 1).GetChild(j);
            }

            // handSize is only the starting capacity; the hand grows freely as cards are taken or
            // drawn.
            players[i].hand = new List<Card>(handSize);
        }
        ready = true;
    }

    void Update()
    {
        // Nothing runs until GetReady has wired up the behaviours and the UI.
        if (!ready)
            return;

        if (gameState == "Dealing")
        {
            DealLogic();
            return;
        }
        if (gameState == "Asking For Card")
        {
            //if every player has an empty hand
            if (cardsDealtCount == 52)
            {
                // The game ends only when the deck is used up and every hand is empty; a single
                // non-empty hand breaks out of the check early.
                for (int i = 0; i < playerCount; i++)
                {
                    //for each player check if they have a non-0 card hand
                    if (players[i].hand.Count > 0)
                        break;

                    if (i == playerCount - 1)
                    {
                        //change scene
                        gameState = "Transitioning Out";

                        // Names and scores go into static fields because that is the only way the
                        // Results scene receives them.
                        ResultsScreenScript.names = new string[playerCount];
                        ResultsScreenScript.scores = new int[playerCount];

                        for(int j = 0; j < playerCount; j++)
                        {
                            ResultsScreenScript.names[j] = players[j].name;
                            ResultsScreenScript.scores[j] = players[j].score;
                        }
                        break;
                    }
                }
            }

            if (gameState == "Transitioning Out")
                return;

            // Only the human gets the prompt and touchable cards; the AI's turn is driven from the
            // "Waiting For Response" branch.
            if (currentPlayer == 0)
            {
                //show a message that says its your turn
                StartCoroutine(ShowMessage("ASK", "For a Card", 0, true));

                for (int i = 0; i < players[0].hand.Count; i++)
                {
                    players[0].hand[i].cardObject.SetTouchable(true);
                }
            }
            // Changing the state right away keeps this setup from running again on the next frame
            // while the behaviour waits for input.
            gameState = "Waiting For Response";

        }
        if (gameState == "Waiting For Response")
        {
            if (players[currentPlayer].isHumanPlayer)
            {
                humanBehavior.RequestCard();
            }
            else
            {
                aiBehavior.RequestCard(players[currentPlayer]);
            }
        }
        if (gameState == "Draw From Deck")
        {
            if (players[currentPlayer].isHumanPlayer)
            {
                humanBehavior.DrawFromDeck();
            }
            else
            {
                aiBehavior.DrawFromDeck();
            }
        }
        if (gameState == "Transitioning Out")
        {
            // Loading starts only once the fade has reached full white; alpha rises by 1 per
            // second, so the fade takes about one second.
            if (fadeToWhite.alpha >= 1)
            {
                SceneManager.LoadScene("Results");
            }
            fadeToWhite.alpha += 1 * Time.deltaTime;
        }
    }

    // handles what the dealing state does every frame
    private void DealLogic()
    {
        //for each player
        for (int i = 0; i < playerCount; i++)
        {
            //if the player hasn't yet been dealt cards
            if (!dealtCards[i])
            {
                //if the player isn't already being dealt cards
                if (!dealingCards[i])
                {
                    //allow the player to be dealt cards
                    dealingCards[i] = true;

                    // Cards are taken in deck order, so with handSize 7 player 0 gets cards 0 to 6
                    // and player 1 gets cards 7 to 13.
                    for (int j = 0; j < handSize; j++)
                    {
                        //adds the next card in the deck into the player's hand
                        players[i].hand.Add(deckArray[cardsDealtCount].card);
                        cardsDealtCount++;
                    }
                    //arranges cards in corresponding positions
                    StartCoroutine(OrganizeCards(players[i], i, true));
                }
                // Only one player is dealt at a time: the loop stops at the first player not yet
                // finished and waits for that player's OrganizeCards coroutine.
                break;
            }
            //if all players have been dealt cards, prepare to move to next section
            if (i == playerCount - 1)
            {
                // Reaching the last index means every earlier player has dealtCards set, so play
                // begins with the human.
                currentPlayer = 0;
                gameState = "Asking For Card";
            }
        }
    }

    private IEnumerator OrganizeCards(Player p, int playerIndex, bool dealing)
    {
        int cardsInHand = p.hand.Count;
        int clumpCount = 0;
        int clumpDownShift = 0;

        //sets clumpBaseIndices to -1
        for (int i = 0; i < 13; i++)
        {
            clumpBaseIndices[i] = -1;
        }

        // First pass: counts the distinct faces in the hand. An entry rises from -1 to 0 the first
        // time its face appears.
        for (int i = 0; i < cardsInHand; i++)
        {
            //increments the point at the current card's face
            clumpBaseIndices[p.hand[i].face]++;

            if (clumpBaseIndices[p.hand[i].face] == 0)
            {
                clumpCount++;
            }
        }

        // Resets both arrays for the second pass, where clumpBaseIndices holds each face's slot
        // position instead of a count.
        for (int i = 0; i < 13; i++)
        {
            clumpBaseIndices[i] = -1;
            clumpCardCount[i] = 0;
        }
        Debug.Log("Reset Clump Counts");

        //if there are more cards than faces, and it's player 1's hand
        bool clumping = cardsInHand > 13 && playerIndex == 0;

        // Once the human holds more than 13 cards, matching faces stack on a single slot; with 15
        // cards across 9 faces, only 9 slots are laid out.
        if (clumping)
        {
            cardsInHand = clumpCount;
        }

        //card count on bottom anchors
        int bottomCardCount = cardsInHand / 2 + 1;
        //card count on top anchors
        int topCardCount = bottomCardCount - (cardsInHand % 2 == 1 ? 1 : 2);

        // loops through each card in the player's hand
        for (int cardIndex = 0; cardIndex < p.hand.Count; cardIndex++)
        {            
            int clumpIndex;
            if (!clumping)
            {
                clumpIndex = -1;
            }
            else
            {
                //will now count the index as if there is one card per face
                clumpIndex = cardIndex;
                
                //if this card's face has appeared before in the hand
                if (clumpBaseIndices[p.hand[cardIndex].face] > -1)
                {
                    // Later cards of a face that is already placed reuse that face's slot. Each
                    // such duplicate moves the slots of the faces that follow it back by one.
                    clumpDownShift++;
                    clumpIndex = clumpBaseIndices[p.hand[cardIndex].face];
                }
                else
                {
                    //maps the clumped card to its global positon
                    clumpIndex -= clumpDownShift;

                    clumpBaseIndices[p.hand[cardIndex].face] = clumpIndex;
                }

                // Depth within the stack, used to offset this card from the others on the same
                // slot.
                clumpCardCount[p.hand[cardIndex].face]++;
            }
            PositionCardInHand(p, playerIndex, cardIndex, cardsInHand, bottomCardCount, topCardCount, clumpIndex);


            // Cards move one at a time during the deal, half a second apart; any other reorganize
            // happens instantly.
            yield return new WaitForSeconds(dealing ? 0.5f : 0f);
        }

        if (dealing)
        {
            // Checks currentPlayer rather than playerIndex; players are dealt in order and
            // currentPlayer goes up by one after each, so during the deal the two match.
            yield return StartCoroutine(CheckForBook(true, currentPlayer));

            currentPlayer++;
            dealingCards[playerIndex] = false;
            dealtCards[playerIndex] = true;
        }
    }
    //handles the movement of a given card to fit within its player's hand
    private void PositionCardInHand(Player p, int playerIndex, int cardIndex, int cardsInHand, int bottomCardCount, int topCardCount, int clumpIndex)
    {
        // A clumpIndex of -1 means no clumping, so the card's own index in the hand is its slot.
        if(clumpIndex < 0)
        {
            clumpIndex = cardIndex;
        }

        //run anchors (0 or 1) - bottom is 0 top is 1
        int runAnchor = clumpIndex <= cardsInHand / 2 ? 0 : 1;

        //run index (on the run anchors)
        int runIndex = clumpIndex;

        // Top-row slots are counted from zero: slot 5 with bottomCardCount 4 becomes position 1 on
        // the top row.
        runIndex -= runAnchor == 1 ? bottomCardCount : 0;

        //card count on the current run anchors
        int currentCardCount = runAnchor == 0 ? bottomCardCount : topCardCount;

        Vector3 cardFinalPosition;

        //if there's only one card
        if (currentCardCount == 1)
        {
            cardFinalPosition = Vector3.Lerp(cardAnchors[playerIndex][runAnchor * 2].position, cardAnchors[playerIndex][runAnchor * 2 + 1].position, 0.5f);
        }
        //if there's only two cards but they're on the bottom one
        else if(currentCardCount == 2 && runAnchor == 0)
        {
            // Two cards on the bottom row sit at 0.33 and 0.66 between the anchors rather than at
            // the very ends.
            cardFinalPosition = Vector3.Lerp(cardAnchors[playerIndex][runAnchor * 2].position, cardAnchors[playerIndex][runAnchor * 2 + 1].position, 0.33f * (runIndex + 1));
        }
        else
        {
            // Spreads the cards evenly from anchor to anchor; a row of 3 lands at 0, 0.5 and 1.
            cardFinalPosition = Vector3.Lerp(cardAnchors[playerIndex][runAnchor * 2].position, cardAnchors[playerIndex][runAnchor * 2 + 1].position, (float)(runIndex) / (currentCardCount - 1));
        }

        //the deeper they are looking from the top of the clump, they go down
        cardFinalPosition = new Vector3(cardFinalPosition.x, cardFinalPosition.y + 0.001f * clumpCardCount[p.hand[cardIndex].face] + 0.003f * clumpIndex, cardFinalPosition.z - 0.14f * (playerIndex == 0 ? clumpCardCount[p.hand[cardIndex].face] : 0) + (p.hand.Count > 7 ? 0.15f : 0));

        // Hands over 7 cards shrink to 0.8 scale. The value clumpIndex*10 + stack depth sets the
        // card's ordering in the Transform call.
        StartCoroutine(p.hand[cardIndex].cardObject.Transform(1, 0.15f, cardFinalPosition, cardAnchors[playerIndex][0].eulerAngles, Vector3.one * (p.hand.Count <= 7 ? 1 : 0.8f), clumpIndex * 10 + clumpCardCount[p.hand[cardIndex].face], playerIndex == 0));
    }

    //shows the message on the message board
    private IEnumerator ShowMessage(string topText, string bottomText, float showTime, bool persistant)
    {

        // Resets the board first so a new message always starts from the hidden state, even if an
        // earlier one was still on screen.
        messageScript.ResetState();

        messageScript.SetText(topText, bottomText);

        messageScript.state = 1;

        // A persistent message stays up until other code sets state to 2.
        if (!persistant)
        {
            yield return new WaitForSeconds(showTime);
            messageScript.state = 2;
        }
    }

    //asks player for a card
    public IEnumerator PlayerRequestCard(int targetPlayerIndex)
    {
        int targetCardCount = 0, i = 0;

        List<Card> matchedCards = new List<Card>();

        // The request is kept in wantedCard because inputtedCard is cleared below and later reused
        // for the card drawn from the deck.
        wantedCard = inputtedCard;

        //for player 1
        if (currentPlayer == 0)
        {
            for (i = 0; i < players[0].hand.Count; i++)
            {
                players[0].hand[i].cardObject.SetTouchable(false);
            }
        }

        //get rid of check mark on message board
        messageScript.state = 2;

        yield return new WaitForSeconds(0.7f);

        // The message texts use rich-text color tags.
        StartCoroutine(ShowMessage("HAVE ANY <color=#C63D2E>" + inputtedCard.FaceToString().ToUpper() + "</color>s?", "Says " + players[currentPlayer].name, 2.5f, false));

        yield return new WaitForSeconds(3.5f);

        //for each card that is the face
        targetCardCount = 0;

        for(i = 0; i < players[targetPlayerIndex].hand.Count; i++)
        {
            if(players[targetPlayerIndex].hand[i].face == inputtedCard.face)
            {
                targetCardCount++;
                matchedCards.Add(players[targetPlayerIndex].hand[i]);
            }
        }

        //used for the AI's memory
        //if the target asked the AI
        if(targetPlayerIndex == 1)
        {
            // If the AI is the one asked, the face it was asked for goes into susCards.
            aiBehavior.susCards.Add(inputtedCard);
        }
        //if the AI asked the target
        else
        {
            //if they got what they asked for
            if(targetCardCount > 0 && aiBehavior.susCards.Contains(inputtedCard))
            {
                aiBehavior.susCards.Remove(inputtedCard);
            }

            // Runs when the AI is the one asking. LastIndexOf requires the asked card to be in the
            // AI's own hand.
            aiBehavior.p.hand[aiBehavior.p.hand.LastIndexOf(inputtedCard)].turnsSinceLastAsk = 0;
        }

        if (targetCardCount == 0)
        {
            //go fishing
            StartCoroutine(ShowMessage("GO FISH!", "Says " + players[targetPlayerIndex].name, 2.5f, false));

            inputtedCard = null;

            // If the deck is empty the fish cannot happen, so the turn passes on after the message
            // has played.
            if (cardsDealtCount < 52)
            {
                //if its the human's turn, make the top of the deck touchable
                if (currentPlayer == 0)
                {
                    // Only the top card of the deck is made touchable for the human to draw.
                    deckArray[cardsDealtCount].SetTouchable(true);
                }

                gameState = "Draw From Deck";
            }
            else
            {
                yield return new WaitForSeconds(3.5f);

                //otherwise, move to next player
                currentPlayer = (currentPlayer + 1) % playerCount;
                gameState = "Asking For Card";
            }
        }
        else
        {
            StartCoroutine(ShowMessage("YOU " + (currentPlayer == 0 ? "GOT" : "LOST") + " <color=#CDC55A>" + targetCardCount.ToString() + "</color> " + inputtedCard.FaceToString().ToUpper() + (targetCardCount == 1 ? string.Empty : "s") + "!", (currentPlayer == 0 ? "From " + players[targetPlayerIndex].name : "To " + players[currentPlayer].name), 2, false));
            inputtedCard = null;

            yield return new WaitForSeconds(0.7f);

            //move the card(s) to the hands
            for (i = 0; i < matchedCards.Count; i++)
            {
                // The matched cards were gathered in a separate list first, so the target's hand
                // is not changed while it is being scanned.
                players[targetPlayerIndex].hand.Remove(matchedCards[i]);
                players[currentPlayer].hand.Add(matchedCards[i]);
                matchedCards[i].turnsSinceLastAsk = 0;
            }
            //removes the AIs suspicion for that card
            for(i = aiBehavior.susCards.Count - 1; i >= 0; i--)
            {
                // Clears the AI's suspicion for every entry of this face. matchedCards is never
                // empty here because at least one card matched.
                if(aiBehavior.susCards[i].face == matchedCards[0].face)
                {
                    aiBehavior.susCards.Remove(aiBehavior.susCards[i]);
                }
            }

            //organize both player's hands

            for (i = 0; i < playerCount; i++)
            {
                // Both hands are laid out one after the other, since both have changed.
                yield return StartCoroutine(OrganizeCards(players[i], i, false));
            }

            yield return new WaitForSeconds(2);

            // The book check runs before the empty-hand check, so the target is refilled only
            // after the asker has scored.
            yield return StartCoroutine(CheckForBook(false, currentPlayer));

            yield return StartCoroutine(CheckForEmptyHand(targetPlayerIndex));

            //move to next stage
            gameState = "Asking For Card";
        }
    }

    //player requests to draw from the deck
    public IEnumerator DrawFromDeck()
    {
        //get rid of check mark on message board
        messageScript.state = 2;

        //if there are no more cards, skip
        if (cardsDealtCount == 52)
        {
            // With no cards left the draw is skipped; currentPlayer is unchanged, so the same
            // player is asked to play again.
            gameState = "Asking For Card";
            yield return new WaitForSeconds(0.8f);
            yield break;
        }

        //add the top card of the deck to the hand, and reorganize it
        players[currentPlayer].hand.Add(inputtedCard);
        if(currentPlayer == 0)
        {
            //make the inputted card untouchable
            inputtedCard.cardObject.SetTouchable(false);
        }
        StartCoroutine(OrganizeCards(players[currentPlayer], currentPlayer, false));

        cardsDealtCount++;

        yield return new WaitForSeconds(0.5f);

        //if the drawn card is the one that was asked for
        if (wantedCard.face == inputtedCard.face)
        {
            yield return new WaitForSeconds(0.7f);
            if(currentPlayer == 0)
            {
                StartCoroutine(ShowMessage("YOU DREW A" + inputtedCard.AOrAnCheck() + " <color=#C63D2E>" + inputtedCard.FaceToString().ToUpper() + "</color>!", "Go Again!", 2.1f, false));
            }
            else
            {
                StartCoroutine(ShowMessage(players[currentPlayer].name + " DREW A" + inputtedCard.AOrAnCheck() + " <color=#C63D2E>" + inputtedCard.FaceToString().ToUpper() + "</color>!", "Go Again!", 2.1f, false));
            }
            yield return new WaitForSeconds(2.9f);
            //player went on a lucky streak!

            yield return StartCoroutine(CheckForBook(false, currentPlayer));
        }
        else
        {
            yield return StartCoroutine(CheckForBook(false, currentPlayer));
            //otherwise, move to next player
            currentPlayer = (currentPlayer + 1) % playerCount;
        }
        // Cleared last because the draw logic above reads inputtedCard until this point.
        gameState = "Asking For Card";
        inputtedCard = null;
    }
    //checks for books
    private IEnumerator CheckForBook(bool checkRecursively, int playerIndex)
    {
        int[] cardCounts = new int[13];
        int bookFace = -1;

        //reset the counts
        for (int i = 0; i < 13; i++)
        {
            cardCounts[i] = 0;
        }

        //count the number of cards of each face that a player has in their hand
        for (int i = 0; i < players[playerIndex].hand.Count; i++)
        {
            cardCounts[players[playerIndex].hand[i].face]++;

            // If two faces each reach four, only the last one found is removed in this pass;
            // checkRecursively can pick up the other.
            if (cardCounts[players[playerIndex].hand[i].face] >= 4)
            {
                bookFace = players[playerIndex].hand[i].face;
            }
        }

        //if there's no book, no need to use this method again, so return
        if (bookFace == -1)
        {
            yield break;
        }

        //remove the cards of the book from the hand
        for (int i = players[playerIndex].hand.Count - 1; i >= 0; i--)
        {
            if (players[playerIndex].hand[i].face == bookFace)
            {
                //sets all the card's textures to null
                players[playerIndex].hand[i].cardObject.mat.mainTexture = null;
                players[playerIndex].hand[i].cardObject.mat2.mainTexture = null;

                // The hand is changed across several frames while this runs, with waits between
                // removals.
                yield return new WaitForSeconds(0.05f);

                //deactivate the card and remove it from the player's hand
                players[playerIndex].hand[i].cardObject.gameObject.SetActive(false);
                players[playerIndex].hand.RemoveAt(i);

                shakeCameraScript.Shake(0.14f);

                yield return new WaitForSeconds(0.5f);
            }
            else { continue; }
        }

        //update the player's scores
        players[playerIndex].score += 1;

        playerScoreTexts[playerIndex].text = players[playerIndex].score.ToString();

        //reorganizes the player's cards
        StartCoroutine(OrganizeCards(players[playerIndex], playerIndex, false));

        scoreHighlights[playerIndex].Play();

        yield return new WaitForSeconds(0.5f);

        //allows this chain reaction to repeat if the player chains two books
        if (checkRecursively)
        {
            // Used only during the deal, where a starting hand could already hold more than one
            // book.
            yield return StartCoroutine(CheckForBook(true, playerIndex));
        }

        //check if the player's hand is empty, and if it is, refill it with the top cards of the deck
        yield return StartCoroutine(CheckForEmptyHand(playerIndex));
    }

    //checks if the player is out of cards, and if so deals them cards
    private IEnumerator CheckForEmptyHand(int playerIndex)
    {
        Debug.Log(players[playerIndex].hand.Count);
        //deal player more cards if it's empty
        if (players[playerIndex].hand.Count == 0)
        {
            // Refills at most handSize cards and stops early when the deck runs out.
            for (int i = 0; i < handSize; i++)
            {
                if (cardsDealtCount == 52)
                    break;

                players[playerIndex].hand.Add(deckArray[cardsDealtCount].card);

                StartCoroutine(OrganizeCards(players[playerIndex], playerIndex, false));

                //a short wait is needed to avoid duplicated cards
                yield return new WaitForSeconds(0.5f);

                // The count goes up only after the wait, so the same deck index stays current
                // during the layout started just above.
                cardsDealtCount++;
            }
        }

        // A refilled hand may already hold a book; CheckForBook calls back here after a book, so
        // the two keep alternating until no book is left.
        yield return StartCoroutine(CheckForBook(false, playerIndex));
    }

    public void ChangeScene(string sceneName)
    {
        // Once the counter reaches 10, the Ad scene loads in place of the requested scene.
        if (PlayerPrefs.GetInt("Ad Counter", 0) >= 10)
            SceneManager.LoadScene("Ad");
        else
            SceneManager.LoadScene(sceneName);
    }
}
