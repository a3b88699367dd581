/*
 * Holds one player's name, whether they are human, their hand of cards and their book score.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player
{
    public string name;
    public bool isHumanPlayer;
    public List<Card> hand;
    public int score;

    public Player(string inputName, bool inputIsHumanPlayer)
    {
        name = inputName;
        isHumanPlayer = inputIsHumanPlayer;
    }
}
