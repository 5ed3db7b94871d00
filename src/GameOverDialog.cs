/*
 * Shows the end-of-game dialog, with the ending text and a picture that matches how the game
 * ended. ShowDialog stores the mode and text, then runs the matching routine, which places a
 * texture in the child RawImage and calls the inherited ShowDialog to display the dialog. Most of
 * these routines yield one frame first, and the two Gonzalo routines are synchronous. ShowDialog
 * ends once the dialog is displayed, so callers wait for it to close by watching
 * activeInHierarchy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOverDialog : NotifyDialog
{
    /// <summary>
    /// Assigned to the child RawImage by the routines below, one texture for each kind of ending.
    /// </summary>
    public Texture gameWonMaleVillain;
    public Texture gameWonFemaleVillain;
    public Texture gameWonSpeedboatBomb;
    public Texture gameLostGeneric;
    public Texture gameLostBusEscape;
    public Texture gameLostArmoredCarEscape;
    public Texture gameLostHelicopterEscape;
    public Texture gameLostJetEscape;
    public Texture gameLostSecretPassageEscape;
    public Texture gameLostSpeedboatEscape;
    public Texture gameLostGonzaloCliff;
    public Texture gameLostGonzaloBorder;

    /// <summary>
    /// GameControl.GameOver treats both Won modes as wins on the stats screen. Only GameWon changes
    /// the music, the win tallies, the achievements and the consecutive-win flags.
    /// </summary>
    public enum DialogModes
    {
        GameWon,
        GameLost,
        GameLostSecretPassage,
        GameLostHostageLoss,
        GameLostGonzaloCliff,
        GameWonSpeedboat,
        GameLostGonzaloBorder
    }

    /// <summary>
    /// Written by ShowDialog before the routine runs, because GameWon reads it to choose the
    /// speedboat picture.
    /// </summary>
    public DialogModes mode;
    /// <summary>
    /// Must be set before ShowDialog or any image routine runs, since each of them that reads game
    /// state gets GameControl from this object.
    /// </summary>
    public GameObject gameControlGO = null;

    public IEnumerator GameWon()
    {
        // When mode is GameWonSpeedboat the speedboat image takes priority over the villain check.
        GameControl gameControl = gameControlGO.GetComponent<GameControl>();

        if (mode == DialogModes.GameWonSpeedboat)
        {
            GetComponentInChildren<RawImage>().texture = gameWonSpeedboatBomb;
        }
        else if (gameControl.activeVillain == GameSettings.VillainIds.Donna && !gameControl.IsAbductorEliminated()) // Special case until the abductor is eliminated for Donna...
        {
            GetComponentInChildren<RawImage>().texture = gameWonFemaleVillain;
        }
        else
        {
            GetComponentInChildren<RawImage>().texture = gameWonMaleVillain;
        }
        
        yield return null;

        ShowDialog();
    }

    /// <summary>
    /// The first conceded escape demand, checked in the order armored car, bus, helicopter, jet,
    /// speedboat, decides the image. If none was conceded, the generic loss picture is used.
    /// </summary>
    public IEnumerator GameLost()
    {
        GameControl gameControl = gameControlGO.GetComponent<GameControl>();

        // Figure out if it was an transport demand
        if (gameControl.escapeDemandArmoredCarConceded)
        {
            GetComponentInChildren<RawImage>().texture = gameLostArmoredCarEscape;
        }
        else if (gameControl.escapeDemandBusConceded)
        {
            GetComponentInChildren<RawImage>().texture = gameLostBusEscape;
        }
        else if (gameControl.escapeDemandHelicopterConceded)
        {
            GetComponentInChildren<RawImage>().texture = gameLostHelicopterEscape;
        }
        else if (gameControl.escapeDemandJetConceded)
        {
            GetComponentInChildren<RawImage>().texture = gameLostJetEscape;
        }
        else if (gameControl.escapeDemandSpeedboatConceded)
        {
            GetComponentInChildren<RawImage>().texture = gameLostSpeedboatEscape;
        }
        else
        {
            GetComponentInChildren<RawImage>().texture = gameLostGeneric;
        }

        yield return null;

        ShowDialog();
    }

    /// <summary>
    /// Uses a fixed image that does not depend on game state, then waits one frame before showing.
    /// </summary>
    public IEnumerator GameLostSecretPassage()
    {
        GetComponentInChildren<RawImage>().texture = gameLostSecretPassageEscape;
        yield return null;
        ShowDialog();
    }

    public IEnumerator GameLostHostageLoss()
    {
        GetComponentInChildren<RawImage>().texture = gameLostGeneric;
        yield return null;
        ShowDialog();
    }

    /// <summary>
    /// The Gonzalo endings show the dialog in the same frame, and the switch in ShowDialog yields
    /// one frame after them.
    /// </summary>
    public void GameLostGonzaloCliff()
    {
        GetComponentInChildren<RawImage>().texture = gameLostGonzaloCliff;
        ShowDialog();
    }

    public void GameLostGonzaloBorder()
    {
        GetComponentInChildren<RawImage>().texture = gameLostGonzaloBorder;
        ShowDialog();
    }

    /// <summary>
    /// Sets the text and mode, then runs the matching image routine on GameControl and waits for
    /// it, so this ends once the dialog is shown; callers poll activeInHierarchy to wait for it to
    /// close.
    /// </summary>
    public IEnumerator ShowDialog(DialogModes mode, string text)
    {
        Debug.Log("Executing GameOverDialog.ShowDIalog()");

        GameControl gameControl = gameControlGO.GetComponent<GameControl>();

        this.mode = mode;

        GetComponentInChildren<Text>().text = text;

        switch (this.mode)
        {
            case DialogModes.GameWon:
                // The routine is started on GameControl's behaviour, so it belongs to that object
                // rather than to this dialog.
                yield return gameControl.StartCoroutine(GameWon());
                break;

            case DialogModes.GameWonSpeedboat:
                yield return gameControl.StartCoroutine(GameWon());
                break;

            case DialogModes.GameLost:
                yield return gameControl.StartCoroutine(GameLost());
                break;

            case DialogModes.GameLostSecretPassage:
                yield return gameControl.StartCoroutine(GameLostSecretPassage());
                break;

            case DialogModes.GameLostHostageLoss:
                yield return gameControl.StartCoroutine(GameLostHostageLoss());
                break;

            case DialogModes.GameLostGonzaloCliff:
                GameLostGonzaloCliff();
                yield return null;
                break;

            case DialogModes.GameLostGonzaloBorder:
                GameLostGonzaloBorder();
                yield return null;
                break;

            default:
                break;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Awake runs once, so the 1.5 scale is applied a single time on devices that IsTablet does
        // not report as tablets.
        if (!CameraControl.IsTablet() )
        {
            gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
    }
}
