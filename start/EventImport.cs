// The scene setup's EventManager: the event container UI that the manager's inspector points at, filled by the game's
// own importer (EventManagerEditor_Helper) on the TSV files in the game folder, as the editor did before a scene was saved.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds "EventManager" under aParent (an inactive root, so Awake runs once the scene activates, with the
        /// imported events in place) and imports the events, secret endings, challenges and awards into it.
        /// </summary>
        public static EventManager AddEventManager(GameObject aParent)
        {
            GameObject lObject = Child(aParent, "EventManager");
            EventManager lManager = Add<EventManager>(lObject);
            EventManagerEditor_Helper lHelper = Add<EventManagerEditor_Helper>(lObject);
            BuildEventContainer(lManager);
            Import(lManager, lHelper);
            return lManager;
        }

        /// <summary>
        /// Imports the unlockables into the GeneralManager prefab (as GeneralManager.Instance, which the importer writes
        /// to), checked against the events of a throwaway EventManager; the prefab keeps them as saving it would (an
        /// empty array after a failed import). Returns those events.
        /// </summary>
        static EventManager.CEventFlow[] ImportUnlockables(GeneralManager aGeneralManager)
        {
            GameObject lObject = Root("UnlockablesImport");
            EventManager lManager = Add<EventManager>(lObject);
            GeneralManager lInstance = GeneralManager.Instance;
            GeneralManager.Instance = aGeneralManager;
            Import(lManager, Add<EventManagerEditor_Helper>(lObject), true);
            GeneralManager.Instance = lInstance;
            CleanNulls(aGeneralManager, 0);
            UnityEngine.Object.DestroyImmediate(lObject);
            return lManager.Events;
        }

        #region Event container
        // The objects EventManager shows events with (its [HideInInspector] references, set by the editor): the blank
        // objects the engine gave its fields, put into one container hierarchy and given the components the code uses.
        static void BuildEventContainer(EventManager aManager)
        {
            GameObject lContainer = aManager.EventContainer;
            Under(aManager.UISprite_Frame, lContainer);

            GameObject lNormal = Under(aManager.NormalEventContainer, lContainer);
            Under(aManager.EventTextLabel, lNormal);
            Add<TypewriterEffect>(aManager.EventTextLabel.gameObject);
            Under(aManager.WhoSpeaksSticker, lNormal);

            GameObject lOptions = Under(aManager.OptionsEventContainer, lContainer);
            OptionBox(aManager.BoxOption1, lOptions, "EventOption1", aManager, "ConfirmEventOption1", aManager.BoxOption1UiSprite, aManager.EventTextOption1Label);
            OptionBox(aManager.BoxOption2, lOptions, "EventOption2", aManager, "ConfirmEventOption2", aManager.BoxOption2UiSprite, aManager.EventTextOption2Label);
            Under(aManager.OptionArrow, lOptions);
            Under(aManager.OptionArrowReference, lOptions);
            lOptions.SetActive(false);

            Under(aManager.BorderStickersContainer, lContainer);
            GameObject lFeedback = Under(aManager.StatFeedbackSprite, lContainer);
            Add<TweenScale>(lFeedback).enabled = false;
            Add<TweenAlpha>(lFeedback).enabled = false;
            Add<UI2DSprite>(Child(lFeedback, "heart"));
            Add<UI2DSprite>(Child(lFeedback, "heartbreak"));
            Under(aManager.StatFeedbackReference, lContainer);

            // The illustration sprites: the editor's own setup finds them by name among the active objects, so they
            // are built under a loose active root for it, then moved into the container (the blanks they replace go).
            UnityEngine.Object.DestroyImmediate(aManager.UISprite_BG.gameObject);
            UnityEngine.Object.DestroyImmediate(aManager.UISprite_FG.gameObject);
            UnityEngine.Object.DestroyImmediate(aManager.UISprite_Player.gameObject);
            GameObject lIllustrations = Root("EventIllustrations");
            Add<UI2DSprite>(Child(lIllustrations, "EventIllustrationBG"));
            Add<UI2DSprite>(Child(lIllustrations, "EventIllustrationFG"));
            Add<UI2DSprite>(Child(lIllustrations, "EventIllustrationPlayer"));
            foreach (FieldInfo lField in typeof(EventManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (lField.FieldType != typeof(EventManager.CNPCSprite)) continue;
                EventManager.CNPCSprite lOld = (EventManager.CNPCSprite)lField.GetValue(aManager);
                UnityEngine.Object.DestroyImmediate(lOld.uiSprite.gameObject);
                UnityEngine.Object.DestroyImmediate(lOld.tweenW.gameObject);
                IllustrationSprite(lIllustrations, "EventIllustrationNPC_" + lField.Name.Substring("UISprite_NPC_".Length));
            }
            for (int i = 0; i < 20; i++)
                Add<TweenPosition>(IllustrationSprite(lIllustrations, "EventIllustrationNPC_Transition" + i)).enabled = false;
            Activate(lIllustrations);
            aManager.GetComponent<EventManagerEditor_Helper>().SetEventManagerSpritesTweens(aManager);
            lIllustrations.transform.SetParent(lContainer.transform, false);

            lContainer.SetActive(false);
        }

        /// <summary>Moves a filled-in object under aParent; returns its GameObject.</summary>
        static GameObject Under(UnityEngine.Object aObject, GameObject aParent)
        {
            GameObject lObject = aObject as GameObject ?? ((Component)aObject).gameObject;
            lObject.transform.SetParent(aParent.transform, false);
            return lObject;
        }

        // A choice box: clickable under its plain name, with its box sprite and its text label inside.
        static void OptionBox(Transform aBox, GameObject aParent, string aName, EventManager aManager, string aMethod, UI2DSprite aSprite, UILabel aLabel)
        {
            GameObject lBox = Under(aBox, aParent);
            lBox.name = aName;
            Add<BoxCollider>(lBox);
            Add<UIButton>(lBox).onClick.Add(new EventDelegate(aManager, aMethod));
            Under(aSprite, lBox);
            Under(aLabel, lBox);
        }

        static GameObject IllustrationSprite(GameObject aParent, string aName)
        {
            GameObject lObject = Child(aParent, aName);
            Add<UI2DSprite>(lObject);
            Add<TweenWidth>(lObject).enabled = false;
            TweenColorNoAlpha lTint = Add<TweenColorNoAlpha>(lObject);
            lTint.enabled = false;
            lTint.to = Color.grey; // a portrait not speaking is tinted grey, the speaker lit (white)
            return lObject;
        }
        #endregion

        #region Import
        // The editor's import, in the order that leaves the standard events at 1..LastStandardEvent and the main
        // file's events after them, each named "0000: Name" as the editor's inspector wrote them.
        static void Import(EventManager aManager, EventManagerEditor_Helper aHelper, bool aUnlockables = false)
        {
            EventManager.CEventFlow lDummy = new EventManager.CEventFlow();
            lDummy.EventName = "None";
            lDummy.EventType = NGameConstants.EEventType.None;
            lDummy.EventScenes = new EventManager.CEventFlow.CEventScene[0];
            aManager.Events = new EventManager.CEventFlow[] { lDummy };

            aHelper.Safe_CheckAndWriteEvents(aManager, "events");
            int lMainCount = aManager.Events.Length;
            aHelper.Safe_CheckAndWriteStandardEvents(aManager);
            int lShift = aManager.Events.Length - lMainCount;
            if (lShift > 0) ShiftMainIndices(aManager, lShift);

            for (int i = 0; i < aManager.Events.Length; i++)
                aManager.Events[i].EventName = i.ToString("0000") + ": " + aManager.Events[i].EventName;

            if (aUnlockables)
                aHelper.Safe_CheckAndWriteUnlockablesConditions(aManager);
            aHelper.Safe_CheckAndWriteSecretEndingsConditions(aManager);
            // What the editor's import throws, the editor logs, and the scene is saved as the import left it.
            try { aHelper.ParseChallenges(aManager); } catch (Exception lException) { Debug.LogException(lException); }
            try { aHelper.ParseAwards(aManager); } catch (Exception lException) { Debug.LogException(lException); }

            CleanNulls(aManager, 0);
        }

        // The main build wrote its special indices before the standard events were put in front of its events.
        static void ShiftMainIndices(EventManager aManager, int aShift)
        {
            foreach (FieldInfo lField in typeof(EventManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (lField.FieldType != typeof(int) || lField.Name == "LastStandardEvent") continue;
                int lValue = (int)lField.GetValue(aManager);
                if (lValue > 0) lField.SetValue(aManager, lValue + aShift);
            }
            foreach (EventManager.CEventFlow lEvent in aManager.Events)
            {
                EventManager.CEventFlow.CEventContinuity lData = lEvent.ContinuityData;
                if (lData == null || !lData.Initialized) continue;
                if (lData.Option1Success_ContinuityIndex > 0) lData.Option1Success_ContinuityIndex += aShift;
                if (lData.Option1Failure_ContinuityIndex > 0) lData.Option1Failure_ContinuityIndex += aShift;
                if (lData.Option2Success_ContinuityIndex > 0) lData.Option2Success_ContinuityIndex += aShift;
                if (lData.Option2Failure_ContinuityIndex > 0) lData.Option2Failure_ContinuityIndex += aShift;
            }
        }

        // As saving a scene leaves the serialized data: no null strings, arrays or [Serializable] class instances.
        static void CleanNulls(object aObject, int aDepth)
        {
            if (aObject == null || aDepth > 8) return;
            foreach (FieldInfo lField in aObject.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if ((lField.Attributes & FieldAttributes.NotSerialized) != 0 || lField.IsInitOnly || lField.DeclaringType.Assembly != typeof(EventManager).Assembly) continue;
                if (!lField.IsPublic && !lField.IsDefined(typeof(SerializeField), true)) continue;
                Type lType = lField.FieldType;
                object lValue = lField.GetValue(aObject);
                if (lType == typeof(string))
                {
                    if (lValue == null) lField.SetValue(aObject, string.Empty);
                }
                else if (lType.IsArray && lType.GetArrayRank() == 1)
                {
                    if (lValue == null)
                    {
                        lField.SetValue(aObject, Array.CreateInstance(lType.GetElementType(), 0));
                        continue;
                    }
                    if (!IsGameSerializable(lType.GetElementType())) continue;
                    Array lArray = (Array)lValue;
                    for (int i = 0; i < lArray.Length; i++)
                    {
                        if (lArray.GetValue(i) == null) lArray.SetValue(Activator.CreateInstance(lType.GetElementType(), true), i);
                        CleanNulls(lArray.GetValue(i), aDepth + 1);
                    }
                }
                else if (IsGameSerializable(lType))
                {
                    if (lValue == null)
                    {
                        lValue = Activator.CreateInstance(lType, true);
                        lField.SetValue(aObject, lValue);
                    }
                    CleanNulls(lValue, aDepth + 1);
                }
            }
        }

        // A class of the game's own that Unity serializes by value (not a dictionary, which Unity leaves as it is).
        static bool IsGameSerializable(Type aType)
        {
            return aType.IsClass && aType.Assembly == typeof(EventManager).Assembly && aType.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(UnityEngine.Object).IsAssignableFrom(aType) && !typeof(IDictionary).IsAssignableFrom(aType)
                && aType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null;
        }
        #endregion
    }
}
