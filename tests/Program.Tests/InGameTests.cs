// Tests of InGame_School: the start of a game, the map turns, events, the cafeteria, the shop and the rounds.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using NGameConstants;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class InGameTests
    {
        /// <summary>Boots the game, writes the players as the prologue does, opens InGame_School and runs the script.</summary>
        static string PlayInGame(GameRun aRun, string aScript, bool aShutdown = true, params string[] aColours)
        {
            aRun.Play("wait 1\n", false);
            SetPlayers(aColours);
            UnityEngine.Random.InitState(7);
            GeneralManager.Instance.LoadSceneWithLoading("InGame_School");
            return RunMore(aScript, aShutdown);
        }

        static string RunMore(string aScript, bool aShutdown)
        {
            TextWriter lOld = Console.Out;
            StringWriter lOut = new StringWriter();
            Console.SetOut(lOut);
            try
            {
                Start.Launcher.RunScript(new StringReader(aScript), lOut);
                if (aShutdown) EngineHost.Shutdown();
            }
            finally
            {
                Console.SetOut(lOld);
            }
            return lOut.ToString();
        }

        /// <summary>Runs the program as the README's start command does: `--dir <run folder> --seed N [options] <script>`.</summary>
        static string RunFromStart(GameRun aRun, string aScriptFile, int aSeed, params string[] aOptions)
        {
            TextWriter lOld = Console.Out;
            StringWriter lOut = new StringWriter();
            Console.SetOut(lOut);
            try
            {
                EngineHost.Reset();
                GameRun.ResetGameStatics();
                Start.Launcher.Main(new[] { "--dir", aRun.Dir, "--seed", aSeed.ToString() }.Concat(aOptions).Append(aScriptFile).ToArray());
            }
            finally
            {
                Console.SetOut(lOld);
                Start.Settings.Controllers = 0;
            }
            return lOut.ToString();
        }

        static void SetPlayers(string[] aColours)
        {
            PlayerPrefs.SetInt("Players", aColours.Length);
            for (int i = 0; i < aColours.Length; i++)
            {
                PlayerPrefs.SetString("Player" + (i + 1), aColours[i]);
                PlayerPrefs.SetString(aColours[i] + "_Name", aColours[i] == "Blue" ? "Ann" : "Bob");
                PlayerPrefs.SetString(aColours[i] + "_Pronoun", aColours[i] == "Blue" ? "SHE" : "HE");
                foreach (EChoosableInterests lNpc in Enum.GetValues(typeof(EChoosableInterests)))
                    PlayerPrefs.SetInt(aColours[i] + "_LoveInt_" + lNpc, 1);
                foreach (EStat lStat in Enum.GetValues(typeof(EStat)))
                    PlayerPrefs.SetInt(aColours[i] + "_Stat_" + lStat, lStat == EStat.Money ? 5 : 3);
            }
            GeneralManager.Instance.CurrentGameMode = EGameMode.MultiRegular;
        }

        // Script parts of a two-player game (seed 7): Ann (Blue) goes to class, Bob (Green) to the gym; each standard
        // event is followed by a love-choice event.
        static string Advance(int aTimes)
        {
            return string.Concat(Enumerable.Repeat("key Return\nwait 1\n", aTimes));
        }

        static readonly string kAnnToClassChoice = "wait 6\nhover ClassSign\nclick ClassSign\nwait 4\n" + Advance(6);
        static readonly string kEndEvent = Advance(2) + "wait 6\n";
        static readonly string kBobToGymChoice = "hover GymSign\nclick GymSign\nwait 4\n" + Advance(6);
        static readonly string kRoundOne = kAnnToClassChoice + "click EventOption1\nwait 1\n" + kEndEvent
            + kBobToGymChoice + "click EventOption2\nwait 1\n" + kEndEvent;
        // Round two (cafeteria) after the challenge puts Bob first; the shop is at table 1, Damien at table 4.
        static readonly string kRoundTwoBobFirst = kRoundOne + "click ChallengePlayer2\nwait 12\n";
        static readonly string kBobIntoShop = "hover Table1Button\nclick Table1Button\nwait 5\nkey Return\nwait 2\n";

        [Fact]
        public void GameStartsWithFirstPlayersTurnAndStats()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = PlayInGame(lRun, "wait 6\nlook\n", true, "Blue", "Green");
                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("sprite InGame/Map/BG_Map: MapNone", lOut);
                Assert.Contains("label InGame/Hud/CurrentPlayerLabel: " + GameConstants.PlayerColorTag_Blue + "Ann", lOut);
                Assert.Contains("sprite InGame/Hud/PlayerTurn: PlayerIconBorder_Blue", lOut);
                Assert.Contains("label InGame/StatsManager/StatBoxBlue/Money: $5", lOut);
            }
        }

        [Fact]
        public void NoPlayersIsFatalAndReturnsToLogo()
        {
            using (GameRun lRun = new GameRun())
            {
                lRun.Play("wait 1\n", false);
                PlayerPrefs.DeleteKey("Players");
                GeneralManager.Instance.LoadSceneWithLoading("InGame_School");
                string lOut = RunMore("wait 8\nlook\n", true);
                Assert.Contains("FATAL ERROR! Players not initialized!", lOut);
                Assert.Contains("== look: scene Logo ==", lOut);
            }
        }

        // Hover and click a place; the icon's place and the map change, and the place's standard event plays.
        [Fact]
        public void PickingAPlacePlaysItsStandardEvent()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = PlayInGame(lRun, "wait 6\nhover ClassSign\nclick ClassSign\nwait 4\nlook\n" + Advance(2), false, "Blue", "Green");
                Assert.Contains("sprite InGame/Map/LocationsContainer/ClassSign: ClassBlue", lOut);
                Assert.Contains("sprite InGame/Map/BG_Map: MapClass", lOut);
                Assert.Contains("EventTextLabel: You pay attention in class. " + GameConstants.PlayerColorTag_Blue + "+1 SMARTS[-].", lOut);
                Assert.Equal(ESchoolLocation.Class, GameManager.Instance.GetPlayerCurrentLocation(EPlayerColor.Blue));
                Assert.Equal(4, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Smarts));
                EngineHost.Shutdown();
            }
        }

        // Rule: the next player cannot hover or take a place already taken; a free one works.
        [Fact]
        public void ATakenPlaceIsRefused()
        {
            using (GameRun lRun = new GameRun())
            {
                PlayInGame(lRun, kAnnToClassChoice + "click EventOption1\nwait 1\n" + kEndEvent, false, "Blue", "Green");
                string lOut = RunMore("hover ClassSign\nclick ClassSign\nwait 3\nlook\n", false);
                Assert.DoesNotContain("Ambient_Class", lOut);
                Assert.Contains("sprite InGame/Map/BG_Map: MapNone", lOut);
                Assert.Equal(ESchoolLocation.None, GameManager.Instance.GetPlayerCurrentLocation(EPlayerColor.Green));
                lOut = RunMore("hover GymSign\nclick GymSign\nwait 3\n", true);
                Assert.Contains("Ambient_Gym", lOut);
            }
        }

        // Advance the text, choose; the stat check decides. Ann's Boldness 3 is under this turn's threshold (5) and
        // under the other option's stat (Money 5): failure, and her love point for Damien (-1) stays at 0. Bob's Money 5
        // reaches the threshold: success, +1 love point for Miranda. The standard events gave +1 Smarts / +1 Boldness,
        // and progress records the events seen.
        [Fact]
        public void AnEventChoiceIsCheckedOnStatsAndChangesLoveAndProgress()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = PlayInGame(lRun, kAnnToClassChoice + "look\n", false, "Blue", "Green");
                Assert.Contains("EventTextOption1Label: Go with Damien.", lOut);
                Assert.Contains("EventTextOption2Label: Go with Miranda.", lOut);
                lOut = RunMore(kRoundOne.Substring(kAnnToClassChoice.Length), false);
                Assert.Contains("Output chosen: Option1Failure for 0061: LoveChoice_Damien_Miranda", lOut);
                Assert.Contains("Output chosen: Option2Success for 0067: LoveChoice_Polly_Miranda_2", lOut);
                Assert.Equal(0, GameManager.Instance.GetLovePointsFromPlayerToNpc(EPlayerColor.Blue, "DAMIEN"));
                Assert.Equal(1, GameManager.Instance.GetLovePointsFromPlayerToNpc(EPlayerColor.Green, "MIRANDA"));
                Assert.Equal(4, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Smarts));
                Assert.Equal(4, StatsManager.Instance.GetStatInt(EPlayerColor.Green, EStat.Boldness));
                Assert.Contains("LoveChoice_Damien_Miranda", GeneralManager.Instance.Progress_EventsSeenAllTime_EventName);
                Assert.Contains("LoveChoice_Polly_Miranda_2", GeneralManager.Instance.Progress_EventsSeenAllTime_EventName);
                EngineHost.Shutdown();
            }
        }

        // Rule: a click on an option within 0.5 s of the options showing is ignored; a later one is taken.
        [Fact]
        public void AnOptionClickedTooSoonIsIgnored()
        {
            using (GameRun lRun = new GameRun())
            {
                string lAdvanceToOptions = kAnnToClassChoice.Substring(0, kAnnToClassChoice.Length - "wait 1\n".Length);
                string lOut = PlayInGame(lRun, lAdvanceToOptions + "click EventOption1\n", false, "Blue", "Green");
                Assert.DoesNotContain("Output chosen", lOut);
                lOut = RunMore("wait 1\nclick EventOption1\n", true);
                Assert.Contains("Output chosen: Option1Failure", lOut);
            }
        }

        // After both turns the challenge decides the order; round two is the cafeteria at noon with Bob first.
        [Fact]
        public void TheChallengeOrdersTheNextRound()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = PlayInGame(lRun, kRoundOne + "look\nclick ChallengePlayer2\nwait 12\nlook\n", false, "Blue", "Green");
                Assert.Contains("ChallengeTextLabel: Whoever can hold their breath longest goes first.", lOut);
                Assert.Contains("label InGame/Hud/GlobalTurn/Week1: Week 1", lOut);
                Assert.Contains("label InGame/Hud/GlobalTurn/TimeNoon: Noon", lOut);
                Assert.Contains("sprite InGame/Map/BG_Map: MapCafeteria_Empty", lOut);
                Assert.Equal(1, GameManager.Instance.CurrentTurn);
                Assert.Equal(new[] { EPlayerColor.Green, EPlayerColor.Blue }, GameManager.Instance.ActivePlayers);
                Assert.Equal(EPlayerColor.Green, GameManager.Instance.CurrentPlayerColor);
                EngineHost.Shutdown();
            }
        }

        // Rule: the random slots give the order instead; the next round follows the order they show.
        [Fact]
        public void RandomSlotsOrderTheNextRound()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = PlayInGame(lRun, kRoundOne + "click ChallengeRandomButton\nwait 5\nlook\nclick PlayerOrderRandomOkButton\nwait 12\n", false, "Blue", "Green");
                Assert.Contains("Game_Slots_end", lOut);
                int lFirst = lOut.IndexOf("RandomPlayer1/NameLabel: ");
                Assert.True(lFirst > 0);
                string lFirstName = lOut.Substring(lFirst + "RandomPlayer1/NameLabel: ".Length).Split('\n')[0];
                Assert.Contains(GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[0]), lFirstName);
                Assert.Equal(1, GameManager.Instance.CurrentTurn);
                Assert.Equal(GameManager.Instance.ActivePlayers[0], GameManager.Instance.CurrentPlayerColor);
                EngineHost.Shutdown();
            }
        }

        // A cafeteria table with its NPC: the player takes the table's free seat and the NPC's event plays.
        // The "+1 FUN" on the first line after the choice adds 1, once, when the next text shows.
        [Fact]
        public void ACafeteriaTablePlaysItsNpcsEvent()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = PlayInGame(lRun, kRoundTwoBobFirst + "hover Table4Button\nclick Table4Button\nwait 4\nlook\n", false, "Blue", "Green");
                Assert.Contains("NpcMapIcon_POLLY: SpriteSticker_Polly", lOut);
                Assert.Contains("EventTextLabel: There is room at my table, if you want.", lOut);
                string lSeat = GameManager.Instance.GetPlayerCurrentCafeteriaLocation(EPlayerColor.Green);
                Assert.StartsWith("Table4_", lSeat);
                Assert.True(GameManager.Instance.IsNpcInCafeteriaTable("POLLY", lSeat));
                lOut = RunMore(Advance(1) + "click EventOption1\nwait 1\n", false);
                Assert.Contains("Output chosen: Option1Success for 0242: Cafeteria_Polly_2", lOut);
                Assert.Equal(3, StatsManager.Instance.GetStatInt(EPlayerColor.Green, EStat.Fun));
                RunMore(Advance(2) + "wait 6\nhover Table2Button\nclick Table2Button\nwait 4\n", false);
                Assert.Equal(4, StatsManager.Instance.GetStatInt(EPlayerColor.Green, EStat.Fun));
                EngineHost.Shutdown();
            }
        }

        // Rule: a table whose free seat is taken is full for the next player: the hover is ignored (no free seat) and
        // its button is disabled at the turn's start, so a click is refused too; another table still works.
        [Fact]
        public void AFullTableIsRefused()
        {
            using (GameRun lRun = new GameRun())
            {
                PlayInGame(lRun, kRoundTwoBobFirst + "hover Table4Button\nclick Table4Button\nwait 4\n" + Advance(4) + "wait 6\n", false, "Blue", "Green");
                Assert.Equal(EPlayerColor.Blue, GameManager.Instance.CurrentPlayerColor);
                string lOut = RunMore("hover Table4Button\nclick Table4Button\nwait 4\n", false);
                Assert.DoesNotContain("Game_HoverCafeteriaTable", lOut);
                Assert.DoesNotContain("Game_ConfirmCafeteriaTable", lOut);
                Assert.True(string.IsNullOrEmpty(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(EPlayerColor.Blue)));
                lOut = RunMore("hover Table2Button\nclick Table2Button\nwait 4\n", true);
                Assert.Contains("Game_ConfirmCafeteriaTable", lOut);
            }
        }

        // At the shop table Bob buys the glasses ($4): his money goes from 5 to 1, the item is his and its
        // effect gives +5 Fun. The stock follows the turn rules: on turn 1 cocaine and tampon wait for turn 2, nobletitle,
        // slave and hipster never show, penguin is locked (unlockable); the story items carry the narrative mark.
        [Fact]
        public void BuyingAnItemTakesTheMoneyAndGivesTheItem()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = PlayInGame(lRun, kRoundTwoBobFirst + kBobIntoShop + "look\nhover ITEM12\nclick ITEM12\nwait 2\nlook\n", false, "Blue", "Green");
                Assert.Contains("ShopItemsContainer/ItemButton_12/ITEM12/ItemSprite: item_glasses", lOut);
                Assert.Contains("ShopItemsContainer/ItemButton_09/ITEM09/ItemSprite: item_fanfic", lOut);
                Assert.Contains("ShopItemsContainer/ItemButton_09/SoldOut: NarrativeItem", lOut);
                foreach (string lItem in new[] { "cocaine", "tampon", "nobletitle", "slave", "hipster", "penguin" })
                    Assert.DoesNotContain("ItemSprite: item_" + lItem + "\n", lOut);
                Assert.Contains("ItemInfoNameLabel: " + GameConstants.PlayerColorTag_Green + "Bought: [-]Glasses", lOut);
                Assert.Contains("label InGame/StatsManager/StatBoxGreen/Money: $1", lOut);
                Assert.Contains("label InGame/StatsManager/StatBoxGreen/Fun: 8", lOut);
                Assert.Contains("sprite InGame/StatsManager/StatBoxGreen/Item0: item_glasses", lOut);
                Assert.True(GameManager.Instance.DoesPlayerHaveItem(EPlayerColor.Green, "GLASSES"));
                lOut = RunMore("key Return\nwait 8\n", false);
                Assert.Equal(EPlayerColor.Blue, GameManager.Instance.CurrentPlayerColor);
                EngineHost.Shutdown();
            }
        }

        // Rule: an item dearer than the player's money, or one already owned, is refused: no money taken, no item.
        [Fact]
        public void ADearOrOwnedItemIsRefused()
        {
            using (GameRun lRun = new GameRun())
            {
                PlayInGame(lRun, kRoundTwoBobFirst, false, "Blue", "Green");
                GameManager.Instance.SetPlayerGotItem(EPlayerColor.Green, "glasses", Sprite.Create("item_glasses"));
                string lOut = RunMore(kBobIntoShop + "hover ITEM06\nclick ITEM06\nwait 1\nhover ITEM12\nclick ITEM12\nwait 1\nlook\n", false);
                Assert.Contains("ItemButton_06/SoldOut: TooExpensive", lOut);
                Assert.Contains("ItemButton_12/SoldOut: SoldOut", lOut);
                Assert.Equal(2, lOut.Split("Game_TryBuyUnavailableItem").Length - 1);
                Assert.Equal(5, StatsManager.Instance.GetStatInt(EPlayerColor.Green, EStat.Money));
                Assert.False(GameManager.Instance.DoesPlayerHaveItem(EPlayerColor.Green, "PRMANAGER"));
                Assert.Equal(MapNavigation.ENavigationMode.Shop, MapNavigation.Instance.GetNavigationMode());
                EngineHost.Shutdown();
            }
        }

        // Rule: the third exit without buying gets the shopkeeper's last word, and the player's next shop visit
        // (round three, at the school's shop place) starts the shopkeeper's secret event.
        [Fact]
        public void ThreeExitsWithoutBuyingLeadToTheShopkeepersEvent()
        {
            using (GameRun lRun = new GameRun())
            {
                PlayInGame(lRun, kRoundTwoBobFirst, false, "Blue", "Green");
                // Two earlier visits without buying.
                GameManager.Instance.RegisterUnsuccesfullShopVisitForPlayer(EPlayerColor.Green);
                GameManager.Instance.RegisterUnsuccesfullShopVisitForPlayer(EPlayerColor.Green);
                string lOut = RunMore(kBobIntoShop + "click ShopExitButton\nwait 4\nlook\nkey Return\nwait 8\n"
                    + "hover Table4Button\nclick Table4Button\nwait 4\n" + Advance(4) + "wait 6\nclick ChallengePlayer1\nwait 12\n", false);
                Assert.Contains("ItemInfoDescriptionLabel: Three visits and nothing bought. We need to talk.", lOut);
                Assert.Equal(3, GameManager.Instance.GetUnsuccesfullShopVisitsForPlayer(EPlayerColor.Green));
                Assert.Equal(2, GameManager.Instance.CurrentTurn);
                string lShop = GameManager.Instance.GetShopLocationForThisTurn().ToString();
                lOut = RunMore("hover " + lShop + "Sign\nclick " + lShop + "Sign\nwait 6\nlook\n", false);
                Assert.Contains("EventTextLabel: You keep leaving without buying. Are you just here to see me?", lOut);
                Assert.True(GameManager.Instance.IsUnsuccesfullShopVisitsFulfilled());
                EngineHost.Shutdown();
            }
        }

        static string ExamplePath(string aName = "ingame.txt", [CallerFilePath] string aSource = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(aSource), "..", "..", "examples", aName));
        }

        // examples/ingame.txt from the start (--seed 7): Logo -> Play -> prologue -> quiz -> InGame_School
        // and two full rounds, with an event, the challenge, a refused and a done purchase and a cafeteria table.
        [Fact]
        public void TheExampleScriptPlaysTwoRoundsFromTheStart()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = RunFromStart(lRun, ExamplePath(), 7);
                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("label UI Root/PopQuizManager/QuestionLabel: ann: What do you bring to the first day of school?", lOut);
                Assert.Contains("label InGame/Hud/CurrentPlayerLabel: " + GameConstants.PlayerColorTag_Blue + "ann", lOut);
                Assert.Contains("label InGame/StatsManager/StatBoxBlue/Charm: 5", lOut);
                Assert.Contains("EventTextLabel: You pay attention in class. " + GameConstants.PlayerColorTag_Blue + "+1 SMARTS[-].", lOut);
                Assert.Matches("Output chosen: Option2Success for \\d+: LoveChoice_Liam_Scott", lOut);
                Assert.Contains("ChallengeTextLabel: Whoever last ate something sweet goes first.", lOut);
                Assert.Contains("label InGame/Hud/GlobalTurn/TimeNoon: Noon", lOut);
                Assert.Contains("ItemInfo/ItemPrice/ItemPriceLabel: $15", lOut);
                Assert.Contains("Game_TryBuyUnavailableItem", lOut);
                Assert.Contains("ItemInfoNameLabel: " + GameConstants.PlayerColorTag_Green + "Bought: [-]Glasses", lOut);
                Assert.Contains("label InGame/StatsManager/StatBoxGreen/Fun: 5", lOut);
                Assert.Contains("label InGame/StatsManager/StatBoxGreen/Money: $2", lOut);
                Assert.Contains("sprite InGame/StatsManager/StatBoxGreen/Item0: item_glasses", lOut);
                Assert.Matches("Output chosen: Option1Success for \\d+: Cafeteria_Damien_2", lOut);
                Assert.Contains("label InGame/Hud/GlobalTurn/TimeEvening: Evening", lOut);
                Assert.Contains("sprite InGame/MapNavigation/ShopkeeperShopIcon: ShopkeeperShopIcon", lOut);
                Assert.Equal(2, GameManager.Instance.CurrentTurn);
            }
        }

        // examples/controllers.txt from the start with two controllers, keys and pads only: the delete-progress
        // popup, ControllerEach, the prologue, the pop quiz and a round in InGame_School (a place, a choice, the challenge).
        [Fact]
        public void TheControllersExamplePlaysWithKeysAndPadsOnly()
        {
            using (GameRun lRun = new GameRun())
            {
                Assert.DoesNotMatch("(?m)^(click|hover) ", File.ReadAllText(ExamplePath("controllers.txt")));
                string lOut = RunFromStart(lRun, ExamplePath("controllers.txt"), 7, "--controllers", "2");
                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("ProgressDeletedLabel: Progress deleted", lOut);
                Assert.Equal(EInputControlMode.Each, GeneralManager.Instance.CurrentInputControlMode);
                Assert.Contains("QuestionLabel: ann: What do you bring to the first day of school?", lOut);
                Assert.Contains("label InGame/Hud/CurrentPlayerLabel: " + GameConstants.PlayerColorTag_Green + "bob", lOut);
                Assert.Contains("LocationsContainer/ClassSign: ClassBlue", lOut);
                Assert.Contains("LocationsContainer/GymSign: GymGreen", lOut);
                Assert.Equal(2, Regex.Matches(lOut, "Output chosen: Option2").Count);
                Assert.Contains("label InGame/Hud/GlobalTurn/TimeNoon: Noon", lOut);
            }
        }
    }
}
