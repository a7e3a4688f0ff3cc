// The scene setup for a new game's start: the prologue (Prologue_Start), the pop quiz intro (PopQuiz_IntroScene)
// and the pop quiz (PopQuiz), with the panels and buttons that PrepareGameManager and PopQuizManager drive.
using System;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        static partial void RegisterPrologue()
        {
            EngineHost.RegisterScene("Prologue_Start", BuildPrologueStart);
            EngineHost.RegisterScene("PopQuiz_IntroScene", BuildPopQuizIntro);
            EngineHost.RegisterScene("PopQuiz", BuildPopQuiz);
        }

        // The prologue events, and between them the panels where the players are set up (the panels and labels are the
        // objects the engine gave PrepareGameManager's fields; their buttons are added here).
        static void BuildPrologueStart()
        {
            GameObject lUi = UiRoot();
            PrepareGameManager lPrepare = Add<PrepareGameManager>(Child(lUi, "PrepareGameManager"));

            Buttons(lPrepare.PlayersNumberPanel, lPrepare,
                "Players1", "L_SetPlayers_1", "Players2", "L_SetPlayers_2", "Players3", "L_SetPlayers_3", "Players4", "L_SetPlayers_4");
            // The game mode, controller mode and love interest have no N_* calls of their own: online, their buttons are mirrored.
            UIButton[] lModeButtons = Buttons(lPrepare.GameModePanel, lPrepare, "GameModeRegular", "SetGameModeRegular", "GameModeShort", "SetGameModeShort");
            UIButton[] lControllerButtons = Buttons(lPrepare.ControllerModePanel, lPrepare, "ControllerShare", "SetControllerModeShare", "ControllerEach", "SetControllerModeEach");
            Add<CheckIsControllerEachPossible>(lControllerButtons[1].gameObject);
            foreach (UIButton lButton in lModeButtons) Add<OnlineButton>(lButton.gameObject);
            foreach (UIButton lButton in lControllerButtons) Add<OnlineButton>(lButton.gameObject);
            lPrepare.CharacterButtons = Buttons(lPrepare.CharacterPanel, lPrepare,
                "CharacterBlue", "SetCurrentPlayerCharacter_Blue", "CharacterGreen", "SetCurrentPlayerCharacter_Green",
                "CharacterRed", "SetCurrentPlayerCharacter_Red", "CharacterYellow", "SetCurrentPlayerCharacter_Yellow");
            Buttons(lPrepare.CustomizePanel, lPrepare,
                "CustomizeName", "OpenCustomizeName", "CustomizePronoun", "OpenCustomizePronoun",
                "ConfirmData", "ConfirmData", "CancelCharacter", "CancelPlayerCharacter");
            Buttons(lPrepare.NamePanel, lPrepare,
                "NameCustomInput", "OpenCustomInputName", "NameConfirm", "ConfirmCustomizeName",
                "NameInputCancel", "CancelNameInput", "NameCancel", "CancelCustomizeName");
            Under(lPrepare.NameInputLabel, lPrepare.NamePanel);
            Buttons(lPrepare.PronounPanel, lPrepare,
                "PronounShe", "ConfirmPronounShe", "PronounHe", "ConfirmPronounHe", "PronounThey", "ConfirmPronounThey",
                "PronounCancel", "CancelCustomizePronoun");
            UIButton[] lLoveButtons = Buttons(lPrepare.LoveInterestPanel, lPrepare, "LoveYes", "SetLoveInterestYes", "LoveNo", "SetLoveInterestNo");
            foreach (UIButton lButton in lLoveButtons) Add<OnlineButton>(lButton.gameObject);

            SkipPrologueHelper lSkip = Add<SkipPrologueHelper>(Child(lUi, "SkipPrologueHelper"));
            ClickTarget(lSkip.SkipButton, lSkip, "SkipPrologueEvent");
            Label(lSkip.SkipButton, "Label", "Skip");
            Add<OnlineButton>(lSkip.SkipButton);

            AddEventManager(lUi);
            Activate(lUi);
        }

        // The pop quiz intro event; when it ends, EventManager opens PopQuiz.
        static void BuildPopQuizIntro()
        {
            GameObject lUi = UiRoot();
            Add<PopQuizManager_Intro>(Child(lUi, "PopQuizManager_Intro"));
            AddEventManager(lUi);
            Activate(lUi);
        }

        // The quiz: a question, up to 6 answer buttons, the result and the button to go on; the stats it sets are
        // stored for InGame_School.
        static void BuildPopQuiz()
        {
            GameObject lUi = UiRoot();
            StatsManager lStats = Add<StatsManager>(Child(lUi, "StatsManager"));
            lStats.StoreStatsForNextScene = true;

            PopQuizManager lQuiz = Add<PopQuizManager>(Child(lUi, "PopQuizManager"));
            lQuiz.AnswerButtons = new UIButton[6];
            lQuiz.AnswerLabels = new UILabel[6];
            for (int i = 0; i < 6; i++)
            {
                lQuiz.AnswerButtons[i] = Button(lQuiz.gameObject, "Answer" + (i + 1), lQuiz, "ConfirmAnswer" + (i + 1));
                lQuiz.AnswerLabels[i] = Label(lQuiz.AnswerButtons[i].gameObject, "AnswerLabel" + (i + 1));
            }
            ClickTarget(lQuiz.NextButton, lQuiz, "AdvanceStepPopQuiz");
            Add<UIKeyNavigation>(lQuiz.NextButton).startsSelected = true;
            Label(lQuiz.NextButton, "Label", "Next");
            Activate(lUi);
        }

        /// <summary>Buttons given as (name, handler) pairs in aPanel, each calling the handler on aTarget and showing its name.</summary>
        static UIButton[] Buttons(GameObject aPanel, MonoBehaviour aTarget, params string[] aButtons)
        {
            UIButton[] lButtons = new UIButton[aButtons.Length / 2];
            for (int i = 0; i < lButtons.Length; i++)
            {
                lButtons[i] = Button(aPanel, aButtons[2 * i], aTarget, aButtons[2 * i + 1], aButtons[2 * i]);
            }
            return lButtons;
        }

        /// <summary>Makes an existing object an NGUI button that calls aMethod on aTarget.</summary>
        static void ClickTarget(GameObject aObject, MonoBehaviour aTarget, string aMethod)
        {
            Add<BoxCollider>(aObject);
            Add<UIButton>(aObject).onClick.Add(new EventDelegate(aTarget, aMethod));
        }
    }
}
