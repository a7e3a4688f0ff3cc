/*
 * The slot machine of the random turn order. Every slot in use spins through the active players'
 * icons; the slots stop one after the other on the precalculated order, each one losing its darker
 * overlay and showing the player's name. When the last slot stops, the OK button appears so that
 * MapNavigation can go on (ConfirmFinishPlayerOrderRandom).
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animates up to four slots that cycle through the active players' icons and then stop, one at a
/// time, on a given turn order. The caller first passes in the four icon sprites, the four overlay
/// sprites and the four labels through the Set* methods, then calls StartSlotsAnimation with the
/// order. Each frame, Update advances both the icon cycling and the stop timer. When the last slot
/// of the order stops, Update shows and focuses MapNavigation's OK button and replaces the looping
/// slot sound with the end sound.
/// </summary>
public class PlayerOrderRandomSlots : MonoBehaviour
{
    /// <summary>
    /// Seconds between two icon changes of the spinning slots. Update subtracts this from mTimer
    /// instead of zeroing it, so time left over from one change counts toward the next.
    /// </summary>
    public float TimeChange = 0.1f;
    /// <summary>
    /// Seconds between slot stops. Slot i stops once the accumulated time reaches (i + 1) times
    /// this value, so with the default of 1 and three players the stops come at 1, 2 and 3 seconds.
    /// </summary>
    public float TimeToSetSlot = 1f;

    private bool mIsSpinning;

    /// <summary>
    /// Copy of the order passed to StartSlotsAnimation. Its Count is the number of slots in use and
    /// must be at most 4, the size of every slot array.
    /// </summary>
    private List<NGameConstants.EPlayerColor> mPrecalculatedOrder = new List<NGameConstants.EPlayerColor>();

    private UI2DSprite[] mSlotsUiSprites = new UI2DSprite[4];
    private UI2DSprite[] mSlotsDarkerUiSprites = new UI2DSprite[4];
    private UILabel[] mSlotsLabels = new UILabel[4];

    /// <summary>
    /// Colour each slot shows now. The spin loop steps each unstopped slot to the next entry of
    /// ActivePlayers.
    /// </summary>
    private NGameConstants.EPlayerColor[] mSlotsPlayerColors = new NGameConstants.EPlayerColor[4];
    /// <summary>
    /// Number of slots already stopped. Slots below this index keep their final colour and are
    /// skipped by the spin loop.
    /// </summary>
    private int mSlotsSet;
    private float mTimer;
    private float mTimerSetSlot;

    public void SetSlotSprites(UI2DSprite aSlot1, UI2DSprite aSlot2, UI2DSprite aSlot3, UI2DSprite aSlot4)
    {
        mSlotsUiSprites[0] = aSlot1;
        mSlotsUiSprites[1] = aSlot2;
        mSlotsUiSprites[2] = aSlot3;
        mSlotsUiSprites[3] = aSlot4;
    }

    public void SetDarkerSprites(UI2DSprite aDarker1, UI2DSprite aDarker2, UI2DSprite aDarker3, UI2DSprite aDarker4)
    {
        mSlotsDarkerUiSprites[0] = aDarker1;
        mSlotsDarkerUiSprites[1] = aDarker2;
        mSlotsDarkerUiSprites[2] = aDarker3;
        mSlotsDarkerUiSprites[3] = aDarker4;
    }

    public void SetLabels(UILabel aLabel1, UILabel aLabel2, UILabel aLabel3, UILabel aLabel4)
    {
        mSlotsLabels[0] = aLabel1;
        mSlotsLabels[1] = aLabel2;
        mSlotsLabels[2] = aLabel3;
        mSlotsLabels[3] = aLabel4;
    }

    /// <summary>
    /// One slot per entry of aPrecalculatedOrder; slot i stops after (i + 1) * TimeToSetSlot
    /// seconds on aPrecalculatedOrder[i].
    /// </summary>
    public void StartSlotsAnimation(List<NGameConstants.EPlayerColor> aPrecalculatedOrder)
    {
        mIsSpinning = true;
        mPrecalculatedOrder = new List<NGameConstants.EPlayerColor>(aPrecalculatedOrder);

        for (int i = 0; i < mPrecalculatedOrder.Count; i++)
        {
            // Darkens the slot again and hides its name, undoing what SetSlot did in an earlier
            // run.
            mSlotsDarkerUiSprites[i].enabled = true;
            mSlotsLabels[i].gameObject.SetActive(false);

            // Each slot starts on its own random draw from ActivePlayers, so neighbouring slots
            // can show different icons while they spin.
            mSlotsPlayerColors[i] = GameManager.Instance.ActivePlayers[Random.Range(0, GameManager.Instance.ActivePlayers.Count)];
            UpdateIconSprite(i);
        }

        // The stop count and both timers start from zero, so a second run follows the same stop
        // schedule as the first.
        mSlotsSet = 0;
        mTimer = 0;
        mTimerSetSlot = 0;

        AudioController.Play("Game_Slots_loop");
    }

    void Update()
    {
        if (mIsSpinning)
        {
            mTimer += Time.deltaTime;
            if (mTimer > TimeChange)
            {
                mTimer -= TimeChange;
                // Only slots that have not stopped advance; stopped slots keep the colour SetSlot
                // gave them.
                for (int i = mSlotsSet; i < mPrecalculatedOrder.Count; i++)
                {
                    mSlotsPlayerColors[i] = GetNextPlayerColor(mSlotsPlayerColors[i]);
                    UpdateIconSprite(i);
                }
            }
            mTimerSetSlot += Time.deltaTime;
            // mTimerSetSlot is not reset during a run, so the threshold rises with each stop. With
            // TimeToSetSlot 1, the first slot stops at 1 s and the second at 2 s, and at most one
            // slot stops per frame.
            if (mTimerSetSlot >= TimeToSetSlot * (mSlotsSet + 1))
            {
                SetSlot(mSlotsSet);
                mSlotsSet++;

                // Clearing mIsSpinning after the last slot also stops the icon cycling, because
                // Update skips everything while it is false.
                if (mSlotsSet >= mPrecalculatedOrder.Count)
                {
                    mIsSpinning = false;

                    MapNavigation.Instance.PlayerOrderRandom_OkButtonGO.SetActive(true);
                    NGameConstants.GameConstants.ForceHoverSelectGO(MapNavigation.Instance.PlayerOrderRandom_OkButtonGO);

                    // Stops the sound that StartSlotsAnimation started.
                    AudioController.Stop("Game_Slots_loop");
                    AudioController.Play("Game_Slots_end");
                }
            }
        }
    }

    private void SetSlot(int aSlot)
    {
        NGameConstants.EPlayerColor lPlayer = mPrecalculatedOrder[aSlot];
        mSlotsDarkerUiSprites[aSlot].enabled = false;
        mSlotsPlayerColors[aSlot] = lPlayer;
        UpdateIconSprite(aSlot);
        mSlotsLabels[aSlot].gameObject.SetActive(true);
        // The name is wrapped in the player's colour tag and closed with [-], NGUI's end-of-colour
        // markup.
        mSlotsLabels[aSlot].text = NGameConstants.GameConstants.GetColorTagForPlayer(lPlayer) + GameManager.Instance.GetPlayerNameByColor(lPlayer) + "[-]";
    }

    private void UpdateIconSprite(int aSlot)
    {
        // A colour with no case here leaves the slot's sprite unchanged.
        switch (mSlotsPlayerColors[aSlot])
        {
            case NGameConstants.EPlayerColor.Blue:
                mSlotsUiSprites[aSlot].sprite2D = MapNavigation.Instance.PlayerIconBorderBlue;
                break;
            case NGameConstants.EPlayerColor.Green:
                mSlotsUiSprites[aSlot].sprite2D = MapNavigation.Instance.PlayerIconBorderGreen;
                break;
            case NGameConstants.EPlayerColor.Red:
                mSlotsUiSprites[aSlot].sprite2D = MapNavigation.Instance.PlayerIconBorderRed;
                break;
            case NGameConstants.EPlayerColor.Yellow:
                mSlotsUiSprites[aSlot].sprite2D = MapNavigation.Instance.PlayerIconBorderYellow;
                break;
        }
    }

    private NGameConstants.EPlayerColor GetNextPlayerColor(NGameConstants.EPlayerColor aCurrentColor)
    {
        // Returns the colour after the current one in ActivePlayers, wrapping to the first. With
        // three players, index 2 goes to (2 + 1) % 3 = 0. A colour not in the list has IndexOf -1,
        // which gives index 0.
        return GameManager.Instance.ActivePlayers[(GameManager.Instance.ActivePlayers.IndexOf(aCurrentColor) + 1) % GameManager.Instance.ActivePlayers.Count];
    }
}
