using System;

/// <summary>
/// The effects of one result row of a conversation card (no, one, or two or more successes).
/// With choice set the player picks one of them; otherwise all apply, in order.
/// </summary>
public class ConversationCardEffects {
    public ConversationCardEffect[] effects = new ConversationCardEffect[0];
    public bool choice;

    /// <summary>
    /// True when an effect of the same kind and amount is in the list.
    /// </summary>
    public bool Contains(ConversationCardEffect effect) {
        return Array.Exists(effects, e => e.effect == effect.effect && e.num == effect.num);
    }

    public void AddEffect(ConversationCardEffect effect) {
        Array.Resize(ref effects, effects.Length + 1);
        effects[effects.Length - 1] = effect;
    }

    public void DeleteEffect(int index) {
        ConversationCardEffect[] rest = new ConversationCardEffect[effects.Length - 1];
        Array.Copy(effects, 0, rest, 0, index);
        Array.Copy(effects, index + 1, rest, index, effects.Length - index - 1);
        effects = rest;
    }
}
