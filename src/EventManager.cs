/*
 * Runs the game's story events: it holds the event tables, per-run history, UI references and
 * speaker sprite settings, and opens or closes the event panel with its background fade. Awake
 * must run before anything else here, because it caches components, creates the run lists and
 * collects every continuation target from the events' continuity data. ResetGame starts a new run:
 * it closes any open event through ResetEvent, clears the per-run history, and rebuilds locked
 * events, past results and big-plotline penalties by matching saved event names against Events.
 * StartEventByName finds an event by name, and SetEventContainerActive shows or hides the panel
 * for ResetEvent and other callers.
 */
using UnityEngine;

public partial class EventManager : MonoBehaviour
{
	private UIButton mBoxOption1Button;

	private UIButton mBoxOption2Button;

	private float mFadeOutSpeed = 2f;

	private float mFadeInSpeed = 2f;

	/// <summary>
	/// These chosen-index fields start at -1, which is the value they hold before any event,
	/// standard event or ending has been chosen.
	/// </summary>
	private int mThisChosenEvent = -1;

	private int mThisChosenStandardEvent = -1;

	private int mThisChosenFinalEnding = -1;

	private int mLastEventSceneAdvanced = -1;

	/// <summary>
	/// The Standard_ arrays are grouped by location and player colour and are hidden from the
	/// inspector, so their contents must be supplied from code rather than edited in the scene.
	/// </summary>
	[HideInInspector]
	public int[] Standard_Class_Blue;

	[HideInInspector]
	public int[] Standard_Class_Green;

	[HideInInspector]
	public int[] Standard_Class_Red;

	[HideInInspector]
	public int[] Standard_Class_Yellow;

	[HideInInspector]
	public int[] Standard_Gym_Blue;

	[HideInInspector]
	public int[] Standard_Gym_Green;

	[HideInInspector]
	public int[] Standard_Gym_Red;

	[HideInInspector]
	public int[] Standard_Gym_Yellow;

	[HideInInspector]
	public int[] Standard_Outdoors_Blue;

	[HideInInspector]
	public int[] Standard_Outdoors_Green;

	[HideInInspector]
	public int[] Standard_Outdoors_Red;

	[HideInInspector]
	public int[] Standard_Outdoors_Yellow;

	[HideInInspector]
	public int[] Standard_Auditorium_Blue;

	[HideInInspector]
	public int[] Standard_Auditorium_Green;

	[HideInInspector]
	public int[] Standard_Auditorium_Red;

	[HideInInspector]
	public int[] Standard_Auditorium_Yellow;

	[HideInInspector]
	public int[] Standard_Bathrooms_Blue;

	[HideInInspector]
	public int[] Standard_Bathrooms_Green;

	[HideInInspector]
	public int[] Standard_Bathrooms_Red;

	[HideInInspector]
	public int[] Standard_Bathrooms_Yellow;

	[HideInInspector]
	public int[] Standard_Library_KS_Blue;

	[HideInInspector]
	public int[] Standard_Library_KS_Green;

	[HideInInspector]
	public int[] Standard_Library_KS_Red;

	[HideInInspector]
	public int[] Standard_Library_KS_Yellow;

	[HideInInspector]
	public int[] Standard_Library_Poker_Blue;

	[HideInInspector]
	public int[] Standard_Library_Poker_Green;

	[HideInInspector]
	public int[] Standard_Library_Poker_Red;

	[HideInInspector]
	public int[] Standard_Library_Poker_Yellow;

	[HideInInspector]
	public int[] Standard_Library_Bitcoin_Blue;

	[HideInInspector]
	public int[] Standard_Library_Bitcoin_Green;

	[HideInInspector]
	public int[] Standard_Library_Bitcoin_Red;

	[HideInInspector]
	public int[] Standard_Library_Bitcoin_Yellow;

	[HideInInspector]
	public int[] Standard_Library_Scam_Blue;

	[HideInInspector]
	public int[] Standard_Library_Scam_Green;

	[HideInInspector]
	public int[] Standard_Library_Scam_Red;

	[HideInInspector]
	public int[] Standard_Library_Scam_Yellow;

	/// <summary>
	/// Index of the last standard event in Events; the lookups in Awake, ResetGame and
	/// CheckLockedEvents only search indices above it.
	/// </summary>
	[HideInInspector]
	public int LastStandardEvent;

	[HideInInspector]
	public int Shopkeeper_SpecialCafeteria;

	[HideInInspector]
	public int DamienFight_BigPlotlineStart;

	[HideInInspector]
	public int DamienFight_SpecialCafeteria;

	[HideInInspector]
	public int MirandaFakeNobility_BigPlotlineStart;

	[HideInInspector]
	public int MirandaFakeNobility_SpecialCafeteria;

	[HideInInspector]
	public int Blobert_Ending;

	[HideInInspector]
	public int Coven_Ending;

	[HideInInspector]
	public int Zgord_Ending;

	[HideInInspector]
	public int Calculester_Ending;

	[HideInInspector]
	public int Shopkeeper_Ending;

	[SerializeField]
	public CSecretEndingConditions[] SecretEndingsConditions;

	[SerializeField]
	public CAward[] Awards;

	public Sprite SpriteOptionArrow_Blue;

	public Sprite SpriteOptionArrow_Green;

	public Sprite SpriteOptionArrow_Red;

	public Sprite SpriteOptionArrow_Yellow;

	public Sprite SpriteOptionDialogBox_Black;

	public Sprite SpriteOptionDialogBox_Blue;

	public Sprite SpriteOptionDialogBox_Green;

	public Sprite SpriteOptionDialogBox_Red;

	public Sprite SpriteOptionDialogBox_Yellow;

	public Sprite SpriteSticker_Narrator;

	public Sprite SpriteSticker_Damien;

	public Sprite SpriteSticker_Liam;

	public Sprite SpriteSticker_Scott;

	public Sprite SpriteSticker_Vera;

	public Sprite SpriteSticker_Polly;

	public Sprite SpriteSticker_Miranda;

	public Sprite SpriteSticker_Shopkeeper;

	public Sprite SpriteSticker_Coach;

	public Sprite SpriteSticker_Coven;

	public Sprite SpriteSticker_Hunter;

	public Sprite SpriteSticker_Prince;

	public Sprite SpriteSticker_WolfPack;

	public Sprite SpriteSticker_Blobert;

	public Sprite SpriteSticker_Calculester;

	public Sprite SpriteSticker_Faith;

	public Sprite SpriteSticker_Hope;

	public Sprite SpriteSticker_Blue;

	public Sprite SpriteSticker_Green;

	public Sprite SpriteSticker_Red;

	public Sprite SpriteSticker_Yellow;

	public Sprite SpriteStatFeedback_Smarts_Good;

	public Sprite SpriteStatFeedback_Smarts_Bad;

	public Sprite SpriteStatFeedback_Boldness_Good;

	public Sprite SpriteStatFeedback_Boldness_Bad;

	public Sprite SpriteStatFeedback_Creativity_Good;

	public Sprite SpriteStatFeedback_Creativity_Bad;

	public Sprite SpriteStatFeedback_Charm_Good;

	public Sprite SpriteStatFeedback_Charm_Bad;

	public Sprite SpriteStatFeedback_Fun_Good;

	public Sprite SpriteStatFeedback_Fun_Bad;

	public Sprite SpriteStatFeedback_Money_Good;

	public Sprite SpriteStatFeedback_Money_Bad;

	[HideInInspector]
	public GameObject EventContainer;

	[HideInInspector]
	public GameObject NormalEventContainer;

	[HideInInspector]
	public GameObject OptionsEventContainer;

	[HideInInspector]
	public GameObject BorderStickersContainer;

	[HideInInspector]
	public UILabel EventTextLabel;

	[HideInInspector]
	public UILabel EventTextOption1Label;

	[HideInInspector]
	public UILabel EventTextOption2Label;

	[HideInInspector]
	public UI2DSprite OptionArrow;

	[HideInInspector]
	public UIWidget OptionArrowReference;

	[HideInInspector]
	public Transform BoxOption1;

	[HideInInspector]
	public Transform BoxOption2;

	[HideInInspector]
	public UI2DSprite BoxOption1UiSprite;

	[HideInInspector]
	public UI2DSprite BoxOption2UiSprite;

	/// <summary>
	/// Focused speakers are drawn wider than unfocused ones (734 against 680, and 1012 against 890
	/// for large speakers), and each size has its own aspect constant.
	/// </summary>
	private const int mSpeakerSpriteWidth_Unfocused = 680;

	private const int mSpeakerSpriteWidth_Focused = 734;

	private const float mSpeakerSpriteAspect = 0.52593f;

	private const int mLargeSpeakerSpriteWidth_Unfocused = 890;

	private const int mLargeSpeakerSpriteWidth_Focused = 1012;

	private const float mLargeSpeakerSpriteAspect = 0.7037f;

	/// <summary>
	/// A focused speaker's sprite order is one above an unfocused speaker's order.
	/// </summary>
	private const int mSpriteOrderForFocused = 23;

	private const int mSpriteOrderForUnfocused = 22;

	public UI2DSprite UISprite_Frame;

	public UI2DSprite UISprite_BG;

	[HideInInspector]
	public UI2DSprite WhoSpeaksSticker;

	[HideInInspector]
	public UIWidget StatFeedbackReference;

	[HideInInspector]
	public UI2DSprite StatFeedbackSprite;

	private UI2DSprite StatFeedbackHeart;

	private UI2DSprite StatFeedbackHeartBreak;

	private TypewriterEffect mEventTypewriterText;

	private int mSelectedEventOption;

	/// <summary>
	/// The six mPendingStatChanges_ lists are parallel: entry i of each describes one queued
	/// change, so they must always be added to and cleared together to stay index-aligned.
	/// </summary>
	private System.Collections.Generic.List<NGameConstants.EPlayerColor> mPendingStatChanges_PlayerToChange;

	private System.Collections.Generic.List<bool> mPendingStatChanges_IncreaseOrDecrease;

	private System.Collections.Generic.List<string> mPendingStatChanges_StatString;

	private System.Collections.Generic.List<int> mPendingStatChanges_HowMuch;

	private System.Collections.Generic.List<bool> mPendingStatChanges_AlsoInteractive;

	private System.Collections.Generic.List<NGameConstants.EPlayerColor> mPendingStatChanges_InteractivePlayer;

	private int mLastEventChoiceEnum;

	private bool mLastEventHadCoven;

	/// <summary>
	/// Per-run histories, emptied in ResetGame; standard events are tracked separately for each
	/// location.
	/// </summary>
	private System.Collections.Generic.List<int> mEventsOccurredInThisRun;

	private System.Collections.Generic.List<int> mStandardEventsOccurredInThisRun_Auditorium;

	private System.Collections.Generic.List<int> mStandardEventsOccurredInThisRun_Class;

	private System.Collections.Generic.List<int> mStandardEventsOccurredInThisRun_Outdoors;

	private System.Collections.Generic.List<int> mStandardEventsOccurredInThisRun_Gym;

	private System.Collections.Generic.List<int> mStandardEventsOccurredInThisRun_Bathrooms;

	private System.Collections.Generic.List<int> mStandardEventsOccurredInThisRun_Library;

	/// <summary>
	/// Indices of non-standard events from saved all-time progress, split into seen and failed;
	/// both lists are rebuilt from scratch on every ResetGame.
	/// </summary>
	private System.Collections.Generic.List<int> mPastProgressEventsFailed;

	private System.Collections.Generic.List<int> mPastProgressEventsSeen;

	/// <summary>
	/// Maps an event index to its saved penalty; ResetGame rebuilds it before it checks whether any
	/// saved penalties exist, so after a reset it is empty rather than null.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, int> mBigPlotlinePenalties;

	private System.Collections.Generic.List<string> mBigPlotlinePenaltiesToReduceOnEnd;

	private System.Collections.Generic.List<int> mBigPlotlinesForbidden;

	private bool mVisitedAuditorium = false;

	private bool mVisitedClass = false;

	private bool mVisitedOutdoors = false;

	private bool mVisitedGym = false;

	private bool mVisitedBathrooms = false;

	/// <summary>
	/// Unique continuation event indices collected once in Awake; ResetGame does not clear it
	/// because it depends only on the event data.
	/// </summary>
	private System.Collections.Generic.List<int> mContinuationEvents;

	private System.Collections.Generic.Dictionary<string, bool> mNpcShowedDefaultOutfit;

	private NGameConstants.EEventLayoutType mPreviousSceneLayout;

	private System.Collections.Generic.List<string> mSpeakersInThisScene;

	private int mInteractiveEventIndexChosen;

	private NGameConstants.EPlayerColor mInteractive_PlayerToPlay;

	private NGameConstants.EPlayerColor mInteractive_Player1;

	private NGameConstants.EPlayerColor mInteractive_Player2;

	private NGameConstants.EPlayerColor mInteractive_PreviousPlayerToPlay2P;

	private System.Collections.Generic.List<string> mPreviousSceneSpeakers;

	private bool mIsTransitioning;

	private System.Collections.Generic.List<CNPCSprite> mSpritesToCheckTransition;

	private System.Collections.Generic.List<CNPCSprite> mSpritesWaitingForLayoutTransition;

	private GameObject mCurrentStandardAnimationGO;

	private float mChoicesShownTimer;

	private System.Collections.Generic.List<SActiveContinuity> mActiveContinuities;

	private System.Collections.Generic.Dictionary<int, int> mCafeteriaEventsChosenForThisTurn;

	private System.Collections.Generic.List<string> mBannedTags;

	private System.Collections.Generic.List<string> mMoreTags;

	/// <summary>
	/// Created lazily by CheckLockedEvents and cleared on later calls.
	/// </summary>
	private System.Collections.Generic.List<int> mLockedEventsIndices;

	private bool mGoodRelationshipCalculatedFlag;

	private System.Collections.Generic.List<NGameConstants.EPlayerColor> mGoodRelationshipPlayersChosen;

	private System.Collections.Generic.List<string> mGoodRelationshipPlayersChosen_Npcs;

	private int mEpilogueCustomLineCount;

	private string mLastLoveNpc;

	private string mLastCafeteriaNpcForChangingLock;

	private bool mInteractiveWeekendSetFlag;

	private void Awake()
	{
		// Sets the shared Instance before anything else, because CheckLockedEvents reads Events
		// through Instance.
		Instance = this;
		mEventTypewriterText = EventTextLabel.GetComponent<TypewriterEffect>();
		mEventsOccurredInThisRun = new System.Collections.Generic.List<int>();
		mStandardEventsOccurredInThisRun_Auditorium = new System.Collections.Generic.List<int>();
		mStandardEventsOccurredInThisRun_Bathrooms = new System.Collections.Generic.List<int>();
		mStandardEventsOccurredInThisRun_Class = new System.Collections.Generic.List<int>();
		mStandardEventsOccurredInThisRun_Gym = new System.Collections.Generic.List<int>();
		mStandardEventsOccurredInThisRun_Outdoors = new System.Collections.Generic.List<int>();
		mStandardEventsOccurredInThisRun_Library = new System.Collections.Generic.List<int>();
		mChallengesOccurredInThisRun = new System.Collections.Generic.List<int>();
		mBannedTags = new System.Collections.Generic.List<string>();
		mMoreTags = new System.Collections.Generic.List<string>();
		mActiveContinuities = new System.Collections.Generic.List<SActiveContinuity>();
		mContinuationEvents = new System.Collections.Generic.List<int>();
		mCafeteriaEventsChosenForThisTurn = new System.Collections.Generic.Dictionary<int, int>();
		mNpcShowedDefaultOutfit = new System.Collections.Generic.Dictionary<string, bool>();
		mSpeakersInThisScene = new System.Collections.Generic.List<string>();
		mPreviousSceneSpeakers = new System.Collections.Generic.List<string>();
		mSpritesWaitingForLayoutTransition = new System.Collections.Generic.List<CNPCSprite>();
		mSpritesToCheckTransition = new System.Collections.Generic.List<CNPCSprite>();
		mTransitionSpritesCorrespondency = new System.Collections.Generic.Dictionary<CNPCSprite, CTransitionSprite>();
		mPendingStatChanges_PlayerToChange = new System.Collections.Generic.List<NGameConstants.EPlayerColor>();
		mPendingStatChanges_IncreaseOrDecrease = new System.Collections.Generic.List<bool>();
		mPendingStatChanges_StatString = new System.Collections.Generic.List<string>();
		mPendingStatChanges_HowMuch = new System.Collections.Generic.List<int>();
		mPendingStatChanges_AlsoInteractive = new System.Collections.Generic.List<bool>();
		mPendingStatChanges_InteractivePlayer = new System.Collections.Generic.List<NGameConstants.EPlayerColor>();
		mBoxOption1Button = BoxOption1.GetComponent<UIButton>();
		mBoxOption2Button = BoxOption2.GetComponent<UIButton>();
		// Requires StatFeedbackSprite to have children named "heart" and "heartbreak"; without
		// them Find returns null and the GetComponent call throws, so Awake does not finish.
		StatFeedbackHeart = StatFeedbackSprite.transform.Find("heart").GetComponent<UI2DSprite>();
		StatFeedbackHeartBreak = StatFeedbackSprite.transform.Find("heartbreak").GetComponent<UI2DSprite>();
		// Only events after the standard range can carry continuity data; an event whose data is
		// null or not initialized is skipped.
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].ContinuityData == null || !Events[i].ContinuityData.Initialized)
			{
				continue;
			}
			// Each of the four outcomes (option 1 or 2, success or failure) can name a
			// continuation event, and -1 means none. The Contains check keeps the list free of
			// duplicates, so if two events lead to index 40, 40 is stored once.
			if (Events[i].ContinuityData.Option1Success_ContinuityIndex != -1 && !mContinuationEvents.Contains(Events[i].ContinuityData.Option1Success_ContinuityIndex))
			{
				mContinuationEvents.Add(Events[i].ContinuityData.Option1Success_ContinuityIndex);
			}
			if (Events[i].ContinuityData.Option1Failure_ContinuityIndex != -1 && !mContinuationEvents.Contains(Events[i].ContinuityData.Option1Failure_ContinuityIndex))
			{
				mContinuationEvents.Add(Events[i].ContinuityData.Option1Failure_ContinuityIndex);
			}
			if (Events[i].ContinuityData.Option2Success_ContinuityIndex != -1 && !mContinuationEvents.Contains(Events[i].ContinuityData.Option2Success_ContinuityIndex))
			{
				mContinuationEvents.Add(Events[i].ContinuityData.Option2Success_ContinuityIndex);
			}
			if (Events[i].ContinuityData.Option2Failure_ContinuityIndex != -1 && !mContinuationEvents.Contains(Events[i].ContinuityData.Option2Failure_ContinuityIndex))
			{
				mContinuationEvents.Add(Events[i].ContinuityData.Option2Failure_ContinuityIndex);
			}
		}
	}

	public void ResetGame()
	{
		// Closes any open event first, so the panel, tweens and transition sprites are reset
		// before the run data is cleared.
		ResetEvent();
		mEventsOccurredInThisRun.Clear();
		mStandardEventsOccurredInThisRun_Auditorium.Clear();
		mStandardEventsOccurredInThisRun_Bathrooms.Clear();
		mStandardEventsOccurredInThisRun_Class.Clear();
		mStandardEventsOccurredInThisRun_Gym.Clear();
		mStandardEventsOccurredInThisRun_Outdoors.Clear();
		mStandardEventsOccurredInThisRun_Library.Clear();
		mChallengesOccurredInThisRun.Clear();
		mActiveContinuities.Clear();
		mBannedTags.Clear();
		mMoreTags.Clear();
		mNpcShowedDefaultOutfit.Clear();
		mVisitedAuditorium = false;
		mVisitedClass = false;
		mVisitedOutdoors = false;
		mVisitedGym = false;
		mVisitedBathrooms = false;
		mLastLoveNpc = string.Empty;
		mLastCafeteriaNpcForChangingLock = string.Empty;
		mPendingStatChanges_PlayerToChange.Clear();
		mPendingStatChanges_IncreaseOrDecrease.Clear();
		mPendingStatChanges_StatString.Clear();
		mPendingStatChanges_HowMuch.Clear();
		mPendingStatChanges_AlsoInteractive.Clear();
		mPendingStatChanges_InteractivePlayer.Clear();
		// Locked events are looked up again on every reset because GeneralManager's locked list
		// can change between runs.
		CheckLockedEvents();
		mPastProgressEventsFailed = new System.Collections.Generic.List<int>();
		mPastProgressEventsSeen = new System.Collections.Generic.List<int>();
		// If no all-time record exists, both past-progress lists stay empty.
		if (GeneralManager.Instance.Progress_EventsSeenAllTime_EventName != null)
		{
			for (int i = 0; i < GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.Count; i++)
			{
				int lEventIndex = -1;
				// Saved progress stores event names without their first six characters, so each
				// saved name is compared with EventName.Substring(6); every event name must
				// therefore be at least six characters long or Substring throws.
				for (int j = LastStandardEvent + 1; j < Events.Length; j++)
				{
					if (Events[j].EventName.Substring(6) == GeneralManager.Instance.Progress_EventsSeenAllTime_EventName[i])
					{
						lEventIndex = j;
						break;
					}
				}
				// A saved name that matches no event is skipped. A name saved twice is added
				// twice, because neither list checks for duplicates.
				if (lEventIndex != -1)
				{
					// An event counts as seen when choice flag 0 or choice flag 2 of its saved
					// record is set; otherwise it counts as failed.
					if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][0] || GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][2])
					{
						mPastProgressEventsSeen.Add(lEventIndex);
					}
					else
					{
						mPastProgressEventsFailed.Add(lEventIndex);
					}
				}
			}
		}
		mBigPlotlinePenalties = new System.Collections.Generic.Dictionary<int, int>();
		// The early return skips only the penalty rebuild, since every other reset step has
		// already run.
		if (GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName == null)
		{
			return;
		}
		// The penalty list is read by the same index k as the name list, so the two saved lists
		// must have the same length and order.
		for (int k = 0; k < GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName.Count; k++)
		{
			int lEventIndex = -1;
			for (int l = LastStandardEvent + 1; l < Events.Length; l++)
			{
				if (Events[l].EventName.Substring(6) == GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName[k])
				{
					lEventIndex = l;
					break;
				}
			}
			// When a saved name occurs more than once, only its first penalty is kept; later
			// entries are ignored.
			if (lEventIndex != -1 && !mBigPlotlinePenalties.ContainsKey(lEventIndex))
			{
				mBigPlotlinePenalties.Add(lEventIndex, GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty[k]);
			}
		}
	}

	private void CheckLockedEvents()
	{
		if (mLockedEventsIndices == null)
		{
			mLockedEventsIndices = new System.Collections.Generic.List<int>();
		}
		else
		{
			mLockedEventsIndices.Clear();
		}
		// Each locked name is matched against non-standard events only, and the search stops at
		// the first match; names with no match add nothing.
		for (int i = 0; i < GeneralManager.Instance.LockedEvents.Count; i++)
		{
			for (int j = LastStandardEvent + 1; j < Events.Length; j++)
			{
				if (GeneralManager.Instance.LockedEvents[i] == Instance.Events[j].EventName.Substring(6))
				{
					mLockedEventsIndices.Add(j);
					break;
				}
			}
		}
	}

	public void ResetEvent(bool aSkipBackgroundReset = false)
	{
		// Hides the panel first. aSkipBackgroundReset lets a caller close the event without
		// touching the fader or the blur.
		SetEventContainerActive(false, aSkipBackgroundReset);
		mEventActive = false;
		mEventTypewriterText.ResetToBeginning();
		// Resets the tween state before the transition lists are cleared, so no tween keeps
		// running on sprites that have been forgotten.
		ResetAllTweenFlags();
		ResetAllTweenW();
		ResetAllTweenC();
		// None makes the next scene count as having no previous layout to transition from.
		mPreviousSceneLayout = NGameConstants.EEventLayoutType.None;
		mIsTransitioning = false;
		mSpritesWaitingForLayoutTransition.Clear();
		mSpritesToCheckTransition.Clear();
		mTransitionSpritesCorrespondency.Clear();
		mSpeakersInThisScene.Clear();
		// The running standard animation object is destroyed and the reference cleared, so a
		// second ResetEvent call does nothing here.
		if (mCurrentStandardAnimationGO)
		{
			Object.Destroy(mCurrentStandardAnimationGO);
			mCurrentStandardAnimationGO = null;
		}
	}

	/// <summary>
	/// Returns true when a matching event was found and started. On no match it logs an error,
	/// starts event 0 and returns false, so the caller still gets an event either way.
	/// </summary>
	public bool StartEventByName(string aEventName)
	{
		int lEventIndex = -1;
		// Unlike the other name lookups, this one also searches the standard events, starting from
		// index 0.
		for (int i = 0; i < Events.Length; i++)
		{
			// The match ignores case and the first six characters of EventName; for example
			// "intro" and "INTRO" both match an event whose name after those six characters is
			// "Intro".
			if (Events[i].EventName.Substring(6).ToUpper() == aEventName.ToUpper())
			{
				lEventIndex = i;
				break;
			}
		}
		if (lEventIndex == -1)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Event by name not found! -> " + aEventName, true, false);
			StartEvent(0);
			return false;
		}
		StartEvent(lEventIndex);
		return true;
	}

	/// <summary>
	/// Shows or hides the event panel and, during play, fades the background to match.
	/// </summary>
	private void SetEventContainerActive(bool aActive, bool aSkipBackgroundReset = false)
	{
		// Without a GameManager the panel is simply toggled, with no fade, no blur and no early
		// return.
		if (!GameManager.Instance)
		{
			EventContainer.SetActive(aActive);
		}
		else
		{
			// Returning when the panel is already in the requested state keeps a repeated call
			// from restarting the fade or building the blur texture again.
			if (EventContainer.activeSelf == aActive)
			{
				return;
			}
			if (!aSkipBackgroundReset)
			{
				if (GeneralManager.Instance.UseBlurMode)
				{
					// In blur mode, opening fades to the blur-mode alpha and builds the blur
					// texture, while closing fades back to 0 at speed 1.5 and deactivates the
					// blur.
					if (aActive)
					{
						FaderManager.Instance.FadeToAlpha(NGameConstants.GameConstants.FaderAlpha_BlurBg, NGameConstants.GameConstants.FaderSpeed_BlurBg, 0f, 1);
						BlurBackground.Instance.BuildAndActivateBlurTexture();
					}
					else
					{
						FaderManager.Instance.FadeToAlpha(0f, 1.5f, 0f, 1);
						BlurBackground.Instance.DeactivateBlurTexture();
					}
				}
				else if (aActive)
				{
					FaderManager.Instance.FadeToAlpha(NGameConstants.GameConstants.FaderAlpha_NoBlurBg, NGameConstants.GameConstants.FaderSpeed_NoBlurBg, 0f, 1);
				}
				else
				{
					FaderManager.Instance.FadeToAlpha(0f, 1.5f, 0f, 1);
				}
			}
			// The panel is toggled after the fade has started, and also when aSkipBackgroundReset
			// skipped the fade entirely.
			EventContainer.SetActive(aActive);
		}
	}
}
