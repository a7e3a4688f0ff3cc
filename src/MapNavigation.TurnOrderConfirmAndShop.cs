/*
 * Runs the last steps of the turn-order challenge, where players are locked one at a time into
 * mChallengePlayerOrder and the finished list is handed to GameManager.StartNewGlobalTurnCallback;
 * in online mode only the server applies a confirmation, and it sends the final order as plain
 * integers. It also switches the map's location signs, triggers and cafeteria table buttons, and
 * runs the shop visit. In the shop, CoWaitForShopItemsAvailable waits for ShopManager, slides the
 * panels in and marks the shop ready. SetShopWaitingForAction then switches between waiting and
 * browsing until a final action leads to CoExitShop, which slides everything out and advances the
 * turn. mChallengeNumeralCounter, mShopFinalAction and mShopReadyFlag carry state between these
 * calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NGameConstants;
using System;

public partial class MapNavigation : MonoBehaviour 
{
  /// <summary>
  /// Locks player 4 (zero-based index 3) into the next free position. Online clients that are not
  /// the server return at once, so only the server or an offline game goes on.
  /// </summary>
  public void ConfirmChallengePlayer4()
  {
    if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
    {
      return;
    }

    // With an online player object, the step goes out through N_ConfirmChallengePlayer(3) instead;
    // the local branch below does the same work that L_ConfirmChallengePlayer does for an index.
    if (GeneralManager.Instance.LocalOnlinePlayer != null)
    {
      GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmChallengePlayer(3);
    }
    else
    {
      SetChallengePlayer4();
      // The player is appended at confirmation time, so list position equals confirmation order.
      mChallengePlayerOrder.Add(GameManager.Instance.ActivePlayers[3]);
      ((TweenScale)ChallengePlayer4NumeralTag.GetComponent<TweenScale>()).enabled = false;
      ChallengePlayer4NumeralTag.transform.localScale = Vector3.one;
      ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled = false;
      mChallengeNumeralCounter++;

      // The counter is the number of players confirmed so far. With 4 active players the fourth
      // confirmation makes it 4, which disables the random button and starts the turn.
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

      // Moves hover and selection to the first enabled slot so controller navigation lands on a
      // player who can still be picked; slot 4 is not checked because it was just disabled.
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
      else if (ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled)
      {
        UICamera.hoveredObject = ChallengePlayer3Sprite.gameObject;
        UICamera.selectedObject = ChallengePlayer3Sprite.gameObject;
        SetChallengePlayer3();
      }
    }
  }

  /// <summary>
  /// Waits 0.2 s, then re-checks that the slot is visible and enabled, because it may have been
  /// confirmed during the wait; this prevents a second confirmation. It calls Set before Confirm,
  /// the same order the confirm methods use.
  /// </summary>
  private IEnumerator CoAutoConfirmChallengePlayer1()
  {
    yield return new WaitForSeconds(0.2f);
    if (ChallengePlayer1Sprite.gameObject.activeInHierarchy && ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled)
    {
      SetChallengePlayer1();
      ConfirmChallengePlayer1();
    }
  }

  /// <summary>
  /// Same delayed, re-checked auto-confirmation as for player 1, applied to slot 2.
  /// </summary>
  private IEnumerator CoAutoConfirmChallengePlayer2()
  {
    yield return new WaitForSeconds(0.2f);
    if (ChallengePlayer2Sprite.gameObject.activeInHierarchy && ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled)
    {
      SetChallengePlayer2();
      ConfirmChallengePlayer2();
    }
  }

  /// <summary>
  /// Same delayed, re-checked auto-confirmation, applied to slot 3.
  /// </summary>
  private IEnumerator CoAutoConfirmChallengePlayer3()
  {
    yield return new WaitForSeconds(0.2f);
    if (ChallengePlayer3Sprite.gameObject.activeInHierarchy && ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled)
    {
      SetChallengePlayer3();
      ConfirmChallengePlayer3();
    }
  }

  /// <summary>
  /// Same delayed, re-checked auto-confirmation, applied to slot 4.
  /// </summary>
  private IEnumerator CoAutoConfirmChallengePlayer4()
  {
    yield return new WaitForSeconds(0.2f);
    if (ChallengePlayer4Sprite.gameObject.activeInHierarchy && ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled)
    {
      SetChallengePlayer4();
      ConfirmChallengePlayer4();
    }
  }

  /// <summary>
  /// Applies one confirmation for a zero-based index from 0 to 3. aPlayerIndex must be valid for
  /// ActivePlayers, because it is read there before the switch; an index above 3 adds the player
  /// but changes no slot UI.
  /// </summary>
  public void L_ConfirmChallengePlayer(int aPlayerIndex)
  {
    mChallengePlayerOrder.Add(GameManager.Instance.ActivePlayers[aPlayerIndex]);
    switch(aPlayerIndex)
    {
      case 0:
      SetChallengePlayer1();
      ((TweenScale)ChallengePlayer1NumeralTag.GetComponent<TweenScale>()).enabled = false;
      ChallengePlayer1NumeralTag.transform.localScale = Vector3.one;
      ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled = false;
      break;

      case 1:
      SetChallengePlayer2();
      ((TweenScale)ChallengePlayer2NumeralTag.GetComponent<TweenScale>()).enabled = false;
      ChallengePlayer2NumeralTag.transform.localScale = Vector3.one;
      ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled = false;
      break;

      case 2:
      SetChallengePlayer3();
      ((TweenScale)ChallengePlayer3NumeralTag.GetComponent<TweenScale>()).enabled = false;
      ChallengePlayer3NumeralTag.transform.localScale = Vector3.one;
      ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled = false;
      break;

      case 3:
      SetChallengePlayer4();
      ((TweenScale)ChallengePlayer4NumeralTag.GetComponent<TweenScale>()).enabled = false;
      ChallengePlayer4NumeralTag.transform.localScale = Vector3.one;
      ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled = false;
      break;
    }
    // Counted after the switch, so the slot's UI is updated before completion is checked.
    mChallengeNumeralCounter++;

    // When all players are in, an online client does nothing here, the online server broadcasts
    // the order, and an offline game finishes straight away.
    if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count)
    {
      ChallengeRandomButton.isEnabled = false;      
      if (GeneralManager.Instance.IsInOnlineMode)
      {
        if (GeneralManager.Instance.IsOnlineServer)
        {
          // The real count is sent with four fixed slots. Slots past the count are filled with
          // Blue, so the receiver can use the count to ignore them. Example: order [Red, Green]
          // sends 2, Red, Green, Blue, Blue.
          int lChallengePlayerOrderCounter = mChallengePlayerOrder.Count;
          int lFirst = (int)mChallengePlayerOrder[0];
          int lSecond = (int)((mChallengePlayerOrder.Count > 1) ? mChallengePlayerOrder[1] : NGameConstants.EPlayerColor.Blue);
          int lThird = (int)((mChallengePlayerOrder.Count > 2) ? mChallengePlayerOrder[2] : NGameConstants.EPlayerColor.Blue);
          int lFourth = (int)((mChallengePlayerOrder.Count > 3) ? mChallengePlayerOrder[3] : NGameConstants.EPlayerColor.Blue);
          GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmFinishPlayerOrderChallenge(lChallengePlayerOrderCounter, 
                                                                                        lFirst, lSecond, lThird, lFourth);
        }
      }
      else
      {
        L_ConfirmFinishPlayerOrderChallenge();
      }
      // Returns so the focus reset below is skipped, since no slot is left to focus.
      return;
    }



    // All four slots are checked here because any index may have been confirmed.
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
  /// Picks the numeral sprite from the number already confirmed: 0 gives First and 3 gives Fourth.
  /// A counter of 4 or more leaves the sprite unchanged.
  /// </summary>
  private void SetNumeralTagSprite(UI2DSprite aSpriteToSet)
  {
    switch (mChallengeNumeralCounter)
    {
      case 0:
      aSpriteToSet.sprite2D = ChallengeNumeralFirst;
      break;

      case 1:
      aSpriteToSet.sprite2D = ChallengeNumeralSecond;
      break;

      case 2:
      aSpriteToSet.sprite2D = ChallengeNumeralThird;
      break;

      case 3:
      aSpriteToSet.sprite2D = ChallengeNumeralFourth;
      break;
    }
  }

  /// <summary>
  /// Clears the online ordering flag before starting the turn with the collected order.
  /// </summary>
  public void L_ConfirmFinishPlayerOrderChallenge()
  {
    mOnlineSetChallengeOrderFlag = false;
    GameManager.Instance.StartNewGlobalTurnCallback(mChallengePlayerOrder);
  }

  /// <summary>
  /// Re-enables the sign and trigger of the current player's location and sets its disabled sprite
  /// to the "None" image. A location not listed changes nothing.
  /// </summary>
  private void ResetCurrentLocationButton()
  {
    switch (GameManager.Instance.GetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor))
    {
      case ESchoolLocation.Bathrooms:
      mBathroomsSign.disabledSprite2D = BathroomsNone;
      mBathroomsSign.isEnabled = true;
	    mBathroomsTrigger.enabled = true;
      break;

      case ESchoolLocation.Class:
      mClassSign.disabledSprite2D = ClassNone;
      mClassSign.isEnabled = true;
	    mClassTrigger.enabled = true;
      break;

      case ESchoolLocation.Gym:
      mGymSign.disabledSprite2D = GymNone;
      mGymSign.isEnabled = true;
	    mGymTrigger.enabled = true;
      break;

      case ESchoolLocation.Auditorium:
      mAuditoriumSign.disabledSprite2D = AuditoriumNone;
      mAuditoriumSign.isEnabled = true;
	    mAuditoriumTrigger.enabled = true;
      break;

      case ESchoolLocation.Outdoors:
      mOutdoorsSign.disabledSprite2D = OutdoorsNone;
      mOutdoorsSign.isEnabled = true;
	    mOutdoorsTrigger.enabled = true;
      break;

      case ESchoolLocation.Library:
      mLibrarySign.disabledSprite2D = LibraryNone;
      mLibrarySign.isEnabled = true;
	    mLibraryTrigger.enabled = true;
      break;
    }
  }

  /// <summary>
  /// Turns off every sign, trigger and table button so no location can be chosen until something
  /// enables them again.
  /// </summary>
  public void DisableAllLocationButtons()
  {
    mBathroomsSign.isEnabled = false;
    mClassSign.isEnabled = false;
    mGymSign.isEnabled = false;
    mAuditoriumSign.isEnabled = false;
    mOutdoorsSign.isEnabled = false;
    mLibrarySign.isEnabled = false;
    //Triggers
    mBathroomsTrigger.enabled = false;
    mClassTrigger.enabled = false;
    mGymTrigger.enabled = false;
    mAuditoriumTrigger.enabled = false;
    mOutdoorsTrigger.enabled = false;
    mLibraryTrigger.enabled = false;
    //Cafeteria Table buttons
    mTable1Button.isEnabled = false;
    mTable2Button.isEnabled = false;
    mTable3Button.isEnabled = false;
    mTable4Button.isEnabled = false;
    mTable5Button.isEnabled = false;
  }

  /// <summary>
  /// Does nothing outside Shop mode. Disabling turns off every item button, while enabling lets
  /// ShopManager choose which items to turn on. The exit button follows the flag in both cases.
  /// </summary>
  public void EnableOrDisableAllShopButtons(bool aEnableOrDisable)
  {
    if (mNavigationMode != MapNavigation.ENavigationMode.Shop) return;

    if (!aEnableOrDisable)
    {
      for (int i = 0; i < ItemsButtons.Length; i++)
      {
        ItemsButtons[i].isEnabled = false;
      }
    }
    else
    {
      ShopManager.Instance.EnableActiveItemsButtons();
    }
    ShopExitButton.isEnabled = aEnableOrDisable;
  }

  /// <summary>
  /// A sign counts only when both its button and its collider are enabled; either one alone returns
  /// nothing.
  /// </summary>
  public bool IsAnyLocationButtonEnabled()
  {
    if (mBathroomsSign.isEnabled && mBathroomsSignCollider.enabled) return true;
    
    if (mClassSign.isEnabled && mClassSignCollider.enabled) return true;

    if (mGymSign.isEnabled && mGymSignCollider.enabled) return true;

    if (mAuditoriumSign.isEnabled && mAuditoriumSignCollider.enabled) return true;

    if (mOutdoorsSign.isEnabled && mOutdoorsSignCollider.enabled) return true;

    if (mLibrarySign.isEnabled && mLibrarySignCollider.enabled) return true;

    return false;
  }

  /// <summary>
  /// Same rule as the location check: a table button counts only when both the button and its
  /// collider are enabled.
  /// </summary>
  public bool IsAnyCafeteriaLocationButtonEnabled()
  {
    if (mTable1Button.isEnabled && mTable1ButtonCollider.enabled) return true;

    if (mTable2Button.isEnabled && mTable2ButtonCollider.enabled) return true;

    if (mTable3Button.isEnabled && mTable3ButtonCollider.enabled) return true;

    if (mTable4Button.isEnabled && mTable4ButtonCollider.enabled) return true;

    if (mTable5Button.isEnabled && mTable5ButtonCollider.enabled) return true;

    return false;
  }

  /// <summary>
  /// Polls once per frame until ShopManager reports its items are set, then clears that flag so the
  /// next visit waits again.
  /// </summary>
  private IEnumerator CoWaitForShopItemsAvailable()
  {
    while (!ShopManager.Instance.AreShopItemsSet())
    {
      yield return null;
    }

    ShopManager.Instance.ResetShopItemsSetFlag();
    ShopContainer.SetActive(true);
    GameConstants.AssureAnchorPositionY(ShopShopkeeperReference);
    ShopManager.Instance.SetSelectedItemNone();
    // Opens in the waiting state, with buttons off and items hidden, while the panels slide in.
    SetShopWaitingForAction(true, false);
    ShopManager.Instance.SetShopkeeperDialogue(ShopManager.Instance.GetGreetingDialogue(), "hello", NGameConstants.EShopDialogueType.Greeting, true);
    SetCurrentPlayerShopCash();
    switch (GameManager.Instance.CurrentPlayerColor)
    {
      case NGameConstants.EPlayerColor.Blue:
      ShopCashBoxUiSprite.sprite2D = ShopCashBoxBlue;
      ShopExitButtonUiSprite.sprite2D = ShopExitBlue;
      break;

      case NGameConstants.EPlayerColor.Green:
      ShopCashBoxUiSprite.sprite2D = ShopCashBoxGreen;
      ShopExitButtonUiSprite.sprite2D = ShopExitGreen;
      break;

      case NGameConstants.EPlayerColor.Red:
      ShopCashBoxUiSprite.sprite2D = ShopCashBoxRed;
      ShopExitButtonUiSprite.sprite2D = ShopExitRed;
      break;

      case NGameConstants.EPlayerColor.Yellow:
      ShopCashBoxUiSprite.sprite2D = ShopCashBoxYellow;
      ShopExitButtonUiSprite.sprite2D = ShopExitYellow;
      break;
    }

    // The adjusters are turned on for the slide-in and turned off again once the shop is ready.
    ShopShopkeeperAdjuster.SetReferenceWidget(ShopShopkeeperReference, true);
    ShopItemInfoAdjuster.SetReferenceWidget(ShopItemInfoReference, true);

    // Each panel starts 1.1 times its height below its resting place, so it rises from fully
    // hidden. Example: a height of 200 starts 220 units lower.
    ShopShopkeeperTween.from = ShopShopkeeperReference.transform.localPosition - (Vector3.up * ((float)ShopShopkeeperReference.height) * 1.1f);
    ShopShopkeeperTween.to = ShopShopkeeperReference.transform.localPosition;

    ShopItemInfoTween.from = ShopItemInfoReference.transform.localPosition - (Vector3.up * ((float)ShopItemInfoReference.height) * 1.1f);
    ShopItemInfoTween.to = ShopItemInfoReference.transform.localPosition;

    ShopShopkeeperTween.ResetAndPlayForward();
    ShopItemInfoTween.ResetAndPlayForward();
    UICamera.defaultNavigationObject = ShopManager.Instance.GetFirstItemButtonGO();

    AudioController.Play("Game_EnterShop");
	  // After a 0.651 s pause, one of four shopkeeper lines plays, each with a 25% chance taken
	  // from one random value.
	  yield return new WaitForSeconds(0.651f);
	  float lDice = UnityEngine.Random.value;
	  if	(lDice < 0.25f)	{ AudioController.Play("SK_stranger");}	
	  else if (lDice < 0.5f) {AudioController.Play("SK_gimmemoney");}	
	  else if (lDice < 0.75f) {AudioController.Play("SK_showmoney");}	
	  else {AudioController.Play("SK_wassup");	}

    // Set only after the slide-in and greeting, so anything checking readiness waits for the whole
    // entry.
    mShopReadyFlag = true;

    ShopShopkeeperAdjuster.SetReferenceWidget(ShopShopkeeperReference, false);
    ShopItemInfoAdjuster.SetReferenceWidget(ShopItemInfoReference, false);

    // Online, the local player is told that the shop has reached its starting point.
    if (GeneralManager.Instance.IsInOnlineMode)
    {
      GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
    }
  }

  /// <summary>
  /// Wraps the amount in the player's colour tag and the closing "[-]". Example: money 5 gives the
  /// tag, then "$5[-]"; a negative balance shows as "$-3".
  /// </summary>
  public void SetCurrentPlayerShopCash()
  {
    ShopCashLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.CurrentPlayerColor) + "$" 
                         + StatsManager.Instance.GetStatInt(GameManager.Instance.CurrentPlayerColor, EStat.Money).ToString() + "[-]";
  }

  /// <summary>
  /// Switches the shop between waiting and browsing. If a call ends waiting after an earlier call
  /// set the final-action flag, it exits the shop instead of reopening the buttons. The flag is
  /// stored at the end, so each call sees what the previous call asked for.
  /// </summary>
  public void SetShopWaitingForAction(bool aSetWaiting, bool aFinalShopAction)
  {
    if (!aSetWaiting && mShopFinalAction)
    {
      StartCoroutine(CoExitShop());
    }
    else 
    {
      EnableOrDisableAllShopButtons(!aSetWaiting);
      mShopWaitingForAction = aSetWaiting;

      ShopItemsContainer.SetActive(!aSetWaiting);
      ShopExitButtonUiSprite.gameObject.SetActive(!aSetWaiting);
      ShopCashBoxUiSprite.gameObject.SetActive(!aSetWaiting);

      if (!aSetWaiting)
      {
        ShopManager.Instance.ItemInfoDescriptionLabel.text = string.Empty;
        //Workaround for setting first button character idle after last shop (when not leaving through exit button)
        GameObject lButtonGo = ShopManager.Instance.GetFirstItemButtonGO();
        UICamera.hoveredObject = lButtonGo;
        UICamera.hoveredObject = null;
        UICamera.SetHoveredObjectToNull();
        UICamera.defaultNavigationObject = lButtonGo;
      }

      // Without a final action and a selected item, the large item shows only when aSetWaiting
      // equals aFinalShopAction. It is visible while browsing (false, false) and hidden while
      // waiting for a normal action (true, false).
      if (!aFinalShopAction || !ShopManager.Instance.HasAnItemSelected())
      {
        ShopLargeItem.SetActive(aSetWaiting == aFinalShopAction);
        ShopLargeItemTweenP.enabled = false;
        ShopLargeItemTweenH.enabled = false;
        ShopLargeItemAdjuster.SetReferenceWidget(ShopLargeItemShopReference, false);
      }
      else
      {
        // After a final action with an item selected, the large item moves from where it is to the
        // buy reference and grows to its height.
        ShopLargeItem.SetActive(true);
        ShopLargeItemAdjuster.SetReferenceWidget(null, true);
        ShopLargeItemTweenP.from = ShopLargeItemTweenP.transform.localPosition;
        ShopLargeItemTweenP.to = ShopLargeItemBuyReference.transform.localPosition;
        ShopLargeItemTweenP.ResetAndPlayForward();
        ShopLargeItemTweenH.from = ShopLargeItemShopReference.height;
        ShopLargeItemTweenH.to = ShopLargeItemBuyReference.height;
        ShopLargeItemTweenH.ResetAndPlayForward();
      }
      mShopFinalAction = aFinalShopAction;
    }
  }

  /// <summary>
  /// Reverses the entry: the panels slide back below their references and the large item rises by
  /// twice the buy height. The wait covers the item-info tween's delay and duration plus 0.1 s.
  /// </summary>
  private IEnumerator CoExitShop()
  {
    GeneralManager.Instance.PlayLastRandomInGameMusicSongChosen();

    if (GeneralManager.Instance.UseBlurMode)
    {
      BlurBackground.Instance.DeactivateBlurTexture();
    }

    mShopReadyFlag = false;
    
    ShopShopkeeperAdjuster.SetReferenceWidget(ShopShopkeeperReference, true);
    ShopItemInfoAdjuster.SetReferenceWidget(ShopItemInfoReference, true);
    ShopShopkeeperTween.from = ShopShopkeeperTween.transform.localPosition;
    ShopShopkeeperTween.to = ShopShopkeeperReference.transform.localPosition - (Vector3.up * ((float)ShopShopkeeperReference.height) * 1.1f);

    ShopItemInfoTween.from = ShopItemInfoTween.transform.localPosition;
    ShopItemInfoTween.to = ShopItemInfoReference.transform.localPosition - (Vector3.up * ((float)ShopItemInfoReference.height) * 1.1f);

    ShopShopkeeperTween.ResetAndPlayForward();
    ShopItemInfoTween.ResetAndPlayForward();

    ShopLargeItemAdjuster.SetReferenceWidget(null, true);
    ShopLargeItemTweenP.from = ShopLargeItemTweenP.transform.localPosition;
    ShopLargeItemTweenP.to = ShopLargeItemTweenP.transform.localPosition + (Vector3.up * ((float)ShopLargeItemBuyReference.height) * 2.0f) ;
    ShopLargeItemTweenP.ResetAndPlayForward();
    
    AudioController.Play("Game_ExitShop");
    yield return new WaitForSeconds(ShopItemInfoTween.delay + ShopItemInfoTween.duration + 0.1f);

    // Navigation mode is restored only when the current player is not last, and only for School or
    // Cafeteria turns.
    if (!GameManager.Instance.IsCurrentPlayerLast())
    {
      if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.School)
      {
        SetNavigationMode(ENavigationMode.School);
      }
      else if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.Cafeteria)
      {
        SetNavigationMode(ENavigationMode.Cafeteria);
      }
    }

    // Ends the turn without an event and then advances it; the order matters, because AdvanceTurn
    // moves to the next player.
    EventManager.Instance.ManageEndTurnWithoutEvent();

    GameManager.Instance.AdvanceTurn(false);
  }

  /// <summary>
  /// Only switches the navigation mode back to the one for the current turn type; no exit animation
  /// plays and the turn does not advance.
  /// </summary>
  public void SafeCheckAndCloseShop()
  {
    if (mNavigationMode == ENavigationMode.Shop || ShopContainer.activeInHierarchy)
    {
      if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.School)
      {
        SetNavigationMode(ENavigationMode.School);
      }
      else if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.Cafeteria)
      {
        SetNavigationMode(ENavigationMode.Cafeteria);
      }
    }
  }

  public void StartResultsPage()
  {
    // With debug looping on, the scene reloads and results are skipped.
    if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_LoopGameCycle)
    {
      GeneralManager.Instance.LoadSceneWithLoading("InGame_School");
      return;
    }
    // Checks each player's money: 20 or more sets one achievement, below 0 sets another, and 0 to
    // 19 sets neither.
    for (int i=0; i<GameManager.Instance.ActivePlayers.Count; i++)
    {
      int lMoney = StatsManager.Instance.GetStatInt(GameManager.Instance.ActivePlayers[i], NGameConstants.EStat.Money);
      if (lMoney >= 20)
      {
        SteamWrapper.Instance.SetAchievement(EAchievement.TIGER_MILLIONAIRE);
      }
      else if (lMoney < 0)
      {
        SteamWrapper.Instance.SetAchievement(EAchievement.BROKE);
      }
    }

    if (GeneralManager.Instance.IsInOnlineMode)
    {
      // Online games store a game-ending marker in PlayerPrefs before the results start.
      PlayerPrefs.SetInt("N_GameEnding", 1);
    }

    GameManager.Instance.ChooseThanksForPlayingNextImage();
    StartCoroutine(CoStartResultsPage());
  }
}
