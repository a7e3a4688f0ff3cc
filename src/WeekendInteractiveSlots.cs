/*
 * Plays a slot-machine pick of the player to act. The icon cycles through the active players'
 * colours at a fixed interval. After a set time it settles on a colour that was decided before the
 * spin started. Once it lands, it shows that player's coloured name, then enables and focuses the
 * OK button on MapNavigation. It swaps the looping sound for the end sound and gives the turn to
 * that colour, through the local online player in online mode or through GameManager offline.
 */
using UnityEngine;

public class WeekendInteractiveSlots : MonoBehaviour
{
    /// <summary>
    /// Seconds between icon changes while spinning.
    /// </summary>
    public float TimeChange = 0.1f;
    /// <summary>
    /// Seconds from the start until the slot settles on the chosen player.
    /// </summary>
    public float TimeToSetSlot;

    private bool mIsSpinning;

    /// <summary>
    /// The outcome is fixed by the caller, and the spin only changes what is shown.
    /// </summary>
    private NGameConstants.EPlayerColor mPrecalculatedPlayerToPlay;

    public UI2DSprite SlotsUiSprite;
    public UI2DSprite SlotsDarkerUiSprite;
    public UILabel SlotsLabel;

    private NGameConstants.EPlayerColor mSlotPlayerColor;
    private float mTimer;
    private float mTimerSetSlot;
    
    public void StartSlotsAnimation(NGameConstants.EPlayerColor aPrecalculatedPlayerToPlay)
    {
        mIsSpinning = true;
        mPrecalculatedPlayerToPlay = aPrecalculatedPlayerToPlay;
        SlotsDarkerUiSprite.enabled = true;
        SlotsLabel.gameObject.SetActive(false);

        // The starting icon is a random active player. Random.Range with ints excludes the upper
        // bound, so every index from 0 to Count-1 can come up.
        mSlotPlayerColor = GameManager.Instance.ActivePlayers[Random.Range(0, GameManager.Instance.ActivePlayers.Count)];
        UpdateIconSprite();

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
                // Subtracting the interval keeps the overshoot. With TimeChange 0.1, a timer of
                // 0.13 steps once and carries 0.03 into the next interval. At most one step
                // happens per frame.
                mTimer -= TimeChange;
                mSlotPlayerColor = GetNextPlayerColor(mSlotPlayerColor);
                UpdateIconSprite();
            }
            mTimerSetSlot += Time.deltaTime;
            if (mTimerSetSlot >= TimeToSetSlot)
            {
                SlotsDarkerUiSprite.enabled = false;
                // Whatever the spin shows, it always lands on the precalculated colour.
                mSlotPlayerColor = mPrecalculatedPlayerToPlay;
                UpdateIconSprite();
                SlotsLabel.gameObject.SetActive(true);
                // The name is wrapped in the player's colour tag and closed with [-], which ends
                // that colour in NGUI label markup.
                SlotsLabel.text = NGameConstants.GameConstants.GetColorTagForPlayer(mPrecalculatedPlayerToPlay) + GameManager.Instance.GetPlayerNameByColor(mPrecalculatedPlayerToPlay) + "[-]";
                // Clearing the flag stops the spin branch in Update, so this block runs once per
                // spin.
                mIsSpinning = false;
                
                MapNavigation.Instance.WeekendInteractiveSlots_OkButtonGO.SetActive(true);
                NGameConstants.GameConstants.ForceHoverSelectGO(MapNavigation.Instance.WeekendInteractiveSlots_OkButtonGO);

                AudioController.Stop("Game_Slots_loop");
                AudioController.Play("Game_Slots_end");
                if (GeneralManager.Instance.IsInOnlineMode)
                {
                    GeneralManager.Instance.LocalOnlinePlayer.Online_ChangeFocusToPlayerColor(mPrecalculatedPlayerToPlay);
                }
                else
                {
                    GameManager.Instance.ForceSetPlayer(mPrecalculatedPlayerToPlay);    
                }
            }
        }
    }

    private void UpdateIconSprite()
    {
        // Colours other than these four leave the current sprite in place.
        switch (mSlotPlayerColor)
        {
            case NGameConstants.EPlayerColor.Blue:
                SlotsUiSprite.sprite2D = MapNavigation.Instance.PlayerIconBorderBlue;
                break;
            case NGameConstants.EPlayerColor.Green:
                SlotsUiSprite.sprite2D = MapNavigation.Instance.PlayerIconBorderGreen;
                break;
            case NGameConstants.EPlayerColor.Red:
                SlotsUiSprite.sprite2D = MapNavigation.Instance.PlayerIconBorderRed;
                break;
            case NGameConstants.EPlayerColor.Yellow:
                SlotsUiSprite.sprite2D = MapNavigation.Instance.PlayerIconBorderYellow;
                break;
        }
    }

    private NGameConstants.EPlayerColor GetNextPlayerColor(NGameConstants.EPlayerColor aCurrentColor)
    {
        // Steps to the next active player and wraps around. With three players, index 2 goes to 0.
        // A colour not in the list has IndexOf -1 and gives index 0.
        return GameManager.Instance.ActivePlayers[(GameManager.Instance.ActivePlayers.IndexOf(aCurrentColor) + 1) % GameManager.Instance.ActivePlayers.Count];
    }
}
