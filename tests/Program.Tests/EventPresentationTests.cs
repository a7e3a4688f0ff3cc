// Tests of how an event shows its people: outfit changes (AlternateOutfitsLoader), the portraits' tint
// (TweenColorNoAlpha).
using System;
using System.IO;
using System.Linq;
using NGameConstants;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class EventPresentationTests
    {
        /// <summary>Boots the game, writes two players as the prologue does, opens InGame_School (seed 7) and runs the script.</summary>
        static string PlayInGame(GameRun aRun, string aScript)
        {
            aRun.Play("wait 1\n", false);
            string[] lColours = { "Blue", "Green" };
            PlayerPrefs.SetInt("Players", lColours.Length);
            for (int i = 0; i < lColours.Length; i++)
            {
                PlayerPrefs.SetString("Player" + (i + 1), lColours[i]);
                PlayerPrefs.SetString(lColours[i] + "_Name", i == 0 ? "Ann" : "Bob");
                PlayerPrefs.SetString(lColours[i] + "_Pronoun", i == 0 ? "SHE" : "HE");
                foreach (EChoosableInterests lNpc in Enum.GetValues(typeof(EChoosableInterests)))
                    PlayerPrefs.SetInt(lColours[i] + "_LoveInt_" + lNpc, 1);
                foreach (EStat lStat in Enum.GetValues(typeof(EStat)))
                    PlayerPrefs.SetInt(lColours[i] + "_Stat_" + lStat, lStat == EStat.Money ? 5 : 3);
            }
            GeneralManager.Instance.CurrentGameMode = EGameMode.MultiRegular;
            UnityEngine.Random.InitState(7);
            GeneralManager.Instance.LoadSceneWithLoading("InGame_School");
            return RunMore(aScript);
        }

        static string RunMore(string aScript)
        {
            TextWriter lOld = Console.Out;
            StringWriter lOut = new StringWriter();
            Console.SetOut(lOut);
            try
            {
                Start.Launcher.RunScript(new StringReader(aScript), lOut);
            }
            finally
            {
                Console.SetOut(lOld);
            }
            return lOut.ToString();
        }

        static string Advance(int aTimes)
        {
            return string.Concat(Enumerable.Repeat("key Return\nwait 1\n", aTimes));
        }

        // Ann goes to class, Bob to the gym (seed 7); each standard event is followed by a love-choice event:
        // Damien and Miranda for Ann, Polly and Miranda for Bob.
        static readonly string kAnnToClassEvent = "wait 6\nhover ClassSign\nclick ClassSign\nwait 4\n" + Advance(2);
        static readonly string kAnnEndsAndBobToGymEvent = Advance(4) + "click EventOption1\nwait 1\n" + Advance(2) + "wait 6\n"
            + "hover GymSign\nclick GymSign\nwait 4\n" + Advance(3);

        static string Illustration(string aSlot)
        {
            return "sprite InGame/EventManager/EventContainer/EventIllustrations/EventIllustrationNPC_" + aSlot + ": ";
        }

        // At the gym the people of an event wear their gym outfit (02): EventManager swaps their sprites for
        // AlternateOutfitsLoader's; in class the same event data keeps the first outfit (00).
        [Fact]
        public void AnOutfitChangeShowsTheOutfitSprite()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = PlayInGame(lRun, kAnnToClassEvent + "key Return\nwait 1\nlook\n");
                Assert.Contains(Illustration("Duo_1") + "npc_damien_00_default", lOut);
                Assert.Contains(Illustration("Duo_2") + "npc_miranda_00_default", lOut);
                lOut = RunMore(kAnnEndsAndBobToGymEvent + "look\n");
                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("sprite InGame/EventManager/EventContainer/EventIllustrations/EventIllustrationBG: Event_BG_Gym", lOut);
                Assert.Contains(Illustration("Duo_1") + "npc_polly_02_default", lOut);
                Assert.Contains(Illustration("Duo_2") + "npc_miranda_02_default", lOut);
                AlternateOutfitsLoader lOutfits = AlternateOutfitsLoader.Instance;
                Assert.Same(lOutfits.AlternateOutfitsSprites[lOutfits.AlternateOutfitsDictionary["npc_polly_02_default"]],
                    EventManager.Instance.UISprite_NPC_Duo_1.uiSprite.sprite2D);
                EngineHost.Shutdown();
            }
        }

        // Rule: a character whose outfit the event forces (the importer's >OUTFIT command, kept per scene in
        // ForcedOutfitForCharacters) keeps the event's own sprite; the others still change.
        [Fact]
        public void AForcedOutfitIsNotChanged()
        {
            using (GameRun lRun = new GameRun())
            {
                PlayInGame(lRun, kAnnToClassEvent);
                EventManager.CEventFlow lEvent = EventManager.Instance.Events.First(e => e.EventName.EndsWith(": LoveChoice_Polly_Miranda_2"));
                foreach (EventManager.CEventFlow.CEventScene lScene in lEvent.EventScenes) lScene.ForcedOutfitForCharacters = new[] { "POLLY" };
                string lOut = RunMore(kAnnEndsAndBobToGymEvent + "look\n");
                Assert.Contains(Illustration("Duo_1") + "npc_polly_00_default", lOut);
                Assert.Contains(Illustration("Duo_2") + "npc_miranda_02_default", lOut);
                EngineHost.Shutdown();
            }
        }

        // The portraits tint as the event goes: while the narrator speaks both are grey, the one who speaks is
        // lit (white) and the other grey, and on the choice both are lit; the tint leaves the faded-in alpha alone.
        [Fact]
        public void ThePortraitsTintAllButTheSpeaker()
        {
            using (GameRun lRun = new GameRun())
            {
                Color lLit = Color.white;
                Color lGrey = new Color(0.5f, 0.5f, 0.5f, 1f);
                PlayInGame(lRun, kAnnToClassEvent + "key Return\nwait 1\n");
                EventManager lEvents = EventManager.Instance;
                UI2DSprite lDamien = lEvents.UISprite_NPC_Duo_1.uiSprite;
                UI2DSprite lMiranda = lEvents.UISprite_NPC_Duo_2.uiSprite;
                Assert.Equal("Damien and Miranda both wave at you in the hall.", lEvents.EventTextLabel.text);
                Assert.Equal(lGrey, lDamien.color);
                Assert.Equal(lGrey, lMiranda.color);
                RunMore("key Return\nwait 1\n");
                Assert.Equal("Come with me.", lEvents.EventTextLabel.text);
                Assert.Equal(lLit, lDamien.color);
                Assert.Equal(lGrey, lMiranda.color);
                RunMore("key Return\nwait 1\n");
                Assert.Equal("No, come with me.", lEvents.EventTextLabel.text);
                Assert.Equal(lGrey, lDamien.color);
                Assert.Equal(lLit, lMiranda.color);
                string lOut = RunMore("key Return\nwait 1\nlook\n");
                Assert.Contains("EventTextOption1Label: Go with Damien.", lOut);
                Assert.Equal(lLit, lDamien.color);
                Assert.Equal(lLit, lMiranda.color);
                EngineHost.Shutdown();
            }
        }
    }
}
