// The scene setup for the end of a game: scene Credits, the unlock popup prefab, and InGame_School's parts for the
// weekend slots, the prom, the ending background and the results page.
using System;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        // The prom portraits in the order EndingChooseNpcManager indexes them (index 6 is the player: "none of them").
        static readonly string[] kPromNpcs = { "Damien", "Polly", "Scott", "Vera", "Miranda", "Liam", "None" };

        static partial void RegisterEnding()
        {
            // The engine builds the Credits scene with BuildCredits whenever a scene of that name
            // is loaded.
            EngineHost.RegisterScene("Credits", BuildCredits);
            // The key is the resource path under which GeneralManager loads the unlock popup; each
            // load gets a fresh object from BuildUnlockUIPrefab.
            EngineHost.RegisterPrefab("Prefabs/UI/UnlockUI", BuildUnlockUIPrefab);
        }

        // Credits: the epilogue events, then the credits video, then back to Logo.
        static void BuildCredits()
        {
            // Every part of the scene hangs under this UI root.
            GameObject lUi = UiRoot();
            CreditsManager lCredits = Add<CreditsManager>(Child(lUi, "CreditsManager"));
            lCredits.CreditsVideoSprite = Add<UI2DSprite>(Child(lCredits.gameObject, "CreditsVideo"));
            lCredits.CreditsVideoSprite.sprite2D = Sprite.Create("credits_video");
            // Credits gets its own EventManager, with a full event container and a full import
            // from the TSV files, so the epilogue events can play in this scene.
            AddEventManager(lUi);
            // Activation comes last because AddEventManager expects an inactive parent, so
            // EventManager's Awake runs only after the import has filled its events.
            Activate(lUi);
        }

        // The unlock popup: a clickable root with the unlock's description and picture.
        static GameObject BuildUnlockUIPrefab()
        {
            GameObject lRoot = Root("UnlockUI");
            // The collider on the root is what lets a click reach the popup: Launcher's Send
            // reports "no enabled collider" for an object without one, and sends nothing.
            Add<BoxCollider>(lRoot);
            UnlockScreenManager lUnlock = Add<UnlockScreenManager>(lRoot);
            // This is the label GeneralManager fills with the unlock's description; the sprite
            // below gets the unlock's picture.
            lUnlock.labelToChange = Label(lRoot, "UnlockLabel");
            lUnlock.spriteToChange = Add<UI2DSprite>(Child(lRoot, "UnlockSprite"));
            // The prefab is returned active, so UnlockScreenManager can take clicks as soon as
            // GeneralManager places a copy under the NGUI root.
            Activate(lRoot);
            return lRoot;
        }

        /// <summary>
        /// Takes InGame_School's scene root and builds the end-of-game parts onto its
        /// MapNavigation; indexing [0] throws if the scene has no MapNavigation.
        /// </summary>
        static partial void BuildInGameEndParts(GameObject aSceneRoot)
        {
            MapNavigation lMap = aSceneRoot.GetComponentsInChildren<MapNavigation>(true)[0];
            // The scene's own EventManager, inactive ones included, is used if there is one;
            // otherwise the first EventManager of any loaded object is used, and if there is none
            // at all the [0] throws.
            EventManager lEvents = aSceneRoot.GetComponentsInChildren<EventManager>(true).Length > 0
                ? aSceneRoot.GetComponentsInChildren<EventManager>(true)[0]
                : Resources.FindObjectsOfTypeAll<EventManager>()[0];
            // The weekend slots need the EventManager because their OK button calls it; the other
            // three parts only need the map.
            BuildWeekendSlots(lMap, lEvents);
            BuildProm(lMap);
            BuildEndingBackground(lMap);
            BuildResultsPage(lMap);
        }

        // The weekend slot machine over the player icons, and its OK button that starts the interactive event.
        static void BuildWeekendSlots(MapNavigation aMap, EventManager aEvents)
        {
            // Swap destroys the blank object that the MapNavigation field held and returns the new
            // child, and the field is then pointed at that child.
            GameObject lContainer = Swap(aMap.WeekendInteractiveSlotsContainer, Child(aMap.gameObject, "WeekendInteractiveSlotsContainer"));
            aMap.WeekendInteractiveSlotsContainer = lContainer;
            WeekendInteractiveSlots lSlots = Add<WeekendInteractiveSlots>(lContainer);
            lSlots.TimeChange = 0.1f;
            lSlots.TimeToSetSlot = 2f;
            // Both objects already exist when the component is added, so only their names are set
            // here, which lets scripts find them with click and shows them under these names in
            // look.
            lSlots.SlotsUiSprite.name = "WeekendSlotsIcon";
            lSlots.SlotsLabel.name = "WeekendSlotsPlayer";
            // The OK button calls ConfirmWeekendInteractiveEventSlots on the EventManager, and its
            // object replaces the blank one in the map field.
            aMap.WeekendInteractiveSlots_OkButtonGO = Swap(aMap.WeekendInteractiveSlots_OkButtonGO,
                Button(lContainer, "WeekendSlotsOkButton", aEvents, "ConfirmWeekendInteractiveEventSlots").gameObject);
            Add<OnlineButton>(aMap.WeekendInteractiveSlots_OkButtonGO);
            aMap.PlayerIconBorderBlue = Sprite.Create("player_icon_blue");
            aMap.PlayerIconBorderGreen = Sprite.Create("player_icon_green");
            aMap.PlayerIconBorderRed = Sprite.Create("player_icon_red");
            aMap.PlayerIconBorderYellow = Sprite.Create("player_icon_yellow");
        }

        // The prom: seven portraits (six NPCs and the player), each with a hover/click button, and the confirm overlay.
        static void BuildProm(MapNavigation aMap)
        {
            // The container stays inactive while the portraits are built, so nothing on it wakes
            // early.
            GameObject lContainer = Swap(aMap.EndingChooseNpcContainer, Child(aMap.gameObject, "EndingChooseNpcContainer"));
            aMap.EndingChooseNpcContainer = lContainer;
            lContainer.SetActive(false);
            EndingChooseNpcManager lProm = Add<EndingChooseNpcManager>(lContainer);
            lProm.LabelEndingChooseNpc = Label(lContainer, "LabelEndingChooseNpc", "Who do you want to go to the prom with?");
            // All three arrays have one slot per entry of kPromNpcs (seven), so index i names the
            // same portrait in each one; index 6, "None", stands for the player.
            lProm.NpcPromSprites = new EndingChooseNpcManager.CNpcPromSprite[kPromNpcs.Length];
            lProm.NpcPromSpritesReferences = new UIWidget[kPromNpcs.Length];
            lProm.NpcPromButtons = new UIButton[kPromNpcs.Length];
            for (int i = 0; i < kPromNpcs.Length; i++)
            {
                UI2DSprite lSprite = Add<UI2DSprite>(Child(lContainer, kPromNpcs[i]));
                // The sprite name is built from the portrait name: for i = 0 it is
                // "npc_damien_prom".
                lSprite.sprite2D = Sprite.Create("npc_" + kPromNpcs[i].ToLower() + "_prom");
                // Depth 10 + i runs from 10 for Damien to 16 for None, so later portraits draw
                // over earlier ones.
                lSprite.depth = 10 + i;
                Add<TweenScale>(lSprite.gameObject).enabled = false;
                Add<TweenPosition>(lSprite.gameObject).enabled = false;
                Add<TweenColor>(lSprite.gameObject).enabled = false;
                UI2DSprite lGlow = Add<UI2DSprite>(Child(lSprite.gameObject, kPromNpcs[i] + "Glow"));
                lProm.NpcPromSprites[i] = new EndingChooseNpcManager.CNpcPromSprite { cSprite = lSprite, cGlow = lGlow };
                lProm.NpcPromSpritesReferences[i] = Add<UIWidget>(Child(lContainer, kPromNpcs[i] + "Reference"));
                // x = -600 + 200·i puts the seven reference points 200 apart: Damien at -600, Vera
                // at 0, None at 600.
                lProm.NpcPromSpritesReferences[i].transform.localPosition = new Vector3(-600f + 200f * i, 0f, 0f);
                // The button names and method names come from the portrait names ("PromDamien"
                // calls "SelectNpcDamien"), so an entry in kPromNpcs needs matching SelectNpc and
                // HoverNpc methods on EndingChooseNpcManager.
                UIButton lButton = Button(lContainer, "Prom" + kPromNpcs[i], lProm, "SelectNpc" + kPromNpcs[i]);
                UIEventTrigger lTrigger = Add<UIEventTrigger>(lButton.gameObject);
                // Hovering over a portrait calls HoverNpc<Name>, and hovering out calls
                // UnhoverNpcs; Launcher's hover command first sends the hover-out to the object
                // hovered before.
                lTrigger.onHoverOver.Add(new EventDelegate(lProm, "HoverNpc" + kPromNpcs[i]));
                lTrigger.onHoverOut.Add(new EventDelegate(lProm, "UnhoverNpcs"));
                lProm.NpcPromButtons[i] = lButton;
            }
            lProm.SelectionCircle = TweenedSprite(lContainer, "SelectionCircle", true);
            lProm.NpcNameBox = TweenedSprite(lContainer, "NpcNameBox", true);
            // The name label starts as "None of them", the text for the player's own portrait.
            lProm.NpcNameLabel = Label(lProm.NpcNameBox.gameObject, "NpcNameLabel", "None of them");
            lProm.NpcNameArrow = Add<UI2DSprite>(Child(lProm.NpcNameBox.gameObject, "NpcNameArrow"));
            lProm.NpcNameBoxReference = Add<UIWidget>(Child(lContainer, "NpcNameBoxReference"));

            GameObject lConfirm = Child(lContainer, "ConfirmContainer");
            Add<TweenPosition>(lConfirm).enabled = false;
            lProm.ConfirmContainer = lConfirm;
            lProm.ConfirmContainerReference = Add<UIWidget>(Child(lContainer, "ConfirmContainerReference"));
            lProm.LabelEndingConfirmNpc = Label(lConfirm, "LabelEndingConfirmNpc", "Go to the prom with NPC?");
            lProm.LabelHelperAskNone = Label(lConfirm, "LabelHelperAskNone", "Go to the prom alone?");
            lProm.ConfirmPlayerToPromReference = Add<UIWidget>(Child(lConfirm, "ConfirmPlayerToPromReference"));
            lProm.ConfirmNpcToPromReference = Add<UIWidget>(Child(lConfirm, "ConfirmNpcToPromReference"));
            lProm.ConfirmPlayerToPromSprite = TweenedSprite(lConfirm, "ConfirmPlayerToProm", false);
            lProm.ConfirmNpcToPromSprite = TweenedSprite(lConfirm, "ConfirmNpcToProm", false);
            lProm.ConfirmButtonYes = Button(lConfirm, "PromConfirmYes", lProm, "ConfirmNpcChosen");
            lProm.ConfirmButtonNo = Button(lConfirm, "PromConfirmNo", lProm, "CancelChooseNpc");
            // The confirm overlay stays hidden until a portrait is chosen.
            lConfirm.SetActive(false);
            // For a colour "X", reflection fills SelectionCirleSprite_X, CharacterSprite_X and
            // CharacterGlowSprite_X with sprites named from the lower-cased colour; a colour with
            // no such field makes GetField return null, and SetValue then throws.
            foreach (string lColor in kColours)
            {
                Type lType = typeof(EndingChooseNpcManager);
                lType.GetField("SelectionCirleSprite_" + lColor).SetValue(lProm, Sprite.Create("selection_circle_" + lColor.ToLower()));
                lType.GetField("CharacterSprite_" + lColor).SetValue(lProm, Sprite.Create("player_" + lColor.ToLower() + "_prom"));
                lType.GetField("CharacterGlowSprite_" + lColor).SetValue(lProm, Sprite.Create("player_" + lColor.ToLower() + "_glow"));
            }
            // Awake (which reads these fields) runs when the scene's roots activate; MapNavigation hides the container.
            lContainer.SetActive(true);
        }

        /// <summary>
        /// The name box and the selection circle both move and fade, so they get a disabled
        /// TweenAlpha as well; the two confirm portraits only move.
        /// </summary>
        static UI2DSprite TweenedSprite(GameObject aParent, string aName, bool aWithAlpha)
        {
            UI2DSprite lSprite = Add<UI2DSprite>(Child(aParent, aName));
            Add<TweenPosition>(lSprite.gameObject).enabled = false;
            if (aWithAlpha) Add<TweenAlpha>(lSprite.gameObject).enabled = false;
            return lSprite;
        }

        // The curtains that slide in for the prom and the endings.
        static void BuildEndingBackground(MapNavigation aMap)
        {
            GameObject lContainer = Swap(aMap.EndingBgContainer, Child(aMap.gameObject, "EndingBgContainer"));
            aMap.EndingBgContainer = lContainer;
            aMap.EndingBg_UpSprite = Swap(aMap.EndingBg_UpSprite, Add<UI2DSprite>(Child(lContainer, "EndingBg_Up")));
            aMap.EndingBg_DownSprite = Swap(aMap.EndingBg_DownSprite, Add<UI2DSprite>(Child(lContainer, "EndingBg_Down")));
            // Each curtain's tween sits on the curtain sprite itself; Swap removes the whole
            // GameObject of the old blank tween, not just the component.
            aMap.EndingBg_UpTweenP = Swap(aMap.EndingBg_UpTweenP, Add<TweenPosition>(aMap.EndingBg_UpSprite.gameObject));
            aMap.EndingBg_DownTweenP = Swap(aMap.EndingBg_DownTweenP, Add<TweenPosition>(aMap.EndingBg_DownSprite.gameObject));
            aMap.EndingBg_UpTweenP.enabled = false;
            aMap.EndingBg_DownTweenP.enabled = false;
            // The curtains stay hidden until the prom or an ending slides them in.
            lContainer.SetActive(false);
        }

        // The results page: this run's box, all runs' box with three bars, the player award and the NPC award.
        static void BuildResultsPage(MapNavigation aMap)
        {
            GameObject lContainer = Swap(aMap.ResultsPageContainer, Child(aMap.gameObject, "ResultsPageContainer"));
            aMap.ResultsPageContainer = lContainer;

            // ResultsBox hands back each box's tween through out and replaces the reference widget
            // in the map field through ref.
            aMap.Results_ThisRunBox = ResultsBox(aMap.Results_ThisRunBox, lContainer, "Results_ThisRunBox", out aMap.Results_ThisRunBoxTween, ref aMap.Results_ThisRunBoxReference);
            aMap.Results_TotalRunsBox = ResultsBox(aMap.Results_TotalRunsBox, lContainer, "Results_TotalRunsBox", out aMap.Results_TotalRunsBoxTween, ref aMap.Results_TotalRunsBoxReference);
            aMap.Results_PlayerAwardBox = ResultsBox(aMap.Results_PlayerAwardBox, lContainer, "Results_PlayerAwardBox", out aMap.Results_PlayerAwardBoxTween, ref aMap.Results_PlayerAwardBoxReference);
            aMap.Results_NpcAwardBox = ResultsBox(aMap.Results_NpcAwardBox, lContainer, "Results_NpcAwardBox", out aMap.Results_NpcAwardBoxTween, ref aMap.Results_NpcAwardBoxReference);

            GameObject lThisRun = aMap.Results_ThisRunBox.gameObject;
            // The title is a plain label that no field keeps.
            Label(lThisRun, "ThisRunTitle", "This run");
            aMap.Results_ThisRun_NewSecretEndingsLabel = Swap(aMap.Results_ThisRun_NewSecretEndingsLabel, Label(lThisRun, "NewSecretEndings"));
            aMap.Results_ThisRun_NewEventsLabel = Swap(aMap.Results_ThisRun_NewEventsLabel, Label(lThisRun, "NewEvents"));
            aMap.Results_ThisRun_NewOutcomesLabel = Swap(aMap.Results_ThisRun_NewOutcomesLabel, Label(lThisRun, "NewOutcomes"));

            GameObject lTotal = aMap.Results_TotalRunsBox.gameObject;
            Label(lTotal, "TotalRunsTitle", "All runs");
            // Each total label holds "/" until the page writes "<seen>/<total>".
            aMap.Results_TotalRuns_SecretEndingsLabel = Swap(aMap.Results_TotalRuns_SecretEndingsLabel, Label(lTotal, "SecretEndings", "/"));
            aMap.Results_TotalRuns_EventsLabel = Swap(aMap.Results_TotalRuns_EventsLabel, Label(lTotal, "Events", "/"));
            aMap.Results_TotalRuns_OutcomesLabel = Swap(aMap.Results_TotalRuns_OutcomesLabel, Label(lTotal, "Outcomes", "/"));
            // Each bar has a reference widget beside it and a filler sprite that carries its
            // ResultsBarFillerHelper, and the helper is written straight into the map field
            // through out.
            aMap.Results_TotalRuns_SecretEndingsBarReference = Swap(aMap.Results_TotalRuns_SecretEndingsBarReference, Add<UIWidget>(Child(lTotal, "SecretEndingsBarReference")));
            aMap.Results_TotalRuns_EventsBarReference = Swap(aMap.Results_TotalRuns_EventsBarReference, Add<UIWidget>(Child(lTotal, "EventsBarReference")));
            aMap.Results_TotalRuns_OutcomesBarReference = Swap(aMap.Results_TotalRuns_OutcomesBarReference, Add<UIWidget>(Child(lTotal, "OutcomesBarReference")));
            aMap.Results_TotalRuns_SecretEndingsBarFiller = Swap(aMap.Results_TotalRuns_SecretEndingsBarFiller, ResultsBar(lTotal, "SecretEndingsBar", out aMap.Results_TotalRuns_SecretEndingsBarFillerHelper));
            aMap.Results_TotalRuns_EventsBarFiller = Swap(aMap.Results_TotalRuns_EventsBarFiller, ResultsBar(lTotal, "EventsBar", out aMap.Results_TotalRuns_EventsBarFillerHelper));
            aMap.Results_TotalRuns_OutcomesBarFiller = Swap(aMap.Results_TotalRuns_OutcomesBarFiller, ResultsBar(lTotal, "OutcomesBar", out aMap.Results_TotalRuns_OutcomesBarFillerHelper));

            GameObject lPlayer = aMap.Results_PlayerAwardBox.gameObject;
            aMap.Results_PlayerAwardSprite = Swap(aMap.Results_PlayerAwardSprite, Add<UI2DSprite>(Child(lPlayer, "PlayerAwardSprite")));
            aMap.Results_PlayerAwardName = Swap(aMap.Results_PlayerAwardName, Label(lPlayer, "PlayerAwardName"));
            aMap.Results_PlayerAwardText = Swap(aMap.Results_PlayerAwardText, Label(lPlayer, "PlayerAwardText"));

            GameObject lNpc = aMap.Results_NpcAwardBox.gameObject;
            aMap.Results_NpcAwardSprite = Swap(aMap.Results_NpcAwardSprite, Add<UI2DSprite>(Child(lNpc, "NpcAwardSprite")));
            aMap.Results_NpcAwardName = Swap(aMap.Results_NpcAwardName, Label(lNpc, "NpcAwardName"));
            aMap.Results_NpcAwardText = Swap(aMap.Results_NpcAwardText, Label(lNpc, "NpcAwardText"));
            // The results page stays hidden until the end of the game shows it.
            lContainer.SetActive(false);
        }

        /// <summary>
        /// Builds one results box: a sprite under the given name with a disabled TweenPosition,
        /// plus a reference widget named from it ("Results_ThisRunBox" gives
        /// "Results_ThisRunBoxReference").
        /// </summary>
        static UI2DSprite ResultsBox(UI2DSprite aOld, GameObject aParent, string aName, out TweenPosition aTween, ref UIWidget aReference)
        {
            UI2DSprite lBox = Swap(aOld, Add<UI2DSprite>(Child(aParent, aName)));
            aTween = Add<TweenPosition>(lBox.gameObject);
            aTween.enabled = false;
            aReference = Swap(aReference, Add<UIWidget>(Child(aParent, aName + "Reference")));
            return lBox;
        }

        /// <summary>
        /// The bar sprite "results_bar" and its ResultsBarFillerHelper sit on the same object.
        /// </summary>
        static UI2DSprite ResultsBar(GameObject aParent, string aName, out ResultsBarFillerHelper aHelper)
        {
            UI2DSprite lBar = Add<UI2DSprite>(Child(aParent, aName));
            lBar.sprite2D = Sprite.Create("results_bar");
            aHelper = Add<ResultsBarFillerHelper>(lBar.gameObject);
            return lBar;
        }

        /// <summary>Puts a built part in place of the blank one that the field filling left on the component's object.</summary>
        static T Swap<T>(T aOld, T aNew) where T : UnityEngine.Object
        {
            // A component stands for its whole GameObject here, so destroying it removes every
            // component and child of that object; a null aOld, or one that is neither a component
            // nor a GameObject, is left alone.
            GameObject lOld = aOld is Component lComponent ? lComponent.gameObject : aOld as GameObject;
            // Unity's overloaded null check also treats an object that was already destroyed as
            // null, so a blank shared by two fields is only destroyed once.
            if (lOld != null) UnityEngine.Object.DestroyImmediate(lOld);
            // aNew is returned unchanged, so each call site can assign the field in one
            // expression.
            return aNew;
        }
    }
}
