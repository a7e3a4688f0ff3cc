/*
 * Scans event text for %TAG% placeholders and logs a warning for each tag it does not recognise.
 * CheckGenreTags finds each pair of percent marks and hands the text between them to
 * CheckGenreTagsCutre. CheckGenreTagsCutre accepts a fixed list of names, plus verb tags that
 * carry exactly two forms.
 */
using UnityEngine;
using System;
using System.Linq;

public partial class EventManagerEditor_Helper : MonoBehaviour
{
	// helper function to check for proper genre tag formatting in passed text
	
	private void CheckGenreTags(string aText)
	{
		// checking for correct tag formatting
		while (aText.Contains("%"))
		{
			string txt = aText;
			int idx1 = txt.IndexOf('%');
			// Each pass strips one percent mark, so the loop always ends. For example, "Hi %HESHE%
			// 50% off" checks HESHE, then only the lone mark in "50%" is left and the loop breaks.
			txt = txt.Substring(0, idx1) + txt.Substring(idx1 + 1); // remove beginning mark
			
			if (txt.Contains("%")) // still one left, check ending mark
			{
				// idx1 now points at the first character after the removed mark, so this takes
				// everything up to the closing mark.
				string tag_to_check = txt.Substring(idx1, txt.IndexOf('%') - idx1);
				// A space inside means the removed mark was a plain percent sign. Only that mark
				// is dropped, and the next mark is tried as a new opening.
				if (tag_to_check.Contains(" ")) // was an undiffered % sign, use %% instead to avoid this problem
					aText = txt;
				else
				{
					bool wasCorrect = CheckGenreTagsCutre(tag_to_check);
					if (!wasCorrect)
						Debug.LogWarning("ERROR! Invalid Genre tag: %" + tag_to_check + "%");
					// Drops the closing mark too, so the next pass starts at the following tag.
					aText = txt.Substring(0, txt.IndexOf('%')) + txt.Substring(txt.IndexOf('%') + 1);
				}
			}
			else
				break;
		}
	}
	
	
	
	// helper function to check for proper genre tag formatting in passed text
	// used by the above
	private bool CheckGenreTagsCutre(string aTag)
	{
		// Upper-casing makes the match case-insensitive.
		aTag = aTag.ToUpper();
		
		if (aTag == "CURRENTPLAYERNAME")
			return true;
		if (aTag == "CURRENTPLAYERNAMECAPS")
			return true;
		if (aTag == "ANYPLAYERNAME")
			return true;
		if (aTag == "PLAYERNAMEBLUE")
			return true;
		if (aTag == "PLAYERNAMEGREEN")
			return true;
		if (aTag == "PLAYERNAMERED")
			return true;
		if (aTag == "PLAYERNAMEYELLOW")
			return true;
		if (aTag == "OTHERPLAYER1")
			return true;
		if (aTag == "OTHERPLAYER2")
			return true;
		if (aTag == "CURRENTLOCATION")
			return true;
		
		if (aTag == "HESHE")
			return true;
		if (aTag == "HIMHER")
			return true;
		if (aTag == "HISHER")
			return true;
		if (aTag == "HIMSELFHERSELF")
			return true;
		if (aTag == "BROTHERSISTER")
			return true;
		if (aTag == "MANWOMAN")
			return true;
		if (aTag == "KINGQUEEN")
			return true;
		if (aTag == "PRINCEPRINCESS")
			return true;
		if (aTag == "KNIGHTKNIGHTESS")
			return true;
		if (aTag == "MRMRS")
			return true;
		
		if (aTag == "HESHE_OTHERPLAYER1")
			return true;
		if (aTag == "HIMHER_OTHERPLAYER1")
			return true;
		if (aTag == "HISHER_OTHERPLAYER1")
			return true;
		if (aTag == "HIMSELFHERSELF_OTHERPLAYER1")
			return true;
		if (aTag == "BROTHERSISTER_OTHERPLAYER1")
			return true;
		if (aTag == "MANWOMAN_OTHERPLAYER1")
			return true;
		if (aTag == "KINGQUEEN_OTHERPLAYER1")
			return true;
		if (aTag == "PRINCEPRINCESS_OTHERPLAYER1")
			return true;
		if (aTag == "KNIGHTKNIGHTESS_OTHERPLAYER1")
			return true;
		if (aTag == "MRMRS_OTHERPLAYER1")
			return true;
		
		if (aTag == "HESHE_OTHERPLAYER2")
			return true;
		if (aTag == "HIMHER_OTHERPLAYER2")
			return true;
		if (aTag == "HISHER_OTHERPLAYER2")
			return true;
		if (aTag == "HIMSELFHERSELF_OTHERPLAYER2")
			return true;
		if (aTag == "BROTHERSISTER_OTHERPLAYER2")
			return true;
		if (aTag == "MANWOMAN_OTHERPLAYER2")
			return true;
		if (aTag == "KINGQUEEN_OTHERPLAYER2")
			return true;
		if (aTag == "PRINCEPRINCESS_OTHERPLAYER2")
			return true;
		if (aTag == "KNIGHTKNIGHTESS_OTHERPLAYER2")
			return true;
		if (aTag == "MRMRS_OTHERPLAYER2")
			return true;
		
		// Matches VERB_ anywhere in the tag, not just at the start.
		if (aTag.Contains("VERB_"))
		{
			var tmp = aTag.Replace("VERB_", string.Empty) ;
			
			tmp = tmp.Replace("_OTHERPLAYER1", string.Empty) ;
			tmp = tmp.Replace("_OTHERPLAYER2", string.Empty) ;
			
			// For example, "VERB_RUNS_RUN_OTHERPLAYER1" becomes "RUNS_RUN" and splits into two
			// forms. "VERB_GO" gives one form, so it gets this log and also the caller's warning.
			var split = tmp.Split('_');
			if (split.Length != 2)
				Debug.Log("WARNING! Invalid verb tag (not 2 verb forms)");
			
			else
				return true;
		}
		return false;
	}
	
	
}
