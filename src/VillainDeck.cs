/*
 * A villain-specific Deck type that adds no members of its own.
 */
using UnityEngine;

public class VillainDeck : Deck
{
    
}
