// A new local game's start: the prologue (players, names, pronouns, game mode, love interests), the pop quiz intro and
// the quiz, up to the request for InGame_School, with what they leave in PlayerPrefs for GameManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    public class PrologueTests
    {
        // Boots, opens the prologue through the loading scene and runs the script; returns what the script printed.
        static string PlayPrologue(GameRun aRun, string aScript)
        {
            aRun.Play("wait 1\n", false);
            StringWriter lOut = new StringWriter();
            TextWriter lOld = Console.Out;
            Console.SetOut(lOut);
            try
            {
                GeneralManager.Instance.LoadSceneWithLoading("Prologue_Start");
                Start.Launcher.RunScript(new StringReader("wait 3\nkey Return\nwait 1\n" + aScript), lOut);
            }
            finally
            {
                Console.SetOut(lOld);
            }
            return lOut.ToString();
        }

        // One player's character, with a typed name (lower-case keys) and a pronoun button, or the defaults.
        static string Player(string aColour, string aName = null, string aPronoun = null)
        {
            string lScript = "click Character" + aColour + "\n";
            if (aName != null)
            {
                lScript += "click CustomizeName\nclick NameCustomInput\n";
                foreach (char c in aName) lScript += "key " + char.ToUpperInvariant(c) + "\n";
                lScript += "click NameConfirm\n";
            }
            if (aPronoun != null) lScript += "click CustomizePronoun\nclick Pronoun" + aPronoun + "\n";
            return lScript + "click ConfirmData\n";
        }

        [Fact]
        public void TwoPlayersPlayPrologueAndQuizIntoSchool()
        {
            using (GameRun lRun = new GameRun())
            {
                string lScript = "click Players2\nclick GameModeShort\nclick ControllerShare\n"
                    + Player("Red", "ann", "They") + Player("Blue", "bob", "He")
                    + "wait 3\nkey Return\nwait 2\nkey Return\nwait 2\n";
                // The Skip button hides while a love question is asked and shows again for the NPC's event.
                lScript += "look\nclick LoveYes\nclick LoveYes\nwait 1\nlook\nwait 2\nkey Return\nwait 2\n";
                for (int i = 1; i < NGameConstants.GameConstants.LovableNpcs.Length; i++) lScript += "click LoveYes\nclick LoveNo\nwait 3\nkey Return\nwait 2\n";
                lScript += "key Return\nwait 3\nkey Return\nwait 3\nkey Return\nwait 3\nlook\n";
                for (int i = 0; i < 6; i++) lScript += "click Answer" + (i % 3 + 1) + "\nclick NextButton\n";
                string lOut = PlayPrologue(lRun, lScript);

                Assert.Contains("label UI Root/PopQuizManager/QuestionLabel: ann: ", lOut);
                string[] lLooks = lOut.Split("== look: scene Prologue_Start ==");
                Assert.Contains("CurrentPlayerLabel: ann: interested in MIRANDA?", lLooks[1]);
                Assert.DoesNotContain("SkipButton", lLooks[1]);
                Assert.Contains("SkipPrologueHelper/SkipButton/Label: Skip", lLooks[2]);
                Assert.Equal("InGame_School", PlayerPrefs.GetString("SceneToLoad"));
                Assert.Equal(2, PlayerPrefs.GetInt("Players"));
                Assert.Equal("Red", PlayerPrefs.GetString("Player1"));
                Assert.Equal("Blue", PlayerPrefs.GetString("Player2"));
                Assert.Equal("ann", PlayerPrefs.GetString("Red_Name"));
                Assert.Equal("THEY", PlayerPrefs.GetString("Red_Pronoun"));
                Assert.Equal("bob", PlayerPrefs.GetString("Blue_Name"));
                Assert.Equal("HE", PlayerPrefs.GetString("Blue_Pronoun"));
                Assert.Equal("MultiShort", PlayerPrefs.GetString("GameMode"));
                Assert.Equal(1, PlayerPrefs.GetInt("Red_LoveInt_MIRANDA"));
                Assert.Equal(1, PlayerPrefs.GetInt("Blue_LoveInt_MIRANDA"));
                Assert.Equal(0, PlayerPrefs.GetInt("Blue_LoveInt_VERA", -1));
                foreach (string lColour in new[] { "Red", "Blue" })
                {
                    // Three answers of +3, and -1 to another stat with points after the last one (when there is one).
                    int[] lStats = Enum.GetNames(typeof(NGameConstants.EStat)).Select(s => PlayerPrefs.GetInt(lColour + "_Stat_" + s, -99)).ToArray();
                    Assert.All(lStats, v => Assert.InRange(v, 0, 9));
                    Assert.InRange(lStats.Sum(), 8, 9);
                }
                Assert.DoesNotContain("Exception", lOut);
                EngineHost.Shutdown();
            }
        }

        [Fact]
        public void FourPlayersTakeTheColoursInTheirOrderWithDefaultNames()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = PlayPrologue(lRun, "click Players4\nclick GameModeRegular\nclick ControllerEach\nclick ControllerShare\n"
                    + Player("Yellow") + Player("Green") + Player("Blue") + Player("Red") + "wait 3\nlook\n");

                Assert.Equal(4, PlayerPrefs.GetInt("Players"));
                Assert.Equal(new[] { "Yellow", "Green", "Blue", "Red" }, Enumerable.Range(1, 4).Select(i => PlayerPrefs.GetString("Player" + i)));
                Assert.Equal("Yellow", PlayerPrefs.GetString("Yellow_Name"));
                Assert.Equal("HE", PlayerPrefs.GetString("Green_Pronoun"));
                Assert.Equal("SHE", PlayerPrefs.GetString("Blue_Pronoun"));
                Assert.Equal("MultiRegular", PlayerPrefs.GetString("GameMode"));
                Assert.Contains("EventTextLabel: Prom is coming and everyone wants a date.", lOut);
                EngineHost.Shutdown();
            }
        }

        // The four-player path from the start: Logo -> Play -> voice popup -> prologue (4 players, names,
        // pronouns, short game) -> love interests -> quiz intro -> quiz (12 answers) -> InGame_School. The school map opens
        // with the four players in their order, their names and the game mode, the first player's banner and stat box;
        // the other boxes stay hidden until their turn (StatsManager's rule), but each player's quiz stats are loaded.
        [Fact]
        public void FourPlayersPlayFromTheStartIntoSchool()
        {
            using (GameRun lRun = new GameRun())
            {
                string lScript = "wait 3\nclick PlayButton\nwait 1.5\nclick VoiceYesButton\nwait 4\nwait 3\nkey Return\nwait 1\n"
                    + "click Players4\nclick GameModeShort\nclick ControllerShare\n"
                    + Player("Green", "cal", "They") + Player("Yellow", "dee", "She") + Player("Red", "eve", "He") + Player("Blue")
                    + "wait 3\nkey Return\nwait 2\nkey Return\nwait 2\n";
                for (int i = 0; i < NGameConstants.GameConstants.LovableNpcs.Length; i++) lScript += "click LoveYes\nclick LoveNo\nclick LoveYes\nclick LoveNo\nwait 3\nkey Return\nwait 2\n";
                lScript += "key Return\nwait 3\nkey Return\nwait 3\nkey Return\nwait 3\n";
                for (int i = 0; i < 12; i++) lScript += "click Answer" + (i % 3 + 1) + "\nclick NextButton\n";
                string lOut = lRun.Play(lScript + "wait 10\nlook\n", false);

                Assert.DoesNotContain("Exception", lOut);
                Assert.Equal("InGame_School", SceneManager.GetActiveScene().name);
                NGameConstants.EPlayerColor[] lOrder = { NGameConstants.EPlayerColor.Green, NGameConstants.EPlayerColor.Yellow,
                    NGameConstants.EPlayerColor.Red, NGameConstants.EPlayerColor.Blue };
                Assert.Equal(lOrder, GameManager.Instance.ActivePlayers);
                Assert.Equal(new[] { "cal", "dee", "eve", "Blue" }, lOrder.Select(c => GameManager.Instance.PlayerNames[c]));
                Assert.Equal(new[] { "THEY", "SHE", "HE", "SHE" }, lOrder.Select(c => GameManager.Instance.PlayerPronouns[c]));
                Assert.Equal(NGameConstants.EGameMode.MultiShort, GeneralManager.Instance.CurrentGameMode);
                Assert.Equal(NGameConstants.EPlayerColor.Green, GameManager.Instance.CurrentPlayerColor);
                Assert.Contains("sprite InGame/Map/BG_Map: MapNone", lOut);
                Assert.Contains("label InGame/Hud/CurrentPlayerLabel: " + NGameConstants.GameConstants.GetColorTagForPlayer(lOrder[0]) + "cal\n", lOut);
                Assert.Contains("sprite InGame/Hud/PlayerTurn: PlayerIconBorder_Green\n", lOut);
                foreach (NGameConstants.EPlayerColor lColour in lOrder)
                {
                    // Each player's quiz stats (three answers of +3, and maybe -1) are the stats the school starts with.
                    int[] lStats = Enum.GetValues(typeof(NGameConstants.EStat)).Cast<NGameConstants.EStat>()
                        .Select(s => StatsManager.Instance.GetStatInt(lColour, s)).ToArray();
                    Assert.InRange(lStats.Sum(), 8, 9);
                    Assert.Equal(PlayerPrefs.GetInt(lColour + "_Stat_Charm", -1), lStats[(int)NGameConstants.EStat.Charm]);
                    // Only the first player's box is on screen, with all six stats.
                    Assert.Equal(lColour == lOrder[0], lOut.Contains("label InGame/StatsManager/StatBox" + lColour + "/"));
                }
                int lMoney = StatsManager.Instance.GetStatInt(lOrder[0], NGameConstants.EStat.Money);
                Assert.Contains("label InGame/StatsManager/StatBoxGreen/Money: $" + lMoney + "\n", lOut);
                Assert.Equal(6, lOut.Split("label InGame/StatsManager/StatBoxGreen/").Length - 1);
                EngineHost.Shutdown();
            }
        }

        [Fact]
        public void NameInputCancelEmptyNameAndTakenColour()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = PlayPrologue(lRun, "click Players2\nclick GameModeShort\nclick ControllerShare\nclick CharacterGreen\n"
                    // Typing then cancelling the input shows the current name again; Backspace deletes a letter.
                    + "click CustomizeName\nclick NameCustomInput\nkey Z\nkey X\nkey Backspace\nlook\nclick NameInputCancel\nlook\n"
                    // An empty name keeps the current one.
                    + "click NameCustomInput\nclick NameConfirm\nlook\n"
                    // Leaving the name panel, then the colour, goes back to the colour choice; the colour's name and
                    // pronoun set before the cancel are dropped.
                    + "click CustomizeName\nclick NameCancel\nclick CustomizeName\nclick NameCustomInput\nkey I\nkey V\nkey Y\nclick NameConfirm\n"
                    + "click CustomizePronoun\nclick PronounShe\nclick CancelCharacter\nclick CharacterGreen\nlook\nclick ConfirmData\nlook\n"
                    // A colour already taken is switched off for the next player.
                    + "click CharacterGreen\nlook\n");

                Assert.Contains("NamePanel/NameInputLabel: z\n", lOut);
                Assert.Contains("NamePanel/NameInputLabel: Green\n", lOut);
                Assert.Contains("CurrentPlayerLabel: Player 1: Green (HE)", lOut);
                Assert.Contains("CurrentPlayerLabel: Player 2: choose your character", lOut);
                Assert.DoesNotContain("CurrentPlayerLabel: Player 2: Green", lOut);
                Assert.DoesNotContain("ivy", lOut);
                Assert.Contains("CurrentPlayerLabel: Player 1: Green (HE)", lOut.Split("== look")[4]);
                Assert.False(PrepareGameManager.Instance.CharacterButtons[(int)NGameConstants.EPlayerColor.Green].isEnabled);
                EngineHost.Shutdown();
            }
        }
    }
}
