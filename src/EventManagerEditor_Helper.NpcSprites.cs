/*
 * Sets the NPC portraits of one event scene while the events file is imported. Each NPC of the
 * current >LAYOUT goes to its slot of the layout, in the order the layout names them: the speaker
 * with the mood written in column 1 of its row (its slot becomes the scene's WhoSpeaksSprite), the
 * others with their sprite of the previous scene when they were already there, else their default
 * one. Outfits follow the forced outfits and the event location.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using NGameConstants;

public partial class EventManagerEditor_Helper : MonoBehaviour
{
    // The portrait slots of each layout (the CEventScene fields Illustration_NPC_<slot>), in layout order.
    private static readonly Dictionary<EEventLayoutType, string[]> mLayoutSlots = new Dictionary<EEventLayoutType, string[]>
    {
        { EEventLayoutType.None, new string[0] },
        { EEventLayoutType.Solo, new string[] { "Solo_1" } },
        { EEventLayoutType.Duo, new string[] { "Duo_1", "Duo_2" } },
        { EEventLayoutType.Trio, new string[] { "Trio_1", "Trio_2", "Trio_3" } },
        { EEventLayoutType.Quartet, new string[] { "Quartet_1", "Quartet_2", "Quartet_3", "Quartet_4" } },
        { EEventLayoutType.Team1to2, new string[] { "Team1to2_T1_1", "Team1to2_T2_1", "Team1to2_T2_2" } },
        { EEventLayoutType.Team2to1, new string[] { "Team2to1_T1_1", "Team2to1_T1_2", "Team2to1_T2_1" } },
        { EEventLayoutType.Team2to2, new string[] { "Team2to2_T1_1", "Team2to2_T1_2", "Team2to2_T2_1", "Team2to2_T2_2" } },
        { EEventLayoutType.Team1to3, new string[] { "Team1to3_T1_1", "Team1to3_T2_1", "Team1to3_T2_2", "Team1to3_T2_3" } },
        { EEventLayoutType.Team3to1, new string[] { "Team3to1_T1_1", "Team3to1_T1_2", "Team3to1_T1_3", "Team3to1_T2_1" } }
    };

    /// <summary>
    /// Returns false when the speaker's sprite is not found. aSpeaker is empty for the choice scene,
    /// where everybody keeps their sprite.
    /// </summary>
    bool SetNpcSprites(EventManager aEventManager, int aEventIndex, int aSceneIndex, string aEventName, string aEventLocation, string aSpeaker,
                       EEventLayoutType aLayout, string[] aLayoutCharacters, List<string> aForcedOutfits, string[] aLine, ref bool rProcessWithoutErrors)
    {
        EventManager.CEventFlow.CEventScene lScene = aEventManager.Events[aEventIndex].EventScenes[aSceneIndex];
        EventManager.CEventFlow.CEventScene lPreviousScene = aSceneIndex > 0 ? aEventManager.Events[aEventIndex].EventScenes[aSceneIndex - 1] : null;
        string lMood = aLine[1] != string.Empty ? aLine[1] : "default";
        bool lSpeakerSpriteFound = true;

        string[] lSlots = mLayoutSlots[aLayout];
        for (int i = 0; i < lSlots.Length; i++)
        {
            FieldInfo lSpriteField = typeof(EventManager.CEventFlow.CEventScene).GetField("Illustration_NPC_" + lSlots[i]);
            FieldInfo lIsLargeField = typeof(EventManager.CEventFlow.CEventScene).GetField("IsLarge_Illustration_NPC_" + lSlots[i]);
            string lNpc = aLayoutCharacters[i];
            int lOutfit = CheckForcedOutfitForNpc(aForcedOutfits, lNpc, aEventLocation, aEventName, ref rProcessWithoutErrors);
            Sprite lSprite = null;
            bool lIsLarge = false;

            if (lNpc == aSpeaker)
            {
                string lPath = GetNpcSpritePath(lNpc, lOutfit, lMood);
                lSprite = (Sprite)Resources.Load(lPath, typeof(Sprite));
                lIsLarge = IsLargeSpeaker(lNpc);
                lScene.WhoSpeaksSprite = lSlots[i];
                if (lSprite == null)
                {
                    Debug.LogError("Error! NPC sprite not found: " + lPath + " in " + aEventName);
                    lSpeakerSpriteFound = false;
                }
            }
            else
            {
                Sprite lPreviousSprite = lPreviousScene != null ? (Sprite)lSpriteField.GetValue(lPreviousScene) : null;
                PlaceNpcSpriteForNonSpeaker(ref lSprite, ref lIsLarge, lPreviousSprite, lNpc, lOutfit);
            }

            lSpriteField.SetValue(lScene, lSprite);
            lIsLargeField.SetValue(lScene, lIsLarge);
        }

        return lSpeakerSpriteFound;
    }
}
