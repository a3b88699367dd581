using UnityEngine;

// handles the behavior of humans
public class HumanBehavior : MonoBehaviour
{
    // the manager
    [HideInInspector]
    public ManagerScript m;

    private void Update()
    {
        
    }

    public void RequestCard()
    {
        // only request if a card has been dealt
        if (ManagerScript.inputtedCard != null)
        {
            // no more inputs
            m.gameState = "Player Request Card";

            StartCoroutine(m.PlayerRequestCard(1));
        }
    }

    public void DrawFromDeck()
    {
        // With the deck empty, drawing is allowed without a selected card.
        if (ManagerScript.inputtedCard != null || m.cardsDealtCount == 52)
        {
            // no more inputs
            m.gameState = "Drew from Deck";

            StartCoroutine(m.DrawFromDeck());
        }
    }
}
