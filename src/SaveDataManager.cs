/*
 * Saves the player's cross-session progress to one XML file per user in a UserData folder, and
 * loads it back. The progress itself lives in lists on GeneralManager.Instance. Both public entry
 * points set up the folder and file prefix through SetPath on first use, and they share the static
 * path, prefix and access-error flag that SetPath sets. SaveProgress first calls LoadProgress in
 * incremental mode, which merges what is already on disk into memory; it then rewrites the whole
 * file and, unless a debug flag disables it, passes the file to CryptoManager. LoadProgress either
 * rebuilds the lists from the file or merges into them, and falls back to a _security backup when
 * the main file cannot be parsed.
 */
using UnityEngine;
using System.IO;
using System.Xml;

public class SaveDataManager {
	
	/// <summary>
	/// Empty until SetPath runs. Both SaveProgress and LoadProgress treat an empty value as "not
	/// yet set up". GetSavedFilesPath never returns an empty string, so SetPath runs at most once
	/// in the shown code.
	/// </summary>
	private static string mSavedFilesPath = string.Empty;
	/// <summary>
	/// The per-user prefix from GetFilePrefix, set by SetPath together with the path.
	/// </summary>
	private static string mSavedFilesPrefix = string.Empty;
	
	/// <summary>
	/// The file name is built as path + prefix + this + ".xml". A prefix of "42_" gives
	/// "42_GameProgress.xml".
	/// </summary>
	private const string mSavedProgressFile = "GameProgress";
	
	/// <summary>
	/// Set only in SetPath. Because SetPath does not run again once the path is known, a failure to
	/// create the folder stays in effect, and every later save and load returns early.
	/// </summary>
	private static bool mAccessError = false;
	
	/// <summary>
	/// All state and methods are static, so constructing an instance changes nothing.
	/// </summary>
	public SaveDataManager () {
	}

	/// <summary>
	/// Resolves the save folder, creates it if missing, and records in mAccessError whether that
	/// worked. The prefix is fetched even after a failure, so both static strings end up set either
	/// way.
	/// </summary>
	private static void SetPath () {
		mSavedFilesPath = GetSavedFilesPath();
		try	{
			if (!Directory.Exists (mSavedFilesPath)) {
				Directory.CreateDirectory (mSavedFilesPath);
			}
			mAccessError = false;
		} catch (System.Exception e) {							
			mAccessError = true;
			GeneralManager.Instance.LogToFileOrConsole ("> ERROR. COULDN'T CREATE USERDATA DIR. " + e.Message, true, false);
		}
		mSavedFilesPrefix = GetFilePrefix();
	}

	// Returns the path where the save files should be stored
	public static string GetSavedFilesPath () {
		// Builds the folder relative to Application.dataPath. On iPhone it goes two levels up into
		// Documents/UserData; elsewhere it goes one level up into UserData, and macOS and Linux
		// players append a further "../UserData/". The result always ends with a slash, so callers
		// append the file name directly.
		string tFilesPath = string.Empty;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			tFilesPath = Application.dataPath + "/../../Documents/UserData/";
		} else {
			tFilesPath = Application.dataPath + "/../UserData/";
			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer) {
				tFilesPath += "../UserData/";
			}
		}
		
		return tFilesPath;
	}
	
	// Returns the prefix to the save files name depending on the platform
	public static string GetFilePrefix () {
		// The prefix is the Steam user ID followed by an underscore, which gives each Steam
		// account its own file within the shared folder.
		return SteamWrapper.Instance.GetSteamUserID () + "_";
	}
	
	// Serializes the progress data
	public static void SaveProgress () {
		
		// Sets up the path on first use. SetPath also sets mAccessError, which the next check
		// relies on.
		if (mSavedFilesPath == string.Empty) {
			SetPath();
		}
		
		// When the folder cannot be used, nothing is written and the in-memory progress is left as
		// it is.
		if (mAccessError) {
			GeneralManager.Instance.LogToFileOrConsole ("> Can not save progress because UserData could not be accessed. ", false, true);
			return;
		}
		
		string tNewSavedFile = mSavedFilesPath + mSavedFilesPrefix + mSavedProgressFile + ".xml";
		
		// Reading the file in incremental mode merges anything already stored on disk into the
		// in-memory lists before they are written, so entries that exist only in the file survive
		// the rewrite. When that load fails (no file, an unreadable file, or a folder just
		// created), any list still null gets an empty instance so the writing loops below can read
		// its Count.
		if (!LoadProgress (true)) {
			if (GeneralManager.Instance.Progress_EventsSeenAllTime_EventName == null) {
				GeneralManager.Instance.Progress_EventsSeenAllTime_EventName = new System.Collections.Generic.List<string>();
			}
			
			if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices == null) {
				GeneralManager.Instance.Progress_EventsSeenAllTime_Choices = new System.Collections.Generic.List<bool[]>();
			}
			
			if (GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc == null) {
				GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc = new System.Collections.Generic.List<string>();
			}
			
			if (GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count == null) {
				GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count = new System.Collections.Generic.List<int>();
			}
			
			if (GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc == null) {
				GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc = new System.Collections.Generic.List<string>();
			}
			
			if (GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count == null) {
				GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count = new System.Collections.Generic.List<int>();
			}
			
			if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName == null) {
				GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName = new System.Collections.Generic.List<string>();
			}
			
			if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc == null) {
				GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc = new System.Collections.Generic.List<string>();
			}
			
			if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count == null) {
				GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count = new System.Collections.Generic.List<int>();
			}
			
			if (GeneralManager.Instance.Progress_ChallengesSeenAllTime == null) {
				GeneralManager.Instance.Progress_ChallengesSeenAllTime = new System.Collections.Generic.List<int>();
			}
			
			if (GeneralManager.Instance.Progress_ItemsBought_ItemName == null) {
				GeneralManager.Instance.Progress_ItemsBought_ItemName = new System.Collections.Generic.List<string>();
			}
			
			if (GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName == null) {
				GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName = new System.Collections.Generic.List<string>();
			}
			
			if (GeneralManager.Instance.Progress_UnlockablesUnlocked == null) {
				GeneralManager.Instance.Progress_UnlockablesUnlocked = new System.Collections.Generic.List<string>();
			}
			
			if (GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName == null) {
				GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName = new System.Collections.Generic.List<string>();
			}
			
			if (GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty == null) {
				GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty = new System.Collections.Generic.List<int>();
			}
			
			if (GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen == null) {
				GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen = new System.Collections.Generic.List<string>();
			}
		}
		
		// Recreated here in case the folder is gone by the time of writing.
		if (!Directory.Exists (mSavedFilesPath)) {
			Directory.CreateDirectory (mSavedFilesPath);
		}
		if (File.Exists (tNewSavedFile)) {
			File.Delete (tNewSavedFile);
		}
		
		// The writer holds the file until Close below. The encryption step runs only after that,
		// on the finished plain-text file.
		XmlTextWriter tSavedFile = new XmlTextWriter (tNewSavedFile, new System.Text.ASCIIEncoding());
		tSavedFile.Formatting = System.Xml.Formatting.Indented;
		tSavedFile.WriteStartDocument();
		tSavedFile.WriteStartElement("progress");
		
		// Each kind of entry is written in a fixed order. LoadProgress finds each kind by tag name
		// anywhere in the document, though, so reading does not depend on this order.
		for (int i = 0; i < GeneralManager.Instance.Progress_UnlockablesUnlocked.Count; i++) {
			tSavedFile.WriteElementString("unlockable_unlocked", GeneralManager.Instance.Progress_UnlockablesUnlocked[i]);
		}
		
		// Each event becomes an event_seen element holding its name plus one empty marker element
		// for each true flag in the matching Choices entry. Choices must have an entry at every
		// index i, with at least four flags. For example, flags {true,false,false,true} produce an
		// Option1Success and an Option2Failure marker.
		for (int i = 0; i < GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.Count; i++) {
			tSavedFile.WriteStartElement("event_seen");
			tSavedFile.WriteElementString("eventName", GeneralManager.Instance.Progress_EventsSeenAllTime_EventName[i]);
			if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][0]) {
				tSavedFile.WriteElementString("Option1Success", string.Empty);
			}
			if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][1]) {
				tSavedFile.WriteElementString("Option1Failure", string.Empty);
			}
			if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][2]) {
				tSavedFile.WriteElementString("Option2Success", string.Empty);
			}
			if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][3]) {
				tSavedFile.WriteElementString("Option2Failure", string.Empty);
			}
			tSavedFile.WriteEndElement();
		}

		for (int i = 0; i < GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName.Count; i++) {
			tSavedFile.WriteElementString("coven_event_seen", GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName[i]);
		}
		
		// Challenge indices are written as decimal text and read back with int.Parse.
		for (int i = 0; i < GeneralManager.Instance.Progress_ChallengesSeenAllTime.Count; i++) {
			tSavedFile.WriteElementString("challenge_seen", GeneralManager.Instance.Progress_ChallengesSeenAllTime[i].ToString());
		}

		for (int i = 0; i < GeneralManager.Instance.Progress_ItemsBought_ItemName.Count; i++) {
			tSavedFile.WriteElementString("item_bought", GeneralManager.Instance.Progress_ItemsBought_ItemName[i]);
		}
		
		// Success and failure endings come from two parallel lists, with the name at index i and
		// its count at index i. The count list must therefore be at least as long as the name
		// list.
		tSavedFile.WriteStartElement("endings_success");
		for (int i = 0; i < GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Count; i++) {
			tSavedFile.WriteStartElement("npc");
			tSavedFile.WriteElementString("npcName", GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc[i]);
			tSavedFile.WriteElementString("count", GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count[i].ToString());
			tSavedFile.WriteEndElement();
		}
		tSavedFile.WriteEndElement();
		
		tSavedFile.WriteStartElement("endings_failure");
		for (int i = 0; i < GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.Count; i++) {
			tSavedFile.WriteStartElement("npc");
			tSavedFile.WriteElementString("npcName", GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc[i]);
			tSavedFile.WriteElementString("count", GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count[i].ToString());
			tSavedFile.WriteEndElement();
		}
		tSavedFile.WriteEndElement();
		
		// Secret endings are matched by event name when LoadProgress merges them; the NPC name and
		// count are stored beside it.
		tSavedFile.WriteStartElement("endings_secret");
		for (int i = 0; i < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; i++) {
			tSavedFile.WriteStartElement("ending");
			tSavedFile.WriteElementString("eventName", GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i]);
			tSavedFile.WriteElementString("npcName", GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc[i]);
			tSavedFile.WriteElementString("count", GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count[i].ToString());
			tSavedFile.WriteEndElement();
		}
		tSavedFile.WriteEndElement();
		
		// A successful LoadProgress(true) leaves the penalty lists untouched, and the earlier null
		// guards run only when that load fails. These lists can therefore still be null here.
		if (GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName != null) {
			for (int i = 0; i < GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName.Count; i++) {
				tSavedFile.WriteStartElement("bp_penalty");
				tSavedFile.WriteElementString("eventName", GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName[i]);
				tSavedFile.WriteElementString("penalty", GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty[i].ToString());
				tSavedFile.WriteEndElement();
			}
		}
		
		for (int i = 0; i < GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen.Count; i++) {
			tSavedFile.WriteElementString("thanksForPlayingImage", GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen[i]);
		}
		
		// Closes the progress root element before the document is ended and the file is closed.
		tSavedFile.WriteEndElement();
		tSavedFile.WriteEndDocument();
		tSavedFile.Close();
		
		// Save and load must agree on this debug flag, because LoadProgress uses the same flag to
		// choose between decrypting and reading plain XML.
		if (!GeneralManager.Instance.Debug_EncryptionDisabled) {
			CryptoManager.EncryptXML(tNewSavedFile);
		}
	}
	
	// Tries to load the progress data, if progress was already loaded it merges the new progress with the existing one
	// Returns whether the progress was loaded correctly
	public static bool LoadProgress (bool aIncrementalData = false) {
		// Returns false without touching the lists when the folder is unusable or missing, or the
		// file does not exist. With aIncrementalData true the file is merged into the existing
		// lists; with false the lists are replaced.
		if (mSavedFilesPath == string.Empty) {
			SetPath();
		}
		
		// When called from SaveProgress this point is never reached with the flag set, because
		// SaveProgress checks the flag first. The check matters for direct calls.
		if (mAccessError) {
			GeneralManager.Instance.LogToFileOrConsole ("> Can not save progress because UserData could not be accessed. ", false, true);
			return false;
		}
		
		// If userdata's directory doesn't exist then create it
		if (!Directory.Exists (mSavedFilesPath)) {
			Directory.CreateDirectory (mSavedFilesPath);
			// A folder that was just created cannot hold a save, so the load ends here.
			return false;
		}
		string tSavedFile = mSavedFilesPath + mSavedFilesPrefix + mSavedProgressFile + ".xml";
		if (File.Exists (tSavedFile)) {
			XmlDocument tProgress = new XmlDocument();
			// A null resolver stops the parser from resolving external DTDs or entities named in
			// the file.
			tProgress.XmlResolver = null;
			StreamReader tSavedFileReader = null;
			
			// Deserialize progress data from xml
			try	{
				if (!GeneralManager.Instance.Debug_EncryptionDisabled) {
					// With encryption on, CryptoManager supplies the XML as a string. The
					// StreamReader is used only on the plain path, and it is closed on every path
					// shown.
					tProgress.LoadXml(CryptoManager.DecryptXML(tSavedFile));
				} else {
					tSavedFileReader = new StreamReader (tSavedFile);
					tProgress.Load(tSavedFileReader);
				}
			} catch (System.Exception e) {
				GeneralManager.Instance.LogToFileOrConsole ("> ERROR LOADING GAME: " + e.Message, true, false);
				if (tSavedFileReader != null) {
					tSavedFileReader.Close ();
				}
				
				// Recovery: the unreadable main file is deleted, the backup (if any) is moved into
				// its place, and parsing is retried once on the original path.
				File.Delete (tSavedFile);
				
				// The backup name is the save path with "_security" inserted before its last dot.
				// For example, ".../42_GameProgress.xml" becomes
				// ".../42_GameProgress_security.xml".
				string tBackupFile = tSavedFile.Substring (0, tSavedFile.LastIndexOf ('.')) + "_security.xml";
				if (File.Exists (tBackupFile)) {
					File.Move (tBackupFile, tSavedFile);
				}
				
				try	{
					if (!GeneralManager.Instance.Debug_EncryptionDisabled) {
						tProgress.LoadXml(CryptoManager.DecryptXML(tSavedFile));
					} else {
						tSavedFileReader = new StreamReader (tSavedFile);
						tProgress.Load(tSavedFileReader);
					}
				} catch (System.Exception e2) {
					GeneralManager.Instance.LogToFileOrConsole ("> ERROR LOADING SECURITY GAME: " + e2.Message, true, false);
					if (tSavedFileReader != null) {
						tSavedFileReader.Close ();
					}
					// After a second failure, whichever of the two files still exists is removed,
					// so the next save is built from the in-memory lists alone.
					if (File.Exists (tSavedFile)) {
						File.Delete (tSavedFile);
					}
					if (File.Exists (tBackupFile)) {
						File.Delete (tBackupFile);
					}
					return false;
				}
			}
			
			// Load the Unlockables unlocked
			if (!aIncrementalData || GeneralManager.Instance.Progress_UnlockablesUnlocked == null) {
				// In replace mode each list is recreated before reading. In incremental mode a
				// list is created only if it is still null, and plain string or int entries are
				// added only when not already present.
				GeneralManager.Instance.Progress_UnlockablesUnlocked = new System.Collections.Generic.List<string>();
			}
			foreach (XmlNode tUnlockable in tProgress.GetElementsByTagName("unlockable_unlocked")) {
				if (!GeneralManager.Instance.Progress_UnlockablesUnlocked.Contains (tUnlockable.InnerText)) {
					GeneralManager.Instance.Progress_UnlockablesUnlocked.Add(tUnlockable.InnerText);
				}
			}
			
			// Load the events seen
			if (!aIncrementalData || GeneralManager.Instance.Progress_EventsSeenAllTime_EventName == null) {
				GeneralManager.Instance.Progress_EventsSeenAllTime_EventName = new System.Collections.Generic.List<string>();
				GeneralManager.Instance.Progress_EventsSeenAllTime_Choices = new System.Collections.Generic.List<bool[]>();
			}
			foreach (XmlNode tEventSeen in tProgress.GetElementsByTagName("event_seen")) {
				// All four flags start false. An event_seen with no eventName child is recorded
				// under the empty string.
				string tEventName = string.Empty;
				bool[] tChoicesMade = new bool[4];
				tChoicesMade[0] = false;
				tChoicesMade[1] = false;
				tChoicesMade[2] = false;
				tChoicesMade[3] = false;
				// Flags are matched by child element name, so marker order in the file does not
				// matter and unknown children are ignored. For an event already in memory, the
				// flags are ORed: stored {true,false,false,false} and file
				// {false,false,true,false} become {true,false,true,false}. A new event is appended
				// to both parallel lists at the same index.
				foreach (XmlNode tPart in tEventSeen.ChildNodes) {
					if (tPart.Name == "eventName") {
						tEventName = tPart.InnerText;
					} else if (tPart.Name == "Option1Success") {
						tChoicesMade[0] = true;
					} else if (tPart.Name == "Option1Failure") {
						tChoicesMade[1] = true;
					} else if (tPart.Name == "Option2Success") {
						tChoicesMade[2] = true;
					} else if (tPart.Name == "Option2Failure") {
						tChoicesMade[3] = true;
					}
				}
				
				if (!GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.Contains (tEventName)) { // This part has never been seen by the player
					GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.Add (tEventName);
					GeneralManager.Instance.Progress_EventsSeenAllTime_Choices.Add (tChoicesMade);
				} else { // This part has been seen already so load only unknown choices
					int tIndex = GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.IndexOf (tEventName);
					tChoicesMade[0] = tChoicesMade[0] || GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[tIndex][0];
					tChoicesMade[1] = tChoicesMade[1] || GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[tIndex][1];
					tChoicesMade[2] = tChoicesMade[2] || GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[tIndex][2];
					tChoicesMade[3] = tChoicesMade[3] || GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[tIndex][3];
					GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[tIndex] = tChoicesMade;
				}
			}
			
			// Load the coven events seen
			if (!aIncrementalData || GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName == null) {
				GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName = new System.Collections.Generic.List<string>();
			}
			foreach (XmlNode tCovenEventSeen in tProgress.GetElementsByTagName("coven_event_seen")) {
				string tEventName = tCovenEventSeen.InnerText;
				if (!GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName.Contains (tEventName)) { // This part has never been seen by the player
					GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName.Add (tEventName);
				}
			}

			// Load the challenges seen
			if (!aIncrementalData || GeneralManager.Instance.Progress_ChallengesSeenAllTime == null) {
				GeneralManager.Instance.Progress_ChallengesSeenAllTime = new System.Collections.Generic.List<int>();
			}
			foreach (XmlNode tCovenEventSeen in tProgress.GetElementsByTagName("challenge_seen")) {
				// int.Parse throws on non-numeric text. These parse calls sit outside the try
				// blocks above, so such an exception leaves LoadProgress, and SaveProgress too
				// when it made the call.
				int tChallengeIndex = int.Parse (tCovenEventSeen.InnerText);
				if (!GeneralManager.Instance.Progress_ChallengesSeenAllTime.Contains (tChallengeIndex)) { // This part has never been seen by the player
					GeneralManager.Instance.Progress_ChallengesSeenAllTime.Add (tChallengeIndex);
				}
			}
			
			// Load the items bought
			if (!aIncrementalData || GeneralManager.Instance.Progress_ItemsBought_ItemName == null) {
				GeneralManager.Instance.Progress_ItemsBought_ItemName = new System.Collections.Generic.List<string>();
			}
			foreach (XmlNode tCovenEventSeen in tProgress.GetElementsByTagName("item_bought")) {
				string tItemID = tCovenEventSeen.InnerText;
				if (!GeneralManager.Instance.Progress_ItemsBought_ItemName.Contains (tItemID)) { // This part has never been seen by the player
					GeneralManager.Instance.Progress_ItemsBought_ItemName.Add (tItemID);
				}
			}
			
			// Load the ending success
			if (!aIncrementalData || GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc == null) {
				GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc = new System.Collections.Generic.List<string>();
				GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count = new System.Collections.Generic.List<int>();
			}
			// Every child of an endings_success element is read as one entry, whatever that
			// child's element name. A missing count reads as 0 and a missing name as the empty
			// string.
			foreach (XmlNode tEndingsSuccess in tProgress.GetElementsByTagName("endings_success")) {
				foreach (XmlNode tNpc in tEndingsSuccess.ChildNodes) {
					string tNpcName = string.Empty;
					int tCount = 0;
					foreach (XmlNode tPart in tNpc.ChildNodes) {
						switch (tPart.Name) {
						case "npcName":
							tNpcName = tPart.InnerText;
							break;
						case "count":
							tCount = int.Parse(tPart.InnerText);
							break;
						}
					}
					
					// Replace mode appends entries in file order with no duplicate check.
					// Incremental mode keeps one entry per NPC name with the larger count: 3 in
					// memory and 5 in the file leaves 5, and 5 in memory and 2 in the file also
					// leaves 5.
					if (!aIncrementalData) {
						GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Add(tNpcName);
						GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count.Add(tCount);
					} else {
						if (!GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Contains (tNpcName)) { // Wasn't loaded yet
							GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Add(tNpcName);
							GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count.Add(tCount);
						} else { // Was loaded before so select the highest value
							int tMaxValue = GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.IndexOf (tNpcName)];
							GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.IndexOf (tNpcName)] = Mathf.Max(tMaxValue, tCount);
						}
					}
				}
			}
			
			// Load the ending failure
			if (!aIncrementalData || GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc == null) {
				GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc = new System.Collections.Generic.List<string>();
				GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count = new System.Collections.Generic.List<int>();
			}
			// Failure endings follow the same parsing and merge rules as the success endings,
			// applied to the failure pair of parallel lists.
			foreach (XmlNode tEndingsFailure in tProgress.GetElementsByTagName("endings_failure")) {
				foreach (XmlNode tNpc in tEndingsFailure.ChildNodes) {
					string tNpcName = string.Empty;
					int tCount = 0;
					foreach (XmlNode tPart in tNpc.ChildNodes) {
						switch (tPart.Name) {
						case "npcName":
							tNpcName = tPart.InnerText;
							break;
						case "count":
							tCount = int.Parse(tPart.InnerText);
							break;
						}
					}

					if (!aIncrementalData) {
						GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.Add(tNpcName);
						GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count.Add(tCount);
					} else {
						if (!GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.Contains (tNpcName)) { // Wasn't loaded yet
							GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.Add(tNpcName);
							GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count.Add(tCount);
						} else { // Was loaded before so select the highest value
							int tMaxValue = GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.IndexOf (tNpcName)];
							GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.IndexOf (tNpcName)] = Mathf.Max(tMaxValue, tCount);
						}
					}
				}
			}
			
			// Load the ending secret
			if (!aIncrementalData || GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName == null) {
				// All three secret-ending lists are recreated together, based only on whether the
				// event-name list is null, so they stay aligned by index.
				GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName = new System.Collections.Generic.List<string>();
				GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc = new System.Collections.Generic.List<string>();
				GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count = new System.Collections.Generic.List<int>();
			}
			foreach (XmlNode tEndingsFailure in tProgress.GetElementsByTagName("endings_secret")) {
				foreach (XmlNode tEnding in tEndingsFailure.ChildNodes) {
					string tEventName = string.Empty;
					string tNpcName = string.Empty;
					int tCount = 0;
					foreach (XmlNode tPart in tEnding.ChildNodes) {
						switch (tPart.Name) {
						case "eventName":
							tEventName = tPart.InnerText;
							break;
						case "npcName":
							tNpcName = tPart.InnerText;
							break;
						case "count":
							tCount = int.Parse(tPart.InnerText);
							break;
						}
					}

					if (!aIncrementalData) {
						GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Add(tEventName);
						GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc.Add(tNpcName);
						GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count.Add(tCount);
					} else {
						// The merge matches on event name only. For a known event, only the count
						// is raised to the maximum, and the stored NPC name is kept even if the
						// file names another.
						if (!GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains (tEventName)) { // Wasn't loaded yet
							GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Add(tEventName);
							GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc.Add(tNpcName);
							GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count.Add(tCount);
						} else { // Was loaded before so select the highest value
							int tMaxValue = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.IndexOf (tEventName)];
							GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.IndexOf (tEventName)] = Mathf.Max(tMaxValue, tCount);
						}
					}
				}
			}
			
			// Penalties are loaded only in replace mode. An incremental load leaves the in-memory
			// penalty lists exactly as they were, which is why SaveProgress checks them for null
			// before writing.
			if (!aIncrementalData) {
				GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName = new System.Collections.Generic.List<string>();
				GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty = new System.Collections.Generic.List<int>();
				foreach (XmlNode tBpPenalties in tProgress.GetElementsByTagName("bp_penalty")) {
					string tEventName = string.Empty;
					int tPenalty = 0;
					foreach (XmlNode tBpPenalty in tBpPenalties.ChildNodes) {
						if (tBpPenalty.Name == "eventName") {
							tEventName = tBpPenalty.InnerText;
						} else if (tBpPenalty.Name == "penalty") {
							tPenalty = int.Parse(tBpPenalty.InnerText);
						}
					}
					
					GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName.Add(tEventName);
					GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty.Add(tPenalty);
				}
			}
			
			// Load the thanks for playing images seen
			if (!aIncrementalData || GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen == null) {
				GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen = new System.Collections.Generic.List<string>();
			}
			// Image names are added only when not already in the list, so repeated loads and
			// merges do not duplicate them.
			foreach (XmlNode tImageSeen in tProgress.GetElementsByTagName("thanksForPlayingImage")) {
				string tImageName = tImageSeen.InnerText;
				if (!GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen.Contains (tImageName)) {
					GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen.Add (tImageName);
				}
			}
			
			// The plain-XML reader stays open until every list has been read, and it is closed
			// here on the success path.
			if (tSavedFileReader != null) {
				tSavedFileReader.Close();
			}
		} else return false;
		
		// Reached only after the file has been parsed, either on the first attempt or from the
		// backup.
		return true;
	}
}
