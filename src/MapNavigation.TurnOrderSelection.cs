/*
 * Runs the turn-order selection screen. ActivateChallengeButtons resets the counter and shows one
 * portrait button per active player, laid out for that player count. Each confirm call then
 * appends that player's colour to mChallengePlayerOrder, disables its button and increases
 * mChallengeNumeralCounter. The SetChallengePlayer methods only move the highlight (darkened
 * overlay plus numeral tag) among slots whose buttons are still enabled, so confirmed slots keep
 * theirs. When one slot is left, its auto-confirm coroutine is started; when all are confirmed,
 * the collected order goes to GameManager to start the turn. Slots are positional: slot N always
 * stands for ActivePlayers[N-1].
 */
using UnityEngine;
using System;
using NGameConstants;
using System.Linq;

public partial class MapNavigation : MonoBehaviour
{
    #region Challenge.
    /// <summary>
    /// Rebuilds the selection screen for the current ActivePlayers count. It must run before any
    /// confirm call, because the confirm methods read the counter and each button's enabled state
    /// that are set here.
    /// </summary>
    public void ActivateChallengeButtons()
    {
        ChallengeButtonsContainer.SetActive(true);

        // Counts confirmed slots. The confirm methods compare it with ActivePlayers.Count to spot
        // the last remaining pick and the final pick.
        mChallengeNumeralCounter = 0;
        // The random-order button is enabled for each new selection and is disabled in the confirm
        // methods only once every slot is confirmed.
        ChallengeRandomButton.isEnabled = true;

        // Reset all player infoes.
        ChallengePlayer1Sprite.gameObject.SetActive(false);
        ChallengePlayer2Sprite.gameObject.SetActive(false);
        ChallengePlayer3Sprite.gameObject.SetActive(false);
        ChallengePlayer4Sprite.gameObject.SetActive(false);

        // Only slots up to the player count are shown again below, so with two players slots 3 and
        // 4 stay hidden. The auto-confirm checks in the confirm methods use activeInHierarchy to
        // pass over those hidden slots.
        switch (GameManager.Instance.ActivePlayers.Count)
        {
            case 2:
                // Every visible slot gets the same reset: button enabled, darkened overlay off,
                // numeral tag emptied and its scale tween running. The slot therefore looks
                // unpicked and its tag pulses until it is confirmed.
                UIButton player1Button = ChallengePlayer1Sprite.GetComponent<UIButton>();
                UIButton player2Button = ChallengePlayer2Sprite.GetComponent<UIButton>();
                player1Button.isEnabled = true;
                player2Button.isEnabled = true;
                ChallengePlayer1Darker.enabled = false;
                ChallengePlayer2Darker.enabled = false;
                ChallengePlayer1NumeralTag.sprite2D = null;
                ChallengePlayer2NumeralTag.sprite2D = null;
                ChallengePlayer1NumeralTag.GetComponent<TweenScale>().enabled = true;
                ChallengePlayer2NumeralTag.GetComponent<TweenScale>().enabled = true;

                ChallengePlayer1Sprite.gameObject.SetActive(true);
                // AdjustToWidget anchors each portrait to the container laid out for this player
                // count, so the same four sprites serve the 2-, 3- and 4-player layouts.
                ChallengePlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Challenge_2Players_Player1Container, false);
                ChallengePlayer2Sprite.gameObject.SetActive(true);
                ChallengePlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Challenge_2Players_Player2Container, false);

                // The colour tag opens an NGUI colour span and "[-]" closes it, so only the name
                // is tinted in that player's colour.
                ChallengePlayer1NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[0])
                                                 + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[0]) + "[-]";
                ChallengePlayer2NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[1])
                                                 + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[1]) + "[-]";

                // The border is chosen from the player's colour value, in the same slot order as
                // the names.
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[0], ChallengePlayer1Sprite, player1Button);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[1], ChallengePlayer2Sprite, player2Button);

                break;
            case 3:
                // Same reset as the two-player case, with a third slot and the three-player
                // containers.
                UIButton player1Button_3P = ChallengePlayer1Sprite.GetComponent<UIButton>();
                UIButton player2Button_3P = ChallengePlayer2Sprite.GetComponent<UIButton>();
                UIButton player3Button_3P = ChallengePlayer3Sprite.GetComponent<UIButton>();
                player1Button_3P.isEnabled = true;
                player2Button_3P.isEnabled = true;
                player3Button_3P.isEnabled = true;
                ChallengePlayer1Darker.enabled = false;
                ChallengePlayer2Darker.enabled = false;
                ChallengePlayer3Darker.enabled = false;
                ChallengePlayer1NumeralTag.sprite2D = null;
                ChallengePlayer2NumeralTag.sprite2D = null;
                ChallengePlayer3NumeralTag.sprite2D = null;
                ChallengePlayer1NumeralTag.GetComponent<TweenScale>().enabled = true;
                ChallengePlayer2NumeralTag.GetComponent<TweenScale>().enabled = true;
                ChallengePlayer3NumeralTag.GetComponent<TweenScale>().enabled = true;

                ChallengePlayer1Sprite.gameObject.SetActive(true);
                ChallengePlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Challenge_3Players_Player1Container, false);
                ChallengePlayer2Sprite.gameObject.SetActive(true);
                ChallengePlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Challenge_3Players_Player2Container, false);
                ChallengePlayer3Sprite.gameObject.SetActive(true);
                ChallengePlayer3Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Challenge_3Players_Player3Container, false);

                ChallengePlayer1NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[0])
                                                 + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[0]) + "[-]";
                ChallengePlayer2NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[1])
                                                 + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[1]) + "[-]";
                ChallengePlayer3NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[2])
                                                 + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[2]) + "[-]";

                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[0], ChallengePlayer1Sprite, player1Button_3P);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[1], ChallengePlayer2Sprite, player2Button_3P);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[2], ChallengePlayer3Sprite, player3Button_3P);

                break;
            case 4:
                // Same reset for all four slots, using the four-player containers.
                UIButton player1Button_4P = ChallengePlayer1Sprite.GetComponent<UIButton>();
                UIButton player2Button_4P = ChallengePlayer2Sprite.GetComponent<UIButton>();
                UIButton player3Button_4P = ChallengePlayer3Sprite.GetComponent<UIButton>();
                UIButton player4Button_4P = ChallengePlayer4Sprite.GetComponent<UIButton>();
                player1Button_4P.isEnabled = true;
                player2Button_4P.isEnabled = true;
                player3Button_4P.isEnabled = true;
                player4Button_4P.isEnabled = true;
                ChallengePlayer1Darker.enabled = false;
                ChallengePlayer2Darker.enabled = false;
                ChallengePlayer3Darker.enabled = false;
                ChallengePlayer4Darker.enabled = false;
                ChallengePlayer1NumeralTag.sprite2D = null;
                ChallengePlayer2NumeralTag.sprite2D = null;
                ChallengePlayer3NumeralTag.sprite2D = null;
                ChallengePlayer4NumeralTag.sprite2D = null;
                ChallengePlayer1NumeralTag.GetComponent<TweenScale>().enabled = true;
                ChallengePlayer2NumeralTag.GetComponent<TweenScale>().enabled = true;
                ChallengePlayer3NumeralTag.GetComponent<TweenScale>().enabled = true;
                ChallengePlayer4NumeralTag.GetComponent<TweenScale>().enabled = true;

                ChallengePlayer1Sprite.gameObject.SetActive(true);
                ChallengePlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Challenge_4Players_Player1Container, false);
                ChallengePlayer2Sprite.gameObject.SetActive(true);
                ChallengePlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Challenge_4Players_Player2Container, false);
                ChallengePlayer3Sprite.gameObject.SetActive(true);
                ChallengePlayer3Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Challenge_4Players_Player3Container, false);
                ChallengePlayer4Sprite.gameObject.SetActive(true);
                ChallengePlayer4Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Challenge_4Players_Player4Container, false);

                ChallengePlayer1NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[0])
                                                 + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[0]) + "[-]";
                ChallengePlayer2NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[1])
                                                 + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[1]) + "[-]";
                ChallengePlayer3NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[2])
                                                 + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[2]) + "[-]";
                ChallengePlayer4NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[3])
                                                 + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[3]) + "[-]";

                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[0], ChallengePlayer1Sprite, player1Button_4P);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[1], ChallengePlayer2Sprite, player2Button_4P);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[2], ChallengePlayer3Sprite, player3Button_4P);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[3], ChallengePlayer4Sprite, player4Button_4P);

                break;

            default:
                // With any other count no slot is made visible, so nothing can be confirmed. The
                // error is logged, and setup still continues to the focus steps below.
                GeneralManager.Instance.LogToFileOrConsole("Invalid number of players! " + GameManager.Instance.ActivePlayers.Count, true, false);
                break;
        }

        // Select Player 1.
        UICamera.hoveredObject = ChallengePlayer1Sprite.gameObject;
        // With the line above, each pair that assigns a widget to UICamera.hoveredObject and then
        // clears it passes that widget through a hover and an unhover. This resets any hover look
        // left from an earlier visit.
        UICamera.hoveredObject = null;
        UICamera.hoveredObject = ChallengePlayer2Sprite.gameObject;
        UICamera.hoveredObject = null;
        UICamera.hoveredObject = ChallengePlayer3Sprite.gameObject;
        UICamera.hoveredObject = null;
        UICamera.hoveredObject = ChallengeRandomButton.gameObject;
        UICamera.hoveredObject = null;

        // Player 1 ends up hovered and becomes the default navigation target, so keyboard or
        // controller navigation starts from the first slot.
        UICamera.hoveredObject = ChallengePlayer1Sprite.gameObject;
        UICamera.defaultNavigationObject = ChallengePlayer1Sprite.gameObject;

        // The online hook runs last, after every slot and the focus are in place.
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
        }
    }

    /// <summary>
    /// Every Confirm entry point routes its call the same way. Online clients that are not the
    /// server return at once; if a local online player exists, it gets the networked N_ call; only
    /// otherwise does the local L_ method run directly.
    /// </summary>
    public void ConfirmGoToChallenge()
    {
        // On an online client that is not the server this returns with no effect, so the choice
        // takes effect only when made on the host or offline.
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
        {
            return;
        }

        // This tests for the player object, not IsInOnlineMode, so whenever one exists the local
        // method is not called from here.
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmGoToChallenge();
        }
        else
        {
            L_ConfirmGoToChallenge();
        }
    }
    /// <summary>
    /// Local half of the routed call; it switches the screen's navigation mode to Challenge.
    /// </summary>
    public void L_ConfirmGoToChallenge()
    {
        SetNavigationMode(ENavigationMode.Challenge);
    }

    /// <summary>
    /// Same routing as ConfirmGoToChallenge, for the random turn-order path.
    /// </summary>
    public void ConfirmGoToPlayerOrderRandom()
    {
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
        {
            return;
        }

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmGoToPlayerOrderRandom();
        }
        else
        {
            // Offline, the random order is generated first and the mode is switched afterwards.
            // With a local online player, the networked call takes the place of both steps.
            OfflineGetPlayerOrderRandom();

            L_ConfirmGoToPlayerOrderRandom();
        }

    }
    /// <summary>
    /// Local half of the random-order routing; it only changes the navigation mode.
    /// </summary>
    public void L_ConfirmGoToPlayerOrderRandom()
    {
        SetNavigationMode(ENavigationMode.PlayerOrderRandom);
    }

    /// <summary>
    /// Same routing again, for finishing the random-order step.
    /// </summary>
    public void ConfirmFinishPlayerOrderRandom()
    {
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
        {
            return;
        }

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmFinishPlayerOrderRandom();
        }
        else
        {
            L_ConfirmFinishPlayerOrderRandom();
        }
    }
    public void L_ConfirmFinishPlayerOrderRandom()
    {
        // Hands mChallengePlayerOrder, the same list the manual confirm methods fill, to
        // GameManager to begin the global turn.
        GameManager.Instance.StartNewGlobalTurnCallback(mChallengePlayerOrder);
    }

    /// <summary>
    /// Moves the highlight to slot 1. Every other slot whose button is still enabled loses its
    /// darkened overlay and numeral, while already confirmed slots (button disabled) keep theirs.
    /// Slot 1 is then darkened and given a tag through SetNumeralTagSprite.
    /// </summary>
    public void SetChallengePlayer1()
    {
        if (ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer2Darker.enabled = false;
            ChallengePlayer2NumeralTag.sprite2D = null;
        }
        if (ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer3Darker.enabled = false;
            ChallengePlayer3NumeralTag.sprite2D = null;
        }
        if (ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer4Darker.enabled = false;
            ChallengePlayer4NumeralTag.sprite2D = null;
        }
        ChallengePlayer1Darker.enabled = true;
        SetNumeralTagSprite(ChallengePlayer1NumeralTag);
    }
    /// <summary>
    /// Same as SetChallengePlayer1, with slot 2 as the target.
    /// </summary>
    public void SetChallengePlayer2()
    {
        if (ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer1Darker.enabled = false;
            ChallengePlayer1NumeralTag.sprite2D = null;
        }
        if (ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer3Darker.enabled = false;
            ChallengePlayer3NumeralTag.sprite2D = null;
        }
        if (ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer4Darker.enabled = false;
            ChallengePlayer4NumeralTag.sprite2D = null;
        }
        ChallengePlayer2Darker.enabled = true;
        SetNumeralTagSprite(ChallengePlayer2NumeralTag);
    }
    /// <summary>
    /// Same as SetChallengePlayer1, with slot 3 as the target.
    /// </summary>
    public void SetChallengePlayer3()
    {
        if (ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer1Darker.enabled = false;
            ChallengePlayer1NumeralTag.sprite2D = null;
        }
        if (ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer2Darker.enabled = false;
            ChallengePlayer2NumeralTag.sprite2D = null;
        }
        if (ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer4Darker.enabled = false;
            ChallengePlayer4NumeralTag.sprite2D = null;
        }
        ChallengePlayer3Darker.enabled = true;
        SetNumeralTagSprite(ChallengePlayer3NumeralTag);
    }
    /// <summary>
    /// Same as SetChallengePlayer1, with slot 4 as the target.
    /// </summary>
    public void SetChallengePlayer4()
    {
        if (ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer1Darker.enabled = false;
            ChallengePlayer1NumeralTag.sprite2D = null;
        }
        if (ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer2Darker.enabled = false;
            ChallengePlayer2NumeralTag.sprite2D = null;
        }
        if (ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer3Darker.enabled = false;
            ChallengePlayer3NumeralTag.sprite2D = null;
        }
        ChallengePlayer4Darker.enabled = true;
        SetNumeralTagSprite(ChallengePlayer4NumeralTag);
    }
    /// <summary>
    /// Removes the highlight from every unconfirmed slot and highlights none. Confirmed slots keep
    /// their overlay and numeral.
    /// </summary>
    public void SetChallengePlayerNone()
    {
        if (ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer1Darker.enabled = false;
            ChallengePlayer1NumeralTag.sprite2D = null;
        }
        if (ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer2Darker.enabled = false;
            ChallengePlayer2NumeralTag.sprite2D = null;
        }
        if (ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer3Darker.enabled = false;
            ChallengePlayer3NumeralTag.sprite2D = null;
        }
        if (ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled)
        {
            ChallengePlayer4Darker.enabled = false;
            ChallengePlayer4NumeralTag.sprite2D = null;
        }
    }

    /// <summary>
    /// Confirms slot 1 as the next player in turn order. With three players, confirming slot 2 and
    /// then slot 1 gives the order [ActivePlayers[1], ActivePlayers[0]] and a counter of 2. That
    /// equals Count - 1, so the coroutine for the one remaining slot, slot 3, is started.
    /// </summary>
    public void ConfirmChallengePlayer1()
    {
        // Ensures no cheating from network.
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
        {
            return;
        }

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            // The index sent is zero-based, matching ActivePlayers[0] below. The early return
            // means the local steps run only when no local online player exists.
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmChallengePlayer(0);
            return;
        }

        // Applying the highlight first makes the confirmed slot show its numeral even if it was
        // confirmed without being hovered.
        SetChallengePlayer1();

        // Entries are appended, so the list follows the order of confirmations. Only the disabled
        // button keeps a slot from being added again through the focus logic.
        mChallengePlayerOrder.Add(GameManager.Instance.ActivePlayers[0]);

        // Stopping the scale tween and setting the scale to one freezes the numeral at normal
        // size, while tags on undecided slots keep pulsing.
        ChallengePlayer1NumeralTag.GetComponent<TweenScale>().enabled = false;
        ChallengePlayer1NumeralTag.transform.localScale = Vector3.one;
        // The disabled button is what marks the slot as confirmed. SetChallengePlayer methods skip
        // it when clearing, and both the auto-confirm and focus checks below pass over it.
        ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled = false;
        mChallengeNumeralCounter ++;

        // A counter equal to the player count means every slot is decided. The random-order button
        // is turned off and the finished order goes to GameManager.
        if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count)
        {
            ChallengeRandomButton.isEnabled = false;
            GameManager.Instance.StartNewGlobalTurnCallback(mChallengePlayerOrder);
        }
        else if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count - 1)
        {
            // With exactly one slot left (counter equals Count - 1), the first visible slot whose
            // button is still enabled gets its auto-confirm coroutine. With two players this
            // happens right after the first pick. The activeInHierarchy test skips slots hidden
            // for smaller games, whose buttons were never reset.
            if(ChallengePlayer1Sprite.gameObject.activeInHierarchy && ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled)
            { 
                StartCoroutine(CoAutoConfirmChallengePlayer1());
            }
            else if (ChallengePlayer2Sprite.gameObject.activeInHierarchy && ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled)
            {
                StartCoroutine(CoAutoConfirmChallengePlayer2());
            }
            else if (ChallengePlayer3Sprite.gameObject.activeInHierarchy && ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled)
            {
                StartCoroutine(CoAutoConfirmChallengePlayer3());
            }
            else if (ChallengePlayer4Sprite.gameObject.activeInHierarchy && ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled)
            {
                StartCoroutine(CoAutoConfirmChallengePlayer4());
            }
        }

        // Focus then moves to the first still-enabled slot other than this one, in slot order, and
        // highlights it; this runs after the counter increase. If every other slot is confirmed,
        // no branch runs and the highlight stays on this slot.
        if (ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled)
        {
            UICamera.hoveredObject = ChallengePlayer2Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer2Sprite.gameObject;
            SetChallengePlayer2();
        }
        else if (ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled)
        {
            UICamera.hoveredObject = ChallengePlayer3Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer3Sprite.gameObject;
            SetChallengePlayer3();
        }
        else if (ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled)
        {
            UICamera.hoveredObject = ChallengePlayer4Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer4Sprite.gameObject;
            SetChallengePlayer4();
        }
    }
    /// <summary>
    /// Same flow as ConfirmChallengePlayer1 for slot 2: it sends index 1 and appends
    /// ActivePlayers[1].
    /// </summary>
    public void ConfirmChallengePlayer2()
    {
        // Ensures no cheating from network.
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
        {
            return;
        }

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmChallengePlayer(1);
            return;
        }

        // As in slot 1, the highlight is applied before recording so the numeral shows even
        // without a prior hover.
        SetChallengePlayer2();

        mChallengePlayerOrder.Add(GameManager.Instance.ActivePlayers[1]);

        ChallengePlayer2NumeralTag.GetComponent<TweenScale>().enabled = false;
        ChallengePlayer2NumeralTag.transform.localScale = Vector3.one;
        ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled = false;
        mChallengeNumeralCounter++;

        if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count)
        {
            ChallengeRandomButton.isEnabled = false;
            GameManager.Instance.StartNewGlobalTurnCallback(mChallengePlayerOrder);
        }
        else if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count - 1)
        {
            if (ChallengePlayer1Sprite.gameObject.activeInHierarchy && ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled)
            {
                StartCoroutine(CoAutoConfirmChallengePlayer1());
            }
            else if (ChallengePlayer2Sprite.gameObject.activeInHierarchy && ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled)
            {
                StartCoroutine(CoAutoConfirmChallengePlayer2());
            }
            else if (ChallengePlayer3Sprite.gameObject.activeInHierarchy && ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled)
            {
                StartCoroutine(CoAutoConfirmChallengePlayer3());
            }
            else if (ChallengePlayer4Sprite.gameObject.activeInHierarchy && ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled)
            {
                StartCoroutine(CoAutoConfirmChallengePlayer4());
            }
        }

        // The focus search for slot 2 starts from slot 1 and skips slot 2 itself.
        if (ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled)
        {
            UICamera.hoveredObject = ChallengePlayer1Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer1Sprite.gameObject;
            SetChallengePlayer1();
        }
        else if (ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled)
        {
            UICamera.hoveredObject = ChallengePlayer3Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer3Sprite.gameObject;
            SetChallengePlayer3();
        }
        else if (ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled)
        {
            UICamera.hoveredObject = ChallengePlayer4Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer4Sprite.gameObject;
            SetChallengePlayer4();
        }

    }
    /// <summary>
    /// Same flow as ConfirmChallengePlayer1 for slot 3: it sends index 2 and appends
    /// ActivePlayers[2].
    /// </summary>
    public void ConfirmChallengePlayer3()
    {
        // Ensures no cheating from network.
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
        {
            return;
        }

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmChallengePlayer(2);
            return;
        }

        SetChallengePlayer3();

        mChallengePlayerOrder.Add(GameManager.Instance.ActivePlayers[2]);

        ChallengePlayer3NumeralTag.GetComponent<TweenScale>().enabled = false;
        ChallengePlayer3NumeralTag.transform.localScale = Vector3.one;
        ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled = false;
        mChallengeNumeralCounter++;

        // For three players, reaching 3 here means slot 3 was the last pick, and the order is
        // handed over at once.
        if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count)
        {
            ChallengeRandomButton.isEnabled = false;
            GameManager.Instance.StartNewGlobalTurnCallback(mChallengePlayerOrder);
        }
        else if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count - 1)
        {
            if (ChallengePlayer1Sprite.gameObject.activeInHierarchy && ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled)
            {
                StartCoroutine(CoAutoConfirmChallengePlayer1());
            }
            else if (ChallengePlayer2Sprite.gameObject.activeInHierarchy && ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled)
            {
                StartCoroutine(CoAutoConfirmChallengePlayer2());
            }
            else if (ChallengePlayer3Sprite.gameObject.activeInHierarchy && ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled)
            {
                StartCoroutine(CoAutoConfirmChallengePlayer3());
            }
            else if (ChallengePlayer4Sprite.gameObject.activeInHierarchy && ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled)
            {
                StartCoroutine(CoAutoConfirmChallengePlayer4());
            }
        }

        // The focus search skips slot 3, trying slots 1, 2 and 4 in that order.
        if (ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled)
        {
            UICamera.hoveredObject = ChallengePlayer1Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer1Sprite.gameObject;
            SetChallengePlayer1();
        }
        else if (ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled)
        {
            UICamera.hoveredObject = ChallengePlayer2Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer2Sprite.gameObject;
            SetChallengePlayer2();
        }
        else if (ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled)
        {
            UICamera.hoveredObject = ChallengePlayer4Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer4Sprite.gameObject;
            SetChallengePlayer4();
        }

    }
    #endregion
}
