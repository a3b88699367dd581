/*
 * Lists the four card suits, ordered Clubs, Diamonds, Hearts, Spades.
 */
using UnityEngine;

public enum Suit
{
    Clubs, Diamonds, Hearts, Spades
}
