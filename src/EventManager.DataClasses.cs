/*
 * Builds an independent copy of an event flow and defines the serializable records that event data
 * is stored in. The copy constructor walks the source's scenes in order and creates a fresh
 * CEventScene for each. It carries over every portrait, size flag, speaker, localized text and
 * per-scene setting, then copies branch indices, stat checks, tags, restrictions, affection lists,
 * continuity data and tag rules. Arrays and text dictionaries are rebuilt, so edits to the copy's
 * containers do not reach the source, while sprites and strings are shared by reference. The other
 * classes hold secret ending requirements, multi-line localized text and awards, and are marked
 * serializable so Unity can store them.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class EventManager : MonoBehaviour
{
    #region CLASSES

    public partial class CEventFlow
    {
        // Constructors.
        public CEventFlow() { }
        public CEventFlow(CEventFlow aCloner)
        {
            // Copy constructor. The source must have a non-null EventScenes array, and every scene
            // in it must have non-null Text and TextOption2, or the length reads and foreach loops
            // below throw NullReferenceException. Optional arrays and continuity data are copied
            // only when present. When the source's value is null, or empty for the arrays that are
            // checked for length, the field is not assigned here and keeps whatever value the new
            // object already had.
            EventName = aCloner.EventName;
            EventType = aCloner.EventType;
            Location = aCloner.Location;

            //Init Scene Array
            EventScenes = new CEventScene[aCloner.EventScenes.Length];

            for (int lScene = 0; lScene < aCloner.EventScenes.Length; lScene++)
            {
                // Each scene gets its own CEventScene instance rather than sharing the source's,
                // so per-scene edits on the copy stay local. The Sprite fields below are Unity
                // object references, so the copy and the source point at the same sprite assets.
                EventScenes[lScene] = new CEventScene();
                EventScenes[lScene].SceneLayout = aCloner.EventScenes[lScene].SceneLayout;
                EventScenes[lScene].Illustration_BG = aCloner.EventScenes[lScene].Illustration_BG;
                EventScenes[lScene].Illustration_FG = aCloner.EventScenes[lScene].Illustration_FG;
                EventScenes[lScene].Illustration_Player = aCloner.EventScenes[lScene].Illustration_Player;
                EventScenes[lScene].Illustration_NPC_Solo_1 = aCloner.EventScenes[lScene].Illustration_NPC_Solo_1;
                EventScenes[lScene].Illustration_NPC_Duo_1 = aCloner.EventScenes[lScene].Illustration_NPC_Duo_1;
                EventScenes[lScene].Illustration_NPC_Duo_2 = aCloner.EventScenes[lScene].Illustration_NPC_Duo_2;
                EventScenes[lScene].Illustration_NPC_Trio_1 = aCloner.EventScenes[lScene].Illustration_NPC_Trio_1;
                EventScenes[lScene].Illustration_NPC_Trio_2 = aCloner.EventScenes[lScene].Illustration_NPC_Trio_2;
                EventScenes[lScene].Illustration_NPC_Trio_3 = aCloner.EventScenes[lScene].Illustration_NPC_Trio_3;
                EventScenes[lScene].Illustration_NPC_Quartet_1 = aCloner.EventScenes[lScene].Illustration_NPC_Quartet_1;
                EventScenes[lScene].Illustration_NPC_Quartet_2 = aCloner.EventScenes[lScene].Illustration_NPC_Quartet_2;
                EventScenes[lScene].Illustration_NPC_Quartet_3 = aCloner.EventScenes[lScene].Illustration_NPC_Quartet_3;
                EventScenes[lScene].Illustration_NPC_Quartet_4 = aCloner.EventScenes[lScene].Illustration_NPC_Quartet_4;
                // The team slots follow the same one-to-one copy. Every Illustration field here
                // has a matching IsLarge flag in the second block. A slot added to CEventScene
                // needs a line in both blocks, or the copy keeps that field's default value
                // without any error.
                EventScenes[lScene].Illustration_NPC_Team1to2_T1_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to2_T1_1;
                EventScenes[lScene].Illustration_NPC_Team1to2_T2_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to2_T2_1;
                EventScenes[lScene].Illustration_NPC_Team1to2_T2_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to2_T2_2;
                EventScenes[lScene].Illustration_NPC_Team2to1_T1_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to1_T1_1;
                EventScenes[lScene].Illustration_NPC_Team2to1_T1_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to1_T1_2;
                EventScenes[lScene].Illustration_NPC_Team2to1_T2_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to1_T2_1;
                EventScenes[lScene].Illustration_NPC_Team2to2_T1_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to2_T1_1;
                EventScenes[lScene].Illustration_NPC_Team2to2_T1_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to2_T1_2;
                EventScenes[lScene].Illustration_NPC_Team2to2_T2_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to2_T2_1;
                EventScenes[lScene].Illustration_NPC_Team2to2_T2_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to2_T2_2;
                EventScenes[lScene].Illustration_NPC_Team1to3_T1_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to3_T1_1;
                EventScenes[lScene].Illustration_NPC_Team1to3_T2_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to3_T2_1;
                EventScenes[lScene].Illustration_NPC_Team1to3_T2_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to3_T2_2;
                EventScenes[lScene].Illustration_NPC_Team1to3_T2_3 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to3_T2_3;
                EventScenes[lScene].Illustration_NPC_Team3to1_T1_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team3to1_T1_1;
                EventScenes[lScene].Illustration_NPC_Team3to1_T1_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team3to1_T1_2;
                EventScenes[lScene].Illustration_NPC_Team3to1_T1_3 = aCloner.EventScenes[lScene].Illustration_NPC_Team3to1_T1_3;
                EventScenes[lScene].Illustration_NPC_Team3to1_T2_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team3to1_T2_1;
                // Size flags, copied field by field in the same order as the sprites above.
                EventScenes[lScene].IsLarge_Illustration_NPC_Solo_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Solo_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Duo_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Duo_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Duo_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Duo_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Trio_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Trio_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Trio_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Trio_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Trio_3 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Trio_3;
                EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_3 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_3;
                EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_4 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_4;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T1_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T1_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T2_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T2_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T2_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T2_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T1_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T1_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T1_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T1_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T2_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T2_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T1_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T1_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T1_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T1_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T2_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T2_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T2_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T2_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T1_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T1_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_3 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_3;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_3 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_3;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T2_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T2_1;
                // The speaker name and the dialog box sprite key are strings, so sharing the
                // reference has the same effect as copying.
                EventScenes[lScene].WhoSpeaksNPC = aCloner.EventScenes[lScene].WhoSpeaksNPC;
                EventScenes[lScene].WhoSpeaksSprite = aCloner.EventScenes[lScene].WhoSpeaksSprite;
                // The new CEventScene constructor already filled Text with empty entries for
                // languages 0 to 2. Replacing it with a fresh dictionary before adding means the
                // copy holds exactly the source's languages, and Add never meets a key that is
                // already present. Example: a source scene with text for two languages yields a
                // copy with those two keys, not three.
                EventScenes[lScene].Text = new NGameConstants.TextLangDictionary();
                foreach (KeyValuePair<NGameConstants.ELanguage, string> lLangText in aCloner.EventScenes[lScene].Text)
                {
                    EventScenes[lScene].Text.Add(lLangText.Key, lLangText.Value);
                }
                EventScenes[lScene].IsOptionScene = aCloner.EventScenes[lScene].IsOptionScene;
                // The second option text is rebuilt the same way. It is copied for every scene,
                // whether or not IsOptionScene is set.
                EventScenes[lScene].TextOption2 = new NGameConstants.TextLangDictionary();
                foreach (KeyValuePair<NGameConstants.ELanguage, string> lLangText in aCloner.EventScenes[lScene].TextOption2)
                {
                    EventScenes[lScene].TextOption2.Add(lLangText.Key, lLangText.Value);
                }
                EventScenes[lScene].IsFinalScene = aCloner.EventScenes[lScene].IsFinalScene;
                EventScenes[lScene].HasForcedLocation = aCloner.EventScenes[lScene].HasForcedLocation;
                // Copied only when present, so a null outfit list in the source leaves the new
                // scene's field at null, since CEventScene never initializes it. Clone makes a
                // shallow array copy, which is enough here because the elements are immutable
                // strings.
                if(aCloner.EventScenes[lScene].ForcedOutfitForCharacters != null)
                {
                    EventScenes[lScene].ForcedOutfitForCharacters = (string[])aCloner.EventScenes[lScene].ForcedOutfitForCharacters.Clone();
                }
                EventScenes[lScene].SfxId = aCloner.EventScenes[lScene].SfxId;
            }
            // Branch targets are plain int copies. They index into EventScenes, and because the
            // copied scene array keeps the same order and length, they point at the matching
            // scenes in the copy.
            IndexSceneOfOption1Success = aCloner.IndexSceneOfOption1Success;
            IndexSceneOfOption1Failure = aCloner.IndexSceneOfOption1Failure;
            IndexSceneOfOption2Success = aCloner.IndexSceneOfOption2Success;
            IndexSceneOfOption2Failure = aCloner.IndexSceneOfOption2Failure;
            StatRequired_Option1 = aCloner.StatRequired_Option1;
            StatRequired_Option2 = aCloner.StatRequired_Option2;
            // Tag arrays use a null check and a shallow Clone. An empty tag array is still cloned,
            // unlike the lists further down, which also require a length above zero.
            if (aCloner.TopicTags != null)
            {
                TopicTags = (string[])aCloner.TopicTags.Clone();
            }
            if (aCloner.ArgumentTags != null)
            {
                ArgumentTags = (string[])aCloner.ArgumentTags.Clone();
            }
            if (aCloner.CharacterTags != null)
            {
                CharacterTags = (string[])aCloner.CharacterTags.Clone();
            }
            // Each restriction becomes a new CEventRestriction built from the source's three
            // fields, so changing TrueOrFalse or RestrictionData on the copy does not alter the
            // source. Example: two source restrictions produce a two-element array holding two new
            // objects.
            if (aCloner.EventRestrictions != null && aCloner.EventRestrictions.Length > 0)
            {
                EventRestrictions = new CEventRestriction[aCloner.EventRestrictions.Length];
                for (int lRestriction = 0; lRestriction < aCloner.EventRestrictions.Length; lRestriction++)
                {
                    EventRestrictions[lRestriction] = new CEventRestriction(aCloner.EventRestrictions[lRestriction].RestrictionType, aCloner.EventRestrictions[lRestriction].TrueOrFalse, aCloner.EventRestrictions[lRestriction].RestrictionData);
                }
            }
            // The four affection lists are copied element by element into new arrays of the same
            // length. An empty source list is skipped like a null one, so the copy gains no empty
            // array here.
            if (aCloner.Option1Success_Loves != null && aCloner.Option1Success_Loves.Length > 0)
            {
                Option1Success_Loves = new string[aCloner.Option1Success_Loves.Length];
                for (int lChange = 0; lChange < aCloner.Option1Success_Loves.Length; lChange++)
                {
                    Option1Success_Loves[lChange] = aCloner.Option1Success_Loves[lChange];
                }
            }
            if (aCloner.Option1Failure_Loves != null && aCloner.Option1Failure_Loves.Length > 0)
            {
                Option1Failure_Loves = new string[aCloner.Option1Failure_Loves.Length];
                for (int lChange = 0; lChange < aCloner.Option1Failure_Loves.Length; lChange++)
                {
                    Option1Failure_Loves[lChange] = aCloner.Option1Failure_Loves[lChange];
                }
            }
            if (aCloner.Option2Success_Loves != null && aCloner.Option2Success_Loves.Length > 0)
            {
                Option2Success_Loves = new string[aCloner.Option2Success_Loves.Length];
                for (int lChange = 0; lChange < aCloner.Option2Success_Loves.Length; lChange++)
                {
                    Option2Success_Loves[lChange] = aCloner.Option2Success_Loves[lChange];
                }
            }
            if (aCloner.Option2Failure_Loves != null && aCloner.Option2Failure_Loves.Length > 0)
            {
                Option2Failure_Loves = new string[aCloner.Option2Failure_Loves.Length];
                for (int lChange = 0; lChange < aCloner.Option2Failure_Loves.Length; lChange++)
                {
                    Option2Failure_Loves[lChange] = aCloner.Option2Failure_Loves[lChange];
                }
            }
            // Continuity data is copied only when the source has it and its Initialized flag is
            // true. An uninitialized block is treated as absent, and ContinuityData is not
            // assigned here.
            if (aCloner.ContinuityData != null && aCloner.ContinuityData.Initialized)
            {
                // The new object starts from the CEventContinuity constructor's defaults. Every
                // one of those fields is then overwritten with the source's values, so no default
                // survives into the copy.
                ContinuityData = new CEventContinuity();
                // Set to true directly, because the condition above already guarantees that the
                // source's flag is true.
                ContinuityData.Initialized = true;
                ContinuityData.IsContinuityRoot = aCloner.ContinuityData.IsContinuityRoot;
                ContinuityData.ContinuityEventLengthFromThisNode = aCloner.ContinuityData.ContinuityEventLengthFromThisNode;
                ContinuityData.Option1Success_ContinuityIndex = aCloner.ContinuityData.Option1Success_ContinuityIndex;
                ContinuityData.Option1Failure_ContinuityIndex = aCloner.ContinuityData.Option1Failure_ContinuityIndex;
                ContinuityData.Option2Success_ContinuityIndex = aCloner.ContinuityData.Option2Success_ContinuityIndex;
                ContinuityData.Option2Failure_ContinuityIndex = aCloner.ContinuityData.Option2Failure_ContinuityIndex;
                // The self-continuity flags are separate fields from the indices above, and both
                // groups must be carried over for a full copy.
                ContinuityData.Option1Success_IsSelfContinuity = aCloner.ContinuityData.Option1Success_IsSelfContinuity;
                ContinuityData.Option1Failure_IsSelfContinuity = aCloner.ContinuityData.Option1Failure_IsSelfContinuity;
                ContinuityData.Option2Success_IsSelfContinuity = aCloner.ContinuityData.Option2Success_IsSelfContinuity;
                ContinuityData.Option2Failure_IsSelfContinuity = aCloner.ContinuityData.Option2Failure_IsSelfContinuity;
            }
            // New, add/remove post-event rules.
            if(aCloner.Option1Success_RuleNoMoreTags != null && aCloner.Option1Success_RuleNoMoreTags.Length > 0)
            {
                // The eight rule lists, no-more-tags and more-tags for each option and outcome,
                // follow the affection list pattern. Each is a new array filled element by
                // element, created only when the source list is non-null and non-empty.
                Option1Success_RuleNoMoreTags = new string[aCloner.Option1Success_RuleNoMoreTags.Length];
                for(int lCntRul = 0; lCntRul < aCloner.Option1Success_RuleNoMoreTags.Length; lCntRul++)
                {
                    Option1Success_RuleNoMoreTags[lCntRul] = aCloner.Option1Success_RuleNoMoreTags[lCntRul];
                }
            }
            if (aCloner.Option1Failure_RuleNoMoreTags != null && aCloner.Option1Failure_RuleNoMoreTags.Length > 0)
            {
                Option1Failure_RuleNoMoreTags = new string[aCloner.Option1Failure_RuleNoMoreTags.Length];
                for (int lCntRul = 0; lCntRul < aCloner.Option1Failure_RuleNoMoreTags.Length; lCntRul++)
                {
                    Option1Failure_RuleNoMoreTags[lCntRul] = aCloner.Option1Failure_RuleNoMoreTags[lCntRul];
                }
            }
            if (aCloner.Option2Success_RuleNoMoreTags != null && aCloner.Option2Success_RuleNoMoreTags.Length > 0)
            {
                Option2Success_RuleNoMoreTags = new string[aCloner.Option2Success_RuleNoMoreTags.Length];
                for (int lCntRul = 0; lCntRul < aCloner.Option2Success_RuleNoMoreTags.Length; lCntRul++)
                {
                    Option2Success_RuleNoMoreTags[lCntRul] = aCloner.Option2Success_RuleNoMoreTags[lCntRul];
                }
            }
            if (aCloner.Option2Failure_RuleNoMoreTags != null && aCloner.Option2Failure_RuleNoMoreTags.Length > 0)
            {
                Option2Failure_RuleNoMoreTags = new string[aCloner.Option2Failure_RuleNoMoreTags.Length];
                for (int lCntRul = 0; lCntRul < aCloner.Option2Failure_RuleNoMoreTags.Length; lCntRul++)
                {
                    Option2Failure_RuleNoMoreTags[lCntRul] = aCloner.Option2Failure_RuleNoMoreTags[lCntRul];
                }
            }
            // The more-tags lists mirror the no-more-tags lists above for the same four option and
            // outcome pairs, with the same null and empty handling.
            if (aCloner.Option1Success_RuleMoreTags != null && aCloner.Option1Success_RuleMoreTags.Length > 0)
            {
                Option1Success_RuleMoreTags = new string[aCloner.Option1Success_RuleMoreTags.Length];
                for (int lCntRul = 0; lCntRul < aCloner.Option1Success_RuleMoreTags.Length; lCntRul++)
                {
                    Option1Success_RuleMoreTags[lCntRul] = aCloner.Option1Success_RuleMoreTags[lCntRul];
                }
            }
            if (aCloner.Option1Failure_RuleMoreTags != null && aCloner.Option1Failure_RuleMoreTags.Length > 0)
            {
                Option1Failure_RuleMoreTags = new string[aCloner.Option1Failure_RuleMoreTags.Length];
                for (int lCntRul = 0; lCntRul < aCloner.Option1Failure_RuleMoreTags.Length; lCntRul++)
                {
                    Option1Failure_RuleMoreTags[lCntRul] = aCloner.Option1Failure_RuleMoreTags[lCntRul];
                }
            }
            if (aCloner.Option2Success_RuleMoreTags != null && aCloner.Option2Success_RuleMoreTags.Length > 0)
            {
                Option2Success_RuleMoreTags = new string[aCloner.Option2Success_RuleMoreTags.Length];
                for (int lCntRul = 0; lCntRul < aCloner.Option2Success_RuleMoreTags.Length; lCntRul++)
                {
                    Option2Success_RuleMoreTags[lCntRul] = aCloner.Option2Success_RuleMoreTags[lCntRul];
                }
            }
            if (aCloner.Option2Failure_RuleMoreTags != null && aCloner.Option2Failure_RuleMoreTags.Length > 0)
            {
                Option2Failure_RuleMoreTags = new string[aCloner.Option2Failure_RuleMoreTags.Length];
                for (int lCntRul = 0; lCntRul < aCloner.Option2Failure_RuleMoreTags.Length; lCntRul++)
                {
                    Option2Failure_RuleMoreTags[lCntRul] = aCloner.Option2Failure_RuleMoreTags[lCntRul];
                }
            }
        }

        // Class definitions.
        [System.Serializable]
        public class CEventScene
        {
            /// <summary>
            /// One step of an event: layout, background and foreground sprites, portrait slots,
            /// speaker, localized text and flags. Fields marked HideInInspector are still
            /// serialized by Unity but are not drawn by the default Inspector.
            /// </summary>
            public NGameConstants.EEventLayoutType SceneLayout;
            public Sprite Illustration_BG;
            public Sprite Illustration_FG;
            [HideInInspector]
            public Sprite Illustration_Player;
            [HideInInspector]
            public Sprite Illustration_NPC_Solo_1;
            /// <summary>
            /// Each portrait sprite is paired with an IsLarge flag that has the same suffix. The
            /// pairs are declared sprite first and flag second, through all the team slots below.
            /// </summary>
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Solo_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Duo_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Duo_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Duo_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Duo_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Trio_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Trio_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Trio_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Trio_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Trio_3;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Trio_3;
            [HideInInspector]
            public Sprite Illustration_NPC_Quartet_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Quartet_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Quartet_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Quartet_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Quartet_3;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Quartet_3;
            [HideInInspector]
            public Sprite Illustration_NPC_Quartet_4;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Quartet_4;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to2_T1_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to2_T1_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to2_T2_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to2_T2_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to2_T2_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to2_T2_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to1_T1_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to1_T1_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to1_T1_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to1_T1_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to1_T2_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to1_T2_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to2_T1_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to2_T1_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to2_T1_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to2_T1_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to2_T2_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to2_T2_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to2_T2_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to2_T2_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to3_T1_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to3_T1_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to3_T2_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to3_T2_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to3_T2_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to3_T2_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to3_T2_3;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to3_T2_3;
            [HideInInspector]
            public Sprite Illustration_NPC_Team3to1_T1_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team3to1_T1_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team3to1_T1_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team3to1_T1_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team3to1_T1_3;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team3to1_T1_3;
            [HideInInspector]
            public Sprite Illustration_NPC_Team3to1_T2_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team3to1_T2_1;
            public string WhoSpeaksNPC; // Nobody, Player or NPC name.
            [HideInInspector]
            public string WhoSpeaksSprite; // String that identifies which sprite is used for the dialog box.            
            /// <summary>
            /// Stays null unless assigned, because the constructor does not set it. The copy
            /// constructor checks for null before cloning it.
            /// </summary>
            public string[] ForcedOutfitForCharacters;
            public bool HasForcedLocation;
            [HideInInspector]
            public NGameConstants.TextLangDictionary Text;
            public bool IsOptionScene;
            [HideInInspector]
            public NGameConstants.TextLangDictionary TextOption2;
            public bool IsFinalScene;
            public string SfxId;
            /// <summary>
            /// Creates both text dictionaries with an empty string for each language value 0, 1 and
            /// 2, cast from int. A language value outside that range gets no entry here.
            /// </summary>
            public CEventScene()
            {
                Text = new NGameConstants.TextLangDictionary();
                for (int lLang = 0; lLang < 3; lLang++)
                {
                    Text.Add((NGameConstants.ELanguage)lLang, string.Empty);
                }
                TextOption2 = new NGameConstants.TextLangDictionary();
                for (int lLang = 0; lLang < 3; lLang++)
                {
                    TextOption2.Add((NGameConstants.ELanguage)lLang, string.Empty);
                }
            }
            /// <summary>
            /// Looks up the scene text for the current game language held by the GeneralManager
            /// instance, so that instance must exist before this is called. On a scene built by the
            /// copy constructor, only the source's languages are present as keys.
            /// </summary>
            public string GetText()
            {
                return Text[GeneralManager.Instance.GameLanguage];
            }
            /// <summary>
            /// Same lookup for the second option's text, using the same current language.
            /// </summary>
            public string GetTextOption2()
            {
                return TextOption2[GeneralManager.Instance.GameLanguage];
            }
        }

        /// <summary>
        /// Continuity links between events across the four option and outcome branches. Initialized
        /// starts false by default, and the event copy constructor copies a block only when this
        /// flag is true.
        /// </summary>
        [System.Serializable]
        public class CEventContinuity
        {
            public bool Initialized;
            public bool IsContinuityRoot;
            public bool Option1Success_IsSelfContinuity;
            public bool Option1Failure_IsSelfContinuity;
            public bool Option2Success_IsSelfContinuity;
            public bool Option2Failure_IsSelfContinuity;
            public int ContinuityEventLengthFromThisNode;
            public int Option1Success_ContinuityIndex;
            public int Option1Failure_ContinuityIndex;
            public int Option2Success_ContinuityIndex;
            public int Option2Failure_ContinuityIndex;
            public CEventContinuity()
            {
                // A new block counts a length of one from this node. All four branch indices start
                // at -1, which lies below any valid array index.
                ContinuityEventLengthFromThisNode = 1; 
                Option1Success_ContinuityIndex = -1;
                Option1Failure_ContinuityIndex = -1;
                Option2Success_ContinuityIndex = -1;
                Option2Failure_ContinuityIndex = -1;
            }
        }

        /// <summary>
        /// A single condition on an event: a restriction type, the boolean value it is matched
        /// against, and a string payload.
        /// </summary>
        [System.Serializable]
        public class CEventRestriction
        {
            public NGameConstants.EEventRestrictionType RestrictionType;
            public bool TrueOrFalse;
            public string RestrictionData;
            /// <summary>
            /// The default restriction has the Tag type, TrueOrFalse false and empty data.
            /// </summary>
            public CEventRestriction()
            {
                RestrictionType = NGameConstants.EEventRestrictionType.Tag;
                TrueOrFalse = false;
                RestrictionData = string.Empty;
            }
            /// <summary>
            /// Used by the event copy constructor to rebuild each restriction from its three
            /// fields.
            /// </summary>
            public CEventRestriction(NGameConstants.EEventRestrictionType aRestrictionType, bool aTrueOrFalse, string aRestrictionData)
            {
                RestrictionType = aRestrictionType;
                TrueOrFalse = aTrueOrFalse;
                RestrictionData = aRestrictionData;
            }
        }
    }

    /// <summary>
    /// Requirements for one secret ending: required event indices, choices needed per event, NPCs
    /// chosen for prom, an NPC restriction mode, love points needed, and continuity successes
    /// needed.
    /// </summary>
    [System.Serializable]
    public class CSecretEndingConditions
    {
        public string cSecretEndingName;
        public int cSecretEndingIndex;
        [SerializeField]
        public int[] cEventsRequiredIndex;
        [SerializeField]
        public CSecretEndingChoices[] cChoicesNeeded;
        [SerializeField]
        public string[] cNpcsChosenForProm;
        public NGameConstants.ESecretEndingNpcRestriction cNpcRestriction;
        public int cLovePointsNeededWithNpc;
        public int cContinuitySuccessNeeded;
        // Constructors.
        public CSecretEndingConditions(
            string aSecretEndingName,
            int aSecretEndingIndex,
            int[] aEventsRequiredIndex,
            NGameConstants.EEventChoiceSelected[][] aChoicesNeeded,
            string[] aNpcsChosenForProm,
            NGameConstants.ESecretEndingNpcRestriction aNpcRestriction,
            int aLovePointsNeededWithNpc,
            int aContinuitySuccessNeeded
            )
        {
            // This constructor takes the choices as a jagged array and converts them. Unity's
            // serializer does not handle jagged arrays, so each inner array is wrapped in a
            // CSecretEndingChoices whose array field it can serialize. The event index and NPC
            // arrays are stored as given, so this object shares them with the caller.
            cSecretEndingName = aSecretEndingName;
            cSecretEndingIndex = aSecretEndingIndex;
            cEventsRequiredIndex = aEventsRequiredIndex;
            cNpcsChosenForProm = aNpcsChosenForProm;
            cNpcRestriction = aNpcRestriction;
            cLovePointsNeededWithNpc = aLovePointsNeededWithNpc;
            cContinuitySuccessNeeded = aContinuitySuccessNeeded;
            // The outer array gets one wrapper per event. Example: choices {{A, B}, {C}} give two
            // wrappers whose cChoices have lengths 2 and 1, filled element by element. A null
            // outer array or a null inner array throws NullReferenceException here.
            cChoicesNeeded = new CSecretEndingChoices[aChoicesNeeded.Length];
            for(int lEvent = 0; lEvent < aChoicesNeeded.Length; lEvent++)
            {
                cChoicesNeeded[lEvent] = new CSecretEndingChoices();
                cChoicesNeeded[lEvent].cChoices = new NGameConstants.EEventChoiceSelected[aChoicesNeeded[lEvent].Length];
                for (int lChoice = 0; lChoice < aChoicesNeeded[lEvent].Length; lChoice++)
                {
                    cChoicesNeeded[lEvent].cChoices[lChoice] = aChoicesNeeded[lEvent][lChoice];
                }
            }
        }

        /// <summary>
        /// This constructor takes choices that are already wrapped and stores the array as given,
        /// without copying. Later changes to that array or its wrappers show up in this object.
        /// </summary>
        public CSecretEndingConditions(
            string aSecretEndingName,
            int aSecretEndingIndex,
            int[] aEventsRequiredIndex,
            CSecretEndingChoices[] aChoicesNeeded,
            string[] aNpcsChosenForProm,
            NGameConstants.ESecretEndingNpcRestriction aNpcRestriction,
            int aLovePointsNeededWithNpc,
            int aContinuitySuccessNeeded
            )
        {
            cSecretEndingName = aSecretEndingName;
            cSecretEndingIndex = aSecretEndingIndex;
            cEventsRequiredIndex = aEventsRequiredIndex;
            cNpcsChosenForProm = aNpcsChosenForProm;
            cNpcRestriction = aNpcRestriction;
            cLovePointsNeededWithNpc = aLovePointsNeededWithNpc;
            cContinuitySuccessNeeded = aContinuitySuccessNeeded;
            cChoicesNeeded = aChoicesNeeded;
        }
    }

    /// <summary>
    /// Wrapper around one event's list of chosen options, so the list can be serialized as an
    /// element of an array.
    /// </summary>
    [System.Serializable]
    public class CSecretEndingChoices
    {
        [SerializeField]
        public NGameConstants.EEventChoiceSelected[] cChoices;
        /// <summary>
        /// Leaves cChoices null. The first CSecretEndingConditions constructor assigns it right
        /// after construction.
        /// </summary>
        public CSecretEndingChoices()
        {

        }
    }

    /// <summary>
    /// Several lines of localized text, one language dictionary per line.
    /// </summary>
    [System.Serializable]
    public class CTextArray
    {
        public NGameConstants.TextLangDictionary[] TextLines;
        /// <summary>
        /// Leaves TextLines null until it is assigned.
        /// </summary>
        public CTextArray()
        {

        }
    }

    /// <summary>
    /// An award with localized text, a related character name and an award type string.
    /// </summary>
    [System.Serializable]
    public class CAward
    {
        public NGameConstants.TextLangDictionary TextLines;
        public string CharacterRelated;
        public string AwardType;
        /// <summary>
        /// Leaves all fields null until they are assigned.
        /// </summary>
        public CAward()
        {

        }

    }

    #endregion CLASSES
}
