/*
 * A card whose play result is chosen by its effect value.
 */
using UnityEngine;

public class PivotalEventCard : Card {
  public PivotalEventEffects effect;

  public enum PivotalEventEffects {
    ISeeYou, 
    NotBuyingIt, 
    HumanShield, 
    ChangePlans, 
    LastChance,
    GetToPoint,
    LittleTricks,
    GetOutOfHere,
  };
}
