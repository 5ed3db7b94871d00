using UnityEngine.UI;

/// <summary>
/// Warns that Connor's limit of four conversation cards a conversation is near or reached.
/// Cards discarded to convert 4s or to reroll count toward the limit.
/// </summary>
public class ConnorWarningNotify : NotifyDialog {
    public enum DialogModes { NoConvert, NoReroll, NoConversation };

    public void ShowDialog(DialogModes mode) {
        ShowDialog();
        string text = "Connor is losing patience.\n\n";
        switch (mode) {
            case DialogModes.NoConvert:
                text += "You may play at most 4 conversation cards this conversation. Cards discarded to convert a 4 count toward the limit.";
                break;
            case DialogModes.NoReroll:
                text += "You have played 3 conversation cards. A card discarded to reroll will be your last one this conversation.";
                break;
            case DialogModes.NoConversation:
                text += "You have played 4 conversation cards. Connor will not listen to any more this conversation.";
                break;
        }
        GetComponentInChildren<Text>().text = text;
    }
}
