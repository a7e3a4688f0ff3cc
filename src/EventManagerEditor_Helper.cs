using System.Collections.Generic;
using UnityEngine;

using System;
using System.IO;
using System.Text;

using Random = UnityEngine.Random;
using NLocalizationConstants;
using NGameConstants;

using UnityEngine.Networking;

public partial class EventManagerEditor_Helper : MonoBehaviour
{
    #region Variables

    private string[] mLargeSpeakers = new string[] { "COACH", "COVEN", "WOLFPACK" };
    private string[] mCommandsToExcludeForNewScene = new string[] { "CHOICE_OPTION2", "OPTION1_SUCCESS", "OPTION1_FAILURE", "OPTION2_SUCCESS", "OPTION2_FAILURE" };
    private int mOptionSceneIndex;

    private Dictionary<string, string[]> mContinuitiesBuffer;
    private string mLastFileNameUsed = string.Empty;

    #endregion

    #region Flow Control

    private bool InitParsing(out string lAllLines, string aTsvFileName)
    {
        lAllLines = string.Empty;
        mOptionSceneIndex = -1;

        // Load the tsv file
        StreamReader lReader = null;
        string lPath = string.Empty;
        lPath = "../";

        // Load the fiile
        string lFileName = Application.dataPath + "/" + lPath + aTsvFileName + ".tsv";

        try
        {
            lReader = new StreamReader(lFileName, Encoding.UTF8);
            mLastFileNameUsed = lFileName;
        }
        catch (System.Exception aException)
        {
            // If it failed, go for the first tsv found in the events folder
            List<string> lTsvFiles = new List<string>();
            string[] lFiles = Directory.GetFiles(Application.dataPath + "/" + lPath);
            foreach (string lFile in lFiles)
            {
                if (lFile.Substring(lFile.LastIndexOf('.')) == ".tsv")
                {
                    lTsvFiles.Add(lFile);
                }
            }

            if (lTsvFiles.Count == 0)
            {
                Debug.LogError("ERROR opening file! No .tsv File found.");
                if (lReader != null) lReader.Close();
                return false;
            }

            // Standard events use the file with "standard" in the name, the rest use any other one.
            string lFileToFind = string.Empty;
            if (lTsvFiles.Count == 1)
            {
                lFileToFind = lTsvFiles[0];
            }
            else
            {
                lFileToFind = lTsvFiles[0];
                if (aTsvFileName.Contains("standard"))
                {
                    for (int i = 0; i < lTsvFiles.Count; ++i)
                    {
                        if (lTsvFiles[i].ToUpper().Contains("STANDARD"))
                        {
                            lFileToFind = lTsvFiles[i];
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < lTsvFiles.Count; ++i)
                    {
                        if (!(lTsvFiles[i].ToUpper().Contains("STANDARD")))
                        {
                            lFileToFind = lTsvFiles[i];
                            break;
                        }
                    }
                }
            }


            Debug.LogWarning("Default name not found, checking file: <b>" + lFileToFind + "</b> ...");

            try
            {
                lReader = new StreamReader(lFileToFind, Encoding.UTF8);
                lFileName = lFileToFind;
                mLastFileNameUsed = lFileName;
            }
            catch (System.Exception aException2)
            {
                Debug.LogError("ERROR opening file! File not found: " + aException2 + " :: also could not open found file: " + aException);
                if (lReader != null) lReader.Close();
                return false;
            }
        }

        // Read the whole file into "lAllLines"
        string lLine;
        while ((lLine = lReader.ReadLine()) != null)
        {
            lAllLines += (lLine + "\n");
        }
        lReader.Close();

        // Eleminate the last \n
        if (lAllLines.Length > 0)
            lAllLines = lAllLines.Substring(0, lAllLines.Length - 1);

        // Check the file
        if (lAllLines.Length == 0)
        {
            Debug.LogError("ERROR! File Empty");
            return false;
        }

        // Replace all the reserved characters with non-reserved stand-ins
        GameConstants.FormatStringCorrectly(ref lAllLines);

        lAllLines = lAllLines.Replace(">CHOICE_OPTION1", "CHOICE_OPTION1");
        lAllLines = lAllLines.Replace(">CHOICE_OPTION2", "CHOICE_OPTION2");

        lAllLines = lAllLines.Replace(">OPTION1_SUCCESS", "OPTION1_SUCCESS");
        lAllLines = lAllLines.Replace(">OPTION2_SUCCESS", "OPTION2_SUCCESS");

        lAllLines = lAllLines.Replace("OPTION1_FAIL" + "\t", "OPTION1_FAILURE" + "\t");
        lAllLines = lAllLines.Replace(">OPTION1_FAILURE", "OPTION1_FAILURE");
        lAllLines = lAllLines.Replace("OPTION2_FAIL" + "\t", "OPTION2_FAILURE" + "\t");
        lAllLines = lAllLines.Replace(">OPTION2_FAILURE", "OPTION2_FAILURE");

        lAllLines = lAllLines.Replace(">LOCATION_FORCED", ">BACKGROUND_FORCED");

        // Correctly handle stat modifiers
        lAllLines = FixStatModificators(lAllLines);


        // Remove empty lines from the beginning of the file
        while (lAllLines.Length > 0 && lAllLines[0] == '\n')
        {
            lAllLines = lAllLines.Substring(1, lAllLines.Length - 1);
        }

        // Return success
        return true;
    }

    private string[][] ConstructTextMatrix(string aAllLines)
    {
        // Construct a matrix with the text
        char[] lDelimiterLines = { '\n' };
        string[] lLines = aAllLines.Split(lDelimiterLines);

        List<string[]> lLinesCodesVector = new List<string[]>();
        char[] lDelimiterCodes = { '\t' };
        for (int i = 0; i < lLines.Length; ++i)
        {
            string[] lCodesLine = lLines[i].Split(lDelimiterCodes);

            // Remove left overs of tab space
            for (int j = 0; j < lCodesLine.Length; j++)
            {
                lCodesLine[j] = lCodesLine[j].Replace("\t", string.Empty);
            }

            // Do not add empty rows
            bool lStrline = true;
            for (int j = 0; j < lCodesLine.Length; ++j)
            {
                if (lCodesLine[j] != string.Empty)
                {
                    lStrline = false;
                    break;
                }
            }

            if (!lStrline) lLinesCodesVector.Add(lCodesLine);
        }

        string[][] lLinesCodesArray = new string[lLinesCodesVector.Count][];
        for (int i = 0; i < lLinesCodesVector.Count; ++i)
            lLinesCodesArray[i] = lLinesCodesVector[i];

        return lLinesCodesArray;
    }

    #endregion

    #region STANDARD EVENTS

    public void Safe_CheckForErrorsStandardEvents(EventManager aEventManager, bool aVerbose)
    {
        try
        {
            CheckForErrorsStandardEvents(aEventManager, aVerbose);
        }
        catch (System.Exception aException)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(aException);
        }
    }

    public void Safe_CheckForErrorsEvents(EventManager aEventManager, string aFileName, bool aVerbose)
    {
        try
        {
            CheckForErrorsEvents(aEventManager, aFileName, aVerbose);
        }
        catch (System.Exception aException)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(aException);
        }
    }

    public void Safe_CheckAndWriteStandardEvents(EventManager aEventManager)
    {
        try
        {
            CheckAndWriteStandardEvents(aEventManager);
        }
        catch (System.Exception aException)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(aException);
        }
    }

    public void Safe_CheckAndWriteEvents(EventManager aEventManager, string aFileName)
    {
        try
        {
            CheckAndWriteEvents(aEventManager, aFileName);
        }
        catch (System.Exception aException)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(aException);
        }
    }

    public void Safe_CheckAndWriteSecretEndingsConditions(EventManager aEventManager)
    {
        try
        {
            CheckAndWriteSecretEndingsConditions(aEventManager);
        }
        catch (System.Exception aException)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(aException);
        }
    }

    public void Safe_CheckAndWriteUnlockablesConditions(EventManager aEventManager)
    {
        try
        {
            CheckAndWriteUnlockablesConditions(aEventManager);
        }
        catch (System.Exception aException)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(aException);
        }
    }

    private void RemoveIncorrectManagerInstances(EventManager aEventManager)
    {
        // Remove items from previous attempts using a temporary event manager.
        EventManager[] lEventManagers = aEventManager.gameObject.GetComponents<EventManager>();
        if (lEventManagers.Length > 1)
        {
            for (int i = lEventManagers.Length - 1; i >= 0; i--)
            {
                if (lEventManagers[i] != aEventManager) DestroyImmediate(lEventManagers[i]);
            }
        }
    }
    #endregion

    #region Check Standard Events Functions

    private bool CheckForErrorsStandardEvents(EventManager aEventManager, bool aVerbose)
    {
        // Create the temporary event manager
        EventManager lEventManager = aEventManager.gameObject.AddComponent<EventManager>();
        lEventManager.Events = new EventManager.CEventFlow[aEventManager.Events.Length];

        // Copy the whole array to avoid problems for the actual manager
        for (int i = 0; i < aEventManager.Events.Length; ++i)
        {
            lEventManager.Events[i] = new EventManager.CEventFlow(aEventManager.Events[i]);
        }

        // Check the file
        bool lErrorsInFile = !(BuildStandardEvents(lEventManager, aVerbose));

        // Delete the temporary event manager
        DestroyImmediate(lEventManager);

        // Return error test result
        if (!lErrorsInFile)
        {
            if (aVerbose)
                Debug.Log("<color=green>STANDARD EVENTS CORRECT!</color>");
            return true;
        }
        else
        {
            if (aVerbose)
                Debug.LogWarning("<color=red>STANDARD EVENTS HAVE ERRORS.</color>");
            return false;
        }
    }

    private void CheckAndWriteStandardEvents(EventManager aEventManager)
    {
        // If there are no errors:
        if (CheckForErrorsStandardEvents(aEventManager, false))
        {
            // Parse the file again, but this time working directly on the real event manager
            bool lErrorsInFile = !(BuildStandardEvents(aEventManager, true));

            // If it's alright, announce success
            if (!lErrorsInFile)
            {
                Debug.Log("<color=green>STANDARD EVENTS WRITTEN CORRECTLY!</color>");
            }
            else
            {
                // Else, warn about errors
                Debug.LogWarning("<color=red>FAILURE WRITING STANDARD EVENTS.</color>");
            }
        }
    }

    private bool BuildStandardEvents(EventManager aEventManager, bool aVerboseOnConclusion)
    {
        bool lNoErrorsFound = true;

        // Erase standard events.
        // Knowing the last standard event we will delete all events until that point.
        for (int i = 0; i < aEventManager.LastStandardEvent; ++i)
        {
            if (aEventManager.Events.Length <= 1) break;
            if (aEventManager.Events[1].EventType != EEventType.Standard) continue;
            DeleteEvent(aEventManager, 1);
        }

        aEventManager.Standard_Class_Blue = new int[0];
        aEventManager.Standard_Class_Green = new int[0];
        aEventManager.Standard_Class_Red = new int[0];
        aEventManager.Standard_Class_Yellow = new int[0];

        aEventManager.Standard_Gym_Blue = new int[0];
        aEventManager.Standard_Gym_Green = new int[0];
        aEventManager.Standard_Gym_Red = new int[0];
        aEventManager.Standard_Gym_Yellow = new int[0];

        aEventManager.Standard_Outdoors_Blue = new int[0];
        aEventManager.Standard_Outdoors_Green = new int[0];
        aEventManager.Standard_Outdoors_Red = new int[0];
        aEventManager.Standard_Outdoors_Yellow = new int[0];

        aEventManager.Standard_Auditorium_Blue = new int[0];
        aEventManager.Standard_Auditorium_Green = new int[0];
        aEventManager.Standard_Auditorium_Red = new int[0];
        aEventManager.Standard_Auditorium_Yellow = new int[0];

        aEventManager.Standard_Bathrooms_Blue = new int[0];
        aEventManager.Standard_Bathrooms_Green = new int[0];
        aEventManager.Standard_Bathrooms_Red = new int[0];
        aEventManager.Standard_Bathrooms_Yellow = new int[0];
        
        aEventManager.Standard_Library_KS_Blue = new int[0];
        aEventManager.Standard_Library_KS_Green = new int[0];
        aEventManager.Standard_Library_KS_Red = new int[0];
        aEventManager.Standard_Library_KS_Yellow = new int[0];

        aEventManager.Standard_Library_Poker_Blue = new int[0];
        aEventManager.Standard_Library_Poker_Green = new int[0];
        aEventManager.Standard_Library_Poker_Red = new int[0];
        aEventManager.Standard_Library_Poker_Yellow = new int[0];

        aEventManager.Standard_Library_Bitcoin_Blue = new int[0];
        aEventManager.Standard_Library_Bitcoin_Green = new int[0];
        aEventManager.Standard_Library_Bitcoin_Red = new int[0];
        aEventManager.Standard_Library_Bitcoin_Yellow = new int[0];

        aEventManager.Standard_Library_Scam_Blue = new int[0];
        aEventManager.Standard_Library_Scam_Green = new int[0];
        aEventManager.Standard_Library_Scam_Red = new int[0];
        aEventManager.Standard_Library_Scam_Yellow = new int[0];

        // Load the file
        string lAllLines;
        if (!InitParsing(out lAllLines, "events_standard"))
        {
            Debug.LogError("Error initialising.");
            return false;
        }

        // Constructs a matrix with the text from the file
        string[][] lLinesCodesArray = ConstructTextMatrix(lAllLines);

        // Initialize the variables to parse
        int lInitialEventOffset = 1;
        string lEventName = string.Empty;
        int lEvNum = 0;
        int lSceneNum = 0;

        int lRealEventId = lInitialEventOffset;

        // CLASS - GYM - OUTDOORS - AUDITORIUM - BATHROOMS - LIBRARY_KS - LIBRARY_POKER - LIBRARY_BITCOIN - LIBRARY_SCAM
        string lStandardEventLocation = string.Empty;
        string lLastProcessedLocation = string.Empty;

        EPlayerColor lCurPlayer = EPlayerColor.Blue;
        EPlayerColor lBateeLastStandardPlayed = EPlayerColor.Yellow;

        string[] lOrderReferenceChecker = new string[] { "CLASS", "GYM", "OUTDOORS", "AUDITORIUM", "BATHROOMS", "LIBRARY_KS", "LIBRARY_POKER", "LIBRARY_BITCOIN", "LIBRARY_SCAM" };
        int lCurOrderReferenceId = 0;

        int lDistributionIterator = 0;

        // Loop the matrix to assemble the game code
        for (int i = 0; i < lLinesCodesArray.Length; ++i)
        {
            // Reset real event id (needed for count to work and knowing the last standard event processed)
            lRealEventId = lInitialEventOffset + lEvNum;

            // Assign an entry to a collumn variable to avoid confusions
            string[] lEntry = lLinesCodesArray[i];

            // Make sure there are no spaces in the key values
            lEntry[0] = lEntry[0].Replace(" ", string.Empty);
            lEntry[1] = lEntry[1].Replace(" ", string.Empty);

            // The line cannot be empty, check or next
            if (lEntry[0] == string.Empty)
                continue;

            // EVENT NAME
            // This is a new event, change the ID of the event we are writing, note the name and set.
            if (lEntry[0].Contains(">>>"))
            {
                // If it's not the first event, move on to the next event id
                if (lEventName != string.Empty)
                {
                    if (aVerboseOnConclusion) Debug.Log("Standard event " + lRealEventId + " : " + lEventName + " processed.");
                    lEvNum++;
                    lRealEventId = lInitialEventOffset + lEvNum;
                }

                // Prepare the new event
                lSceneNum = 0;
                lEventName = lEntry[1];
                if (lEventName == string.Empty)
                {
                    Debug.LogError("ERROR! Event has no name! " + lRealEventId);
                    return false;
                }

                // Check for incorrect name
                if (!lEventName.Contains("Standard"))
                {
                    Debug.LogWarning("Error! Invalid standard event name: " + lEventName + " ; It should follow the pattern: Standard_[Location]_[Player].");
                    lNoErrorsFound = false;
                }

                // Check how many scenes does this event have
                int lNumberScenes = 0;
                for (int j = i + 1; j < lLinesCodesArray.Length; j++)
                {
                    string[] lEntryNextScene = lLinesCodesArray[j];

                    // If it's a new event, finish
                    if (lEntryNextScene[0].Contains(">>>")) break;

                    // Skip empty first columns and commands, every other row adds 1 scene
                    if (lEntryNextScene[0] == string.Empty || lEntryNextScene[0].Contains(">")
                        || new List<string>(mCommandsToExcludeForNewScene).Contains(lEntryNextScene[0]))
                        continue;

                    ++lNumberScenes;
                }

                // Increase the size of the array
                EventManager.CEventFlow[] lPreviousEvents = new EventManager.CEventFlow[aEventManager.Events.Length];
                for (int j = 0; j < aEventManager.Events.Length; ++j)
                {
                    lPreviousEvents[j] = new EventManager.CEventFlow(aEventManager.Events[j]);
                }

                // Calculate initial size
                aEventManager.Events = new EventManager.CEventFlow[lPreviousEvents.Length + 1];

                int lCounter = -1;
                for (int j = 0; j < lPreviousEvents.Length; ++j)
                {
                    if (j == lRealEventId)
                        lCounter += 2;
                    else
                        lCounter++;

                    aEventManager.Events[lCounter] = new EventManager.CEventFlow(lPreviousEvents[j]);
                }

                aEventManager.Events[lRealEventId] = new EventManager.CEventFlow();

                // Create the new scenes array
                aEventManager.Events[lRealEventId].EventScenes = new EventManager.CEventFlow.CEventScene[lNumberScenes];

                for (int j = 0; j < lNumberScenes; ++j)
                {
                    aEventManager.Events[lRealEventId].EventScenes[j] = new EventManager.CEventFlow.CEventScene();
                }

                // Set the event id
                aEventManager.Events[lRealEventId].EventName = lEventName;

                // Set that the event type is standard
                aEventManager.Events[lRealEventId].EventType = EEventType.Standard;


                // Check the event Location and Player
                lStandardEventLocation = string.Empty;
                if (lEventName.ToUpper().Contains("CLASS"))
                    lStandardEventLocation = "CLASS";
                else if (lEventName.ToUpper().Contains("GYM"))
                    lStandardEventLocation = "GYM";
                else if (lEventName.ToUpper().Contains("OUTDOORS"))
                    lStandardEventLocation = "OUTDOORS";
                else if (lEventName.ToUpper().Contains("AUDITORIUM"))
                    lStandardEventLocation = "AUDITORIUM";
                else if (lEventName.ToUpper().Contains("BATHROOMS"))
                    lStandardEventLocation = "BATHROOMS";
                else if (lEventName.ToUpper().Contains("KS"))
                    lStandardEventLocation = "LIBRARY_KS";
                else if (lEventName.ToUpper().Contains("POKER"))
                    lStandardEventLocation = "LIBRARY_POKER";
                else if (lEventName.ToUpper().Contains("BITCOIN"))
                    lStandardEventLocation = "LIBRARY_BITCOIN";
                else if (lEventName.ToUpper().Contains("SCAM"))
                    lStandardEventLocation = "LIBRARY_SCAM";
                else
                {
                    Debug.LogError("Error! Unknown location in Standard event: " + lEventName);
                    return false;
                }

                if (lLastProcessedLocation != lStandardEventLocation)
                {
                    // Check if it's in the correct order
                    if (lStandardEventLocation != lOrderReferenceChecker[lCurOrderReferenceId])
                    {
                        string lOptPreviousLocation = lCurOrderReferenceId > 0 ? " or " + lOrderReferenceChecker[lCurOrderReferenceId - 1] : string.Empty;
                        Debug.LogError("ERROR! Standard events in bad order! Got " + lStandardEventLocation + ", expected " + lOrderReferenceChecker[lCurOrderReferenceId] + lOptPreviousLocation + " in " + lEventName);
                        return false;
                    }

                    lLastProcessedLocation = lStandardEventLocation;
                    lCurOrderReferenceId++;

                    lDistributionIterator = 0;
                }


                // EVENT PLAYER
                if (lEventName.Contains("Blue"))
                    lCurPlayer = EPlayerColor.Blue;
                else if (lEventName.Contains("Green"))
                    lCurPlayer = EPlayerColor.Green;
                else if (lEventName.Contains("Red"))
                    lCurPlayer = EPlayerColor.Red;
                else if (lEventName.Contains("Yellow"))
                    lCurPlayer = EPlayerColor.Yellow;
                else
                {
                    Debug.LogError("Error! Unknown player in Standard event: " + lEventName);
                    return false;
                }

                if (lBateeLastStandardPlayed != lCurPlayer)
                {
                    if ((int)lCurPlayer != lDistributionIterator)
                    {
                        string lOptPreviousPlayer = lDistributionIterator > 0 ? " or " + (EPlayerColor)(lDistributionIterator - 1) : string.Empty;
                        Debug.LogError("ERROR! Standard events in bad order! Got " + lCurPlayer + ", expected " + (EPlayerColor)lDistributionIterator + lOptPreviousPlayer + " in " + lEventName);
                        return false;
                    }

                    lBateeLastStandardPlayed = lCurPlayer;
                    lDistributionIterator++;
                }

                // Append the standard event numbers to the correct array.
                AddNewStandardEventToArrays(aEventManager, lStandardEventLocation, lCurPlayer, lRealEventId);
            }
            // EVENT COMMANDS cases, warn them, this is ilegal
            else if (lEntry[0].Contains(">"))
            {
                Debug.LogWarning("Command in standard event! Not supported: " + lEntry[0] + " in " + lEventName);
                lNoErrorsFound = false;
            }
            // TEXT
            else
            {
                // Text. Set the text
                SetTextByLanguage(ref aEventManager.Events[lRealEventId].EventScenes[lSceneNum].Text, lEntry[2], lEntry.Length >= 4 ? lEntry[3] : string.Empty, lEntry.Length >= 5 ? lEntry[4] : string.Empty);

                // Automatically parse the location and load the correct background and foreground, as well as the player, depending on the event.
                // We expect it to contain a Location or get "blank"
                if (lStandardEventLocation != string.Empty && lStandardEventLocation != "ANY")
                {
                    if (!lStandardEventLocation.Contains("LIBRARY"))
                    {
                        string lPathBG = string.Empty;
                        string lPathFG = string.Empty;

                        if (GetLocationSpritesPath(lEventName, lStandardEventLocation, out lPathBG, out lPathFG, ref lNoErrorsFound))
                        {
                            aEventManager.Events[lRealEventId].EventScenes[lSceneNum].Illustration_BG = (Sprite)Resources.Load(lPathBG, typeof(Sprite));

                            if (lPathFG != string.Empty)
                                aEventManager.Events[lRealEventId].EventScenes[lSceneNum].Illustration_FG = (Sprite)Resources.Load(lPathFG, typeof(Sprite));

                            switch (lCurPlayer)
                            {
                                case EPlayerColor.Blue: lPathBG = lPathBG.Replace("blank", "blue"); break;
                                case EPlayerColor.Green: lPathBG = lPathBG.Replace("blank", "green"); break;
                                case EPlayerColor.Red: lPathBG = lPathBG.Replace("blank", "red"); break;
                                case EPlayerColor.Yellow: lPathBG = lPathBG.Replace("blank", "yellow"); break;
                            }

                            aEventManager.Events[lRealEventId].EventScenes[lSceneNum].Illustration_Player = (Sprite)Resources.Load(lPathBG, typeof(Sprite));
                        }
                    }
                    else
                    {
                        string lPathBG = string.Empty;

                        if (GetLibraryStandardEventSpritesPath(lStandardEventLocation, lCurPlayer, out lPathBG, ref lNoErrorsFound))
                        {
                            aEventManager.Events[lRealEventId].EventScenes[lSceneNum].Illustration_BG = (Sprite)Resources.Load(lPathBG, typeof(Sprite));
                        }
                    }
                }
                else
                {
                    Debug.LogError("ERROR, no background sprite recognized on standard event " + lRealEventId + " in " + lEventName);
                    lNoErrorsFound = false;
                }

                // Next scene
                lSceneNum++;
            }
        }

        // Left over log
        // In scene counter this means last scene, in event counter this means last event.
        if (aVerboseOnConclusion) Debug.Log("Standard event " + lRealEventId + " : " + lEventName + " processed.");

        // Update the last standard event
        aEventManager.LastStandardEvent = lRealEventId;


        if (lNoErrorsFound)
        {
            if (aVerboseOnConclusion) Debug.Log("---> Standard Events finished processing correctly. Used file: <b>" + mLastFileNameUsed + "</b>");
            return true;
        }
        else
        {
            if (aVerboseOnConclusion) Debug.LogWarning("---> Standard Events finished processing with some errors. Used file: <b>" + mLastFileNameUsed + "</b>");
            return false;
        }
    }

    #endregion

    #region Check Main Events Functions

    private bool CheckForErrorsEvents(EventManager aEventManager, string aFileName, bool aVerbose)
    {
        // Create the temporary event manager
        EventManager lEventManager = aEventManager.gameObject.AddComponent<EventManager>();
        lEventManager.Events = new EventManager.CEventFlow[aEventManager.Events.Length];

        // Copy the whole array to avoid problems for the actual manager
        for (int i = 0; i < aEventManager.Events.Length; ++i)
        {
            lEventManager.Events[i] = new EventManager.CEventFlow(aEventManager.Events[i]);
        }

        // Prepare continuities buffer
        mContinuitiesBuffer = new Dictionary<string, string[]>();
        // Check the file
        bool lErrorsInFile = !(BuildEvents(lEventManager, aFileName, aVerbose));
        // If there are no errors, make sure the files exist. Try always to check the files though so we can solve more than one error at a time.
        if (!lErrorsInFile)
        {
            lErrorsInFile = !(CheckAndSetContinuities(lEventManager));
        }
        else
        {
            // Ignore them but check anyways
            CheckAndSetContinuities(lEventManager);
        }

        // Delete the temporary event manager
        DestroyImmediate(lEventManager);

        // Return error test result
        if (!lErrorsInFile)
        {
            if (aVerbose)
                Debug.Log("<color=green>EVENTS CORRECT!</color>");
            return true;
        }
        else
        {
            if (aVerbose)
                Debug.LogWarning("<color=red>EVENTS HAVE ERRORS.</color>");
            return false;
        }
    }

    private void CheckAndWriteEvents(EventManager aEventManager, string aFileName)
    {
        // If there are no errors:
        if (CheckForErrorsEvents(aEventManager, aFileName, false))
        {
            // Prepare continuities buffer
            mContinuitiesBuffer = new Dictionary<string, string[]>();

            // Parse the file again, but this time working directly on the real event manager
            bool lErrorsInFile = !(BuildEvents(aEventManager, aFileName, true));
            // If there are no errors, make sure the files exist. Try always to check the files though so we can solve more than one error at a time.
            if (!lErrorsInFile)
            {
                lErrorsInFile = !(CheckAndSetContinuities(aEventManager));
            }
            else
            {
                // Ignore them but check anyways
                CheckAndSetContinuities(aEventManager);
            }

            // If it's alright, announce success
            if (!lErrorsInFile)
            {
                Debug.Log("<color=green>EVENTS WRITTEN CORRECTLY!</color>");
            }
            else
            {
                // Else, warn about errors
                Debug.LogWarning("<color=red>FAILURE WRITING EVENTS.</color>");
            }
        }
    }

    private void CheckAndWriteSecretEndingsConditions(EventManager aEventManager)
    {
        bool lNoErrors = ParseSecretEndingsConditions(aEventManager);
        if (lNoErrors)
        {
            Debug.Log("<color=green>SECRET ENDINGS CONDITIONS WRITTEN CORRECTLY!</color>");
        }
        else
        {
            aEventManager.SecretEndingsConditions = null;

            // Else, warn about errors
            Debug.LogWarning("<color=red>FAILURE WRITING SECRET ENDINGS CONDITIONS.</color>");
        }
    }

    private void CheckAndWriteUnlockablesConditions(EventManager aEventManager)
    {
        bool lNoErrors = ParseUnlockablesConditions(aEventManager);
        if (lNoErrors)
        {
            Debug.Log("<color=green>UNLOCKABLES CONDITIONS WRITTEN CORRECTLY!</color>");
        }
        else
        {
            GeneralManager.Instance.UnlockablesConditions = null;

            // Else, warn about errors
            Debug.LogWarning("<color=red>FAILURE WRITING UNLOCKABLES CONDITIONS.</color>");
        }
    }

    #endregion
}
