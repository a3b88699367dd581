using UnityEngine;

// the card object.
public class Card
{
    // the face and the suit
    public int face;
    public Suit suit;

    // the parent card object
    public CardObject cardObject;

    // used to compute the AI's choice of card
    public int turnsSinceLastAsk;

    //
    // constructor one (for setting in the cutting deck and cycling functions)
    //

    public Card(int inputFace, Suit inputSuit)
    {
        face = inputFace;

        suit = inputSuit;

        // 1000 puts a new card ahead of any asked card in the AI's longest-wait rule.
        turnsSinceLastAsk = 1000;
    }

    //
    // constructor two (for choosing a random card in the shuffling deck)
    //

    public Card()
    {
        // choose random face
        int tempFace = Random.Range(0, 13);

        // random suit
        int tempSuit = Random.Range(0, 4);

        // if this combination of suit and face has been chosen, choose another until we find one that doesn't overlap
        while (ManagerScript.cardChosen[tempFace][tempSuit])
        {
            // go up a number...
            tempFace++;

            // ...reset if necessary...
            if (tempFace > 12)
            {
                tempFace = 0;

                // ...and go up a suit
                tempSuit++;

                // reset suit if necessary. doing "% 4" makes this more concise than what it was prior (let i = 0)
                tempSuit %= 4;
            }
        }

        face = tempFace;

        suit = (Suit)tempSuit;

        // this combination has now been accounted for
        ManagerScript.cardChosen[tempFace][tempSuit] = true;

        turnsSinceLastAsk = 1000;
    }

    // convert face int to a string
    // there's probably a better way to do this...
    public string FaceToString()
    {
        switch (face)
        {
            // 0
            case 0:
                return "Ace";

            // 1...
            case 1:
                return "2";
            case 2:
                return "3";
            case 3:
                return "4";
            case 4:
                return "5";
            case 5:
                return "6";
            case 6:
                return "7";
            case 7:
                return "8";
            case 8:
                return "9";

            // 9
            case 9:
                return "10";

            // 10
            case 10:
                return "Jack";

            // 11
            case 11:
                return "Queen";

            // 12
            case 12:
                return "King";

            default:
                return "Unknown: " + face; // this shouldn't happen!
        }
    }

    // this is for the event that we need to insert an A or AN into a string
    public string AOrAnCheck()
    {
        // only an Ace and an 8 take "an"
        return face == 0 || face == 7 ? "N" : string.Empty;
    }
}
