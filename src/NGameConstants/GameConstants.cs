/*
 * Holds game-wide tuning values and small helpers shared as statics. These include per-mode turn
 * roadmaps, stat threshold tables and ending targets for four modes (regular and short, multi and
 * single), NPC tag lists, player color tags and UI fader values. The helpers test text for scripts
 * with regexes, map enums to tags or speaker counts, force NGUI focus and anchoring, and normalise
 * dialogue text in place. Many fields are public static rather than const or readonly, so any code
 * can replace them or their array contents at run time.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using EEventLayoutType = NGameConstants.EEventLayoutType;

namespace NGameConstants
{
public class GameConstants
{
    /// <summary>
    /// NOT unique if not equal to total player count!
    /// </summary>
    public static int UniquePlayersCount = 4;

    /// <summary>
    /// Returns true when at least one character anywhere in s falls in the CJK Unified Ideographs
    /// block, because IsMatch is unanchored; a mostly Latin string with a single such ideograph
    /// gives true. A null s throws.
    /// </summary>
    public static bool IsChinese(string s)
    {
        return regexChinese.IsMatch(s);
    }

    /// <summary>
    /// Uses the same test with the Cyrillic block: one Cyrillic character anywhere is enough,
    /// whatever the rest of the string holds.
    /// </summary>
    public static bool IsRussian(string s)
    {
        return regexRussian.IsMatch(s);
    }

    /// <summary>
    /// Static field initialisers run before the first call to either method, so declaring these
    /// after the methods still works.
    /// </summary>
    private static readonly Regex regexChinese = new Regex(@"\p{IsCJKUnifiedIdeographs}");
    private static readonly Regex regexRussian = new Regex(@"\p{IsCyrillic}");

    // COLOR TAGS

    public static string PlayerColorTag_Blue = "[316AAFFF]";
    public static string PlayerColorTag_Green = "[448254FF]";
    public static string PlayerColorTag_Red = "[C31B18FF]";
    public static string PlayerColorTag_Yellow = "[D1660DFF]";

    /// <summary>
    /// Maps each of the four player colors to its tag; any other enum value falls out of the switch
    /// to a fixed default tag.
    /// </summary>
    public static string GetColorTagForPlayer(EPlayerColor aPlayerColor)
    {
        switch (aPlayerColor)
        {
            case EPlayerColor.Blue:
                return PlayerColorTag_Blue;
                
            case EPlayerColor.Green:
                return PlayerColorTag_Green;
                
            case EPlayerColor.Red:
                return PlayerColorTag_Red;
                
            case EPlayerColor.Yellow:
                return PlayerColorTag_Yellow;
        }

        return "[ffffff]";
    }


    /// <summary>
    /// Holds six NPC tags; every entry also appears in NpcSpeakers.
    /// </summary>
    public static string[] LovableNpcs = { NConstants.TAG_NPC_POLLY, NConstants.TAG_NPC_VERA,
                                           NConstants.TAG_NPC_LIAM, NConstants.TAG_NPC_DAMIEN,
                                           NConstants.TAG_NPC_SCOTT, NConstants.TAG_NPC_MIRANDA };

    /// <summary>
    /// Holds five NPC tags, none shared with LovableNpcs; every entry also appears in NpcSpeakers.
    /// </summary>
    public static string[] MinorNpcs = { NConstants.TAG_NPC_COACH, NConstants.TAG_NPC_COVEN,
                                         NConstants.TAG_NPC_HUNTER, NConstants.TAG_NPC_PRINCE,
                                         NConstants.TAG_NPC_WOLFPACK};

    /// <summary>
    /// Holds eighteen tags: the narrator, all of LovableNpcs and MinorNpcs, and six others.
    /// </summary>
    public static string[] NpcSpeakers = { NConstants.TAG_NPC_NARRATOR, NConstants.TAG_NPC_POLLY, NConstants.TAG_NPC_VERA,
                                           NConstants.TAG_NPC_LIAM, NConstants.TAG_NPC_DAMIEN, NConstants.TAG_NPC_SCOTT,
                                           NConstants.TAG_NPC_MIRANDA, NConstants.TAG_NPC_SHOPKEEPER, NConstants.TAG_NPC_COACH,
                                           NConstants.TAG_NPC_COVEN, NConstants.TAG_NPC_HUNTER, NConstants.TAG_NPC_PRINCE,
                                           NConstants.TAG_NPC_WOLFPACK, NConstants.TAG_NPC_BLOBERT, NConstants.TAG_NPC_CALCULESTER,
                                           NConstants.TAG_NPC_FAITH, NConstants.TAG_NPC_HOPE, NConstants.TAG_NPC_JOY };

    public static int StatsDefaultValue = 5;

    // REGULAR MULTI

    public const int TurnsCount_RegularMulti = 9;

    /// <summary>
    /// Has nine entries, one per turn of TurnsCount_RegularMulti, in a repeating School, Cafeteria,
    /// School pattern; keep the length equal to the turn count when changing either.
    /// </summary>
    public static ETurnType[] TurnRoadmap_RegularMulti = {ETurnType.School, ETurnType.Cafeteria, ETurnType.School,
                                                          ETurnType.School, ETurnType.Cafeteria, ETurnType.School,
                                                          ETurnType.School, ETurnType.Cafeteria, ETurnType.School};

    /// <summary>
    /// Good-relationship love point targets by mode are 5 for short multi, 7 for regular multi and
    /// short single, and 15 for regular single.
    /// </summary>
    public const int LovePointsNeededForGoodRelationship_RegularMulti = 7;
    /// <summary>
    /// Both threshold tables also hold nine entries. Each low value sits below the matching regular
    /// one, and both tables rise or stay level from one entry to the next; for example, entry 8 is
    /// 12 and 4.
    /// </summary>
    public static int[] StatThresholds_RegularMulti = { 5, 5, 6, 7, 7, 8, 10, 10, 12 };
    public static int[] StatLowThresholds_RegularMulti = {1, 1, 1, 2, 2, 3, 3, 3, 4};

    /// <summary>
    /// Stat sum targets grow with mode length: 43 for short multi, 50 for short single, 52 for
    /// regular multi and 72 for regular single.
    /// </summary>
    public const int StatsSumPointsNeededForSuccessEndingNone_RegularMulti = 52;
    
    /// <summary>
    /// Indices are zero-based into the roadmap, so 2 and 5 both land on the last School of a
    /// School, Cafeteria, School group.
    /// </summary>
    public const int FirstWeekendTurnIndex_RegularMulti = 2;
    public const int SecondWeekendTurnIndex_RegularMulti = 5;

    /// <summary>
    /// Each target in this block has a _Low counterpart further down with a smaller value, such as
    /// Polly love points of 11 against 6; the single-player blocks define no _Low values.
    /// </summary>
    public const int Success_PollyLovePoints_RegularMulti = 11;
    public const int Success_PollyFun_RegularMulti = 12;
    public const int Success_PollyBoldness_RegularMulti = 7;

    public const int Success_PollyLovePoints_Low_RegularMulti = 6;
    public const int Success_PollyFun_Low_RegularMulti = 6;
    public const int Success_PollyBoldness_Low_RegularMulti = 4;

    public const int Success_VeraLovePoints_RegularMulti = 13;
    public const int Success_VeraSmarts_RegularMulti = 12;
    public const int Success_VeraCharm_RegularMulti = 9;
    public const int Success_VeraMoney_RegularMulti = 8;

    public const int Success_VeraLovePoints_Low_RegularMulti = 8;
    public const int Success_VeraSmarts_Low_RegularMulti = 7;
    public const int Success_VeraCharm_Low_RegularMulti = 6;
    public const int Success_VeraMoney_Low_RegularMulti = 5;

    public const int Success_LiamLovePoints_RegularMulti = 7;
    public const int Success_LiamCreativity_RegularMulti = 13;
    public const int Success_LiamSmarts_RegularMulti = 13;

    public const int Success_LiamLovePoints_Low_RegularMulti = 5;
    public const int Success_LiamCreativity_Low_RegularMulti = 8;
    public const int Success_LiamSmarts_Low_RegularMulti = 8;

    public const int Success_DamienLovePoints_RegularMulti = 8;
    public const int Success_DamienBoldness_RegularMulti = 14;
    public const int Success_DamienFun_RegularMulti = 7;

    public const int Success_DamienLovePoints_Low_RegularMulti = 6;
    public const int Success_DamienBoldness_Low_RegularMulti = 8;
    public const int Success_DamienFun_Low_RegularMulti = 4;

    public const int Success_ScottLovePoints_RegularMulti = 10;

    /// <summary>
    /// Scott has only a love point target, in every mode.
    /// </summary>
    public const int Success_ScottLovePoints_Low_RegularMulti = 7;

    public const int Success_MirandaLovePoints_RegularMulti = 9;
    public const int Success_MirandaMoney_RegularMulti = 10;
    public const int Success_MirandaCharm_RegularMulti = 10;

    public const int Success_MirandaLovePoints_Low_RegularMulti = 7;
    public const int Success_MirandaMoney_Low_RegularMulti = 6;
    public const int Success_MirandaCharm_Low_RegularMulti = 6;

    // SHORT MULTI

    public const int TurnsCount_ShortMulti = 6;

    /// <summary>
    /// Covers six turns: the first two School, Cafeteria, School groups of the regular roadmap.
    /// </summary>
    public static ETurnType[] TurnRoadmap_ShortMulti = {ETurnType.School, ETurnType.Cafeteria, ETurnType.School,
                                                        ETurnType.School, ETurnType.Cafeteria, ETurnType.School};

    public const int LovePointsNeededForGoodRelationship_ShortMulti = 5;

    /// <summary>
    /// Six entries match the turn count; the first five equal the regular multi table, and the last
    /// is 9 where that table has 8.
    /// </summary>
    public static int[] StatThresholds_ShortMulti = { 5, 5, 6, 7, 7, 9 };
    public static int[] StatLowThresholds_ShortMulti = {1, 1, 1, 2, 2, 3};

    public const int StatsSumPointsNeededForSuccessEndingNone_ShortMulti = 43;

    public const int FirstWeekendTurnIndex_ShortMulti = 2;
    /// <summary>
    /// Only one weekend index fits in six turns. 999 lies past every roadmap here, the longest of
    /// which has 18 entries, so no turn index reaches it.
    /// </summary>
    public const int SecondWeekendTurnIndex_ShortMulti = 999; // doesn't exist

    public const int Success_PollyLovePoints_ShortMulti = 8;
    public const int Success_PollyFun_ShortMulti = 8;
    public const int Success_PollyBoldness_ShortMulti = 6;

    public const int Success_PollyLovePoints_Low_ShortMulti = 6;
    public const int Success_PollyFun_Low_ShortMulti = 6;
    public const int Success_PollyBoldness_Low_ShortMulti = 5;

    public const int Success_VeraLovePoints_ShortMulti = 9;
    public const int Success_VeraSmarts_ShortMulti = 8;
    public const int Success_VeraCharm_ShortMulti = 6;
    public const int Success_VeraMoney_ShortMulti = 6;

    public const int Success_VeraLovePoints_Low_ShortMulti = 7;
    public const int Success_VeraSmarts_Low_ShortMulti = 6;
    public const int Success_VeraCharm_Low_ShortMulti = 4;
    public const int Success_VeraMoney_Low_ShortMulti = 4;

    public const int Success_LiamLovePoints_ShortMulti = 5;
    public const int Success_LiamCreativity_ShortMulti = 9;
    public const int Success_LiamSmarts_ShortMulti = 9;

    public const int Success_LiamLovePoints_Low_ShortMulti = 4;
    public const int Success_LiamCreativity_Low_ShortMulti = 6;
    public const int Success_LiamSmarts_Low_ShortMulti = 6;

    public const int Success_DamienLovePoints_ShortMulti = 6;
    public const int Success_DamienBoldness_ShortMulti = 10;
    public const int Success_DamienFun_ShortMulti = 5;

    public const int Success_DamienLovePoints_Low_ShortMulti = 4;
    public const int Success_DamienBoldness_Low_ShortMulti = 6;
    public const int Success_DamienFun_Low_ShortMulti = 3;

    public const int Success_ScottLovePoints_ShortMulti = 8;

    public const int Success_ScottLovePoints_Low_ShortMulti = 6;

    public const int Success_MirandaLovePoints_ShortMulti = 7;
    public const int Success_MirandaMoney_ShortMulti = 7;
    public const int Success_MirandaCharm_ShortMulti = 7;

    public const int Success_MirandaLovePoints_Low_ShortMulti = 5;
    public const int Success_MirandaMoney_Low_ShortMulti = 5;
    public const int Success_MirandaCharm_Low_ShortMulti = 5;

    // REGULAR SINGLE

    public const int TurnsCount_RegularSingle = 18;

    /// <summary>
    /// Covers eighteen turns: six repetitions of the School, Cafeteria, School group.
    /// </summary>
    public static ETurnType[] TurnRoadmap_RegularSingle = {ETurnType.School, ETurnType.Cafeteria, ETurnType.School,
                                                           ETurnType.School, ETurnType.Cafeteria, ETurnType.School,
                                                           ETurnType.School, ETurnType.Cafeteria, ETurnType.School,
                                                           ETurnType.School, ETurnType.Cafeteria, ETurnType.School,
                                                           ETurnType.School, ETurnType.Cafeteria, ETurnType.School,
                                                           ETurnType.School, ETurnType.Cafeteria, ETurnType.School};

    public const int LovePointsNeededForGoodRelationship_RegularSingle = 15;

    /// <summary>
    /// Each table has eighteen entries, matching TurnsCount_RegularSingle, and the first nine equal
    /// the regular multi tables.
    /// </summary>
    public static int[] StatThresholds_RegularSingle = { 5, 5, 6, 7, 7, 8, 10, 10, 12, 13, 13, 15, 18, 18, 21, 23, 23, 26 };
    public static int[] StatLowThresholds_RegularSingle = {1, 1, 1, 2, 2, 3, 3, 3, 4, 4, 4, 4, 5, 5, 6, 6, 6, 7};

    public const int StatsSumPointsNeededForSuccessEndingNone_RegularSingle = 72;

    public const int FirstWeekendTurnIndex_RegularSingle = 999;     // doesn't exist
    public const int SecondWeekendTurnIndex_RegularSingle = 999;     // doesn't exist

    public const int Success_PollyLovePoints_RegularSingle = 20;
    public const int Success_PollyFun_RegularSingle = 15;
    public const int Success_PollyBoldness_RegularSingle = 10;

    public const int Success_VeraLovePoints_RegularSingle = 22;
    public const int Success_VeraSmarts_RegularSingle = 15;
    public const int Success_VeraCharm_RegularSingle = 11;
    public const int Success_VeraMoney_RegularSingle = 10;
    
    public const int Success_LiamLovePoints_RegularSingle = 14;
    public const int Success_LiamCreativity_RegularSingle = 16;
    public const int Success_LiamSmarts_RegularSingle = 16;
    
    public const int Success_DamienLovePoints_RegularSingle = 16;
    public const int Success_DamienBoldness_RegularSingle = 17;
    public const int Success_DamienFun_RegularSingle = 10;
    
    public const int Success_ScottLovePoints_RegularSingle = 20;
    
    public const int Success_MirandaLovePoints_RegularSingle = 18;
    public const int Success_MirandaMoney_RegularSingle = 13;
    public const int Success_MirandaCharm_RegularSingle = 13;

    // SHORT SINGLE

    public const int TurnsCount_ShortSingle = 9;

    /// <summary>
    /// Uses the same nine-turn pattern as regular multi.
    /// </summary>
    public static ETurnType[] TurnRoadmap_ShortSingle = {ETurnType.School, ETurnType.Cafeteria, ETurnType.School,
                                                         ETurnType.School, ETurnType.Cafeteria, ETurnType.School,
                                                         ETurnType.School, ETurnType.Cafeteria, ETurnType.School};

    public const int LovePointsNeededForGoodRelationship_ShortSingle = 7;
    /// <summary>
    /// These have the same values as the regular multi tables, but they are separate arrays, so an
    /// edit to one is not seen through the other.
    /// </summary>
    public static int[] StatThresholds_ShortSingle = { 5, 5, 6, 7, 7, 8, 10, 10, 12 };
    public static int[] StatLowThresholds_ShortSingle = { 1, 1, 1, 2, 2, 3, 3, 3, 4 };

    public const int StatsSumPointsNeededForSuccessEndingNone_ShortSingle = 50;

    public const int FirstWeekendTurnIndex_ShortSingle = 999;     // doesn't exist
    public const int SecondWeekendTurnIndex_ShortSingle = 999;     // doesn't exist

    public const int Success_PollyLovePoints_ShortSingle = 10;
    public const int Success_PollyFun_ShortSingle = 10;
    public const int Success_PollyBoldness_ShortSingle = 7;

    public const int Success_VeraLovePoints_ShortSingle = 12;
    public const int Success_VeraSmarts_ShortSingle = 10;
    public const int Success_VeraCharm_ShortSingle = 9;
    public const int Success_VeraMoney_ShortSingle = 8;

    public const int Success_LiamLovePoints_ShortSingle = 7;
    public const int Success_LiamCreativity_ShortSingle = 12;
    public const int Success_LiamSmarts_ShortSingle = 12;
    
    public const int Success_DamienLovePoints_ShortSingle = 8;
    public const int Success_DamienBoldness_ShortSingle = 12;
    public const int Success_DamienFun_ShortSingle = 7;

    public const int Success_ScottLovePoints_ShortSingle = 10;
    
    public const int Success_MirandaLovePoints_ShortSingle = 9;
    public const int Success_MirandaMoney_ShortSingle = 9;
    public const int Success_MirandaCharm_ShortSingle = 9;

    public const int SecretEnding_Shopkeeper_UnsuccesfulShopVisitsRequired = 3;

    /// <summary>
    /// These are public static rather than const, so their values can be replaced at run time,
    /// unlike the const turn counts and targets above.
    /// </summary>
    public static int SimultaneousActiveBigPlotlinesAllowed = 2;
    public static float BigPlotlineChance = 0.5f;
    public static float MoreTagsChance = 0.5f;

    // UI fader things
    public const float FaderAlpha_NewGlobalTurn = 0.75f;
    public const float FaderSpeed_NewGlobalTurn = 1.5f;
    public const float FaderSpeed_NewGlobalTurnTotalFade = 0.5f;

    public const float FaderAlpha_NewPlayerTurn = 0.5f;
    public const float FaderSpeed_NewPlayerTurn = 2f;

    public const float FaderAlpha_BlurBg = 0.25f;
    public const float FaderAlpha_NoBlurBg = 0.49f;
    public const float FaderSpeed_BlurBg = 1f;
    public const float FaderSpeed_NoBlurBg = 1.5f;
    public const float BlurSpeed_BlurBg = 3f;

    /// <summary>
    /// Force focus on an UIRect widget.
    /// </summary>
    /// <param name="lGO"></param>
    public static void ForceHoverSelectGO(GameObject lGO)
    {
        // Assigning null between the two identical assignments makes the final one a change from
        // null rather than a repeat of the same object. lGO.gameObject is lGO itself, and a null
        // lGO throws.
        UICamera.hoveredObject = lGO.gameObject;
        UICamera.hoveredObject = null;
        UICamera.hoveredObject = lGO.gameObject;
        UICamera.selectedObject = lGO.gameObject;
        UICamera.defaultNavigationObject = lGO.gameObject;
    }

    /// <summary>
    /// Hack to fix a weird ngui bug where anchoring to screen bounds doesn't work properly the first time.
    /// </summary>
    public static void AssureAnchorPositionY(UIRect aRectToPlace)
    {
        // Repeats the double anchor update until the local Y moves by no more than 1 unit in a
        // pass. For example, a pass that starts at 100 and ends at 340 loops again, while a pass
        // from 340 to 340 stops.
        float lCurrentPosY;
        do
        {
            lCurrentPosY = aRectToPlace.transform.localPosition.y;
            aRectToPlace.UpdateAnchors();	// force update anchors

            aRectToPlace.UpdateAnchors();   // need to update it again, since first time things don't seem to line up
            // between sprite edges and stuff and you need the sprite in position for anchoring to work properly
        }
        while (Mathf.Abs(lCurrentPosY - aRectToPlace.transform.localPosition.y) > 1);
    }

	/// <summary>
	/// Counts speakers per layout, with team layouts counting both sides; for example, Team1to3
	/// gives 1 + 3 = 4. None and any unlisted value both give 0.
	/// </summary>
	public static int GetSpeakersCountForLayout(EEventLayoutType aLayout) {
		switch (aLayout) {
		case EEventLayoutType.None:
			return 0;

		case EEventLayoutType.Solo:
			return 1;

		case EEventLayoutType.Duo:
			return 2;

		case EEventLayoutType.Trio:
		case EEventLayoutType.Team1to2:
		case EEventLayoutType.Team2to1:
			return 3;

		case EEventLayoutType.Quartet:
		case EEventLayoutType.Team2to2:
		case EEventLayoutType.Team1to3:
		case EEventLayoutType.Team3to1:
			return 4;
		}

		return 0;
	}

	/// <summary>
	/// Rewrites the caller's variable through ref, and a null input throws on the first Replace.
	/// Typographic marks become ASCII, so curly quotes around Wait… become straight quotes around
	/// Wait... (three plain dots).
	/// </summary>
	public static void FormatStringCorrectly(ref string aInput)
    {
		aInput = aInput.Replace('“', '"');
		aInput = aInput.Replace('”', '"');
		aInput = aInput.Replace("…", "...");
		// Runs after the ellipsis character is replaced, so both spellings end up as the same
		// three plain dots.
		aInput = aInput.Replace(". . .", "...");
		aInput = aInput.Replace("’", "\'");
		aInput = aInput.Replace("\u00A0", " ");	// non breaking space
        // Slash forms of the pronoun placeholders collapse to one token each; for example,
        // %HE/SHE% becomes %HESHE%.
        aInput = aInput.Replace("%HE/SHE%", "%HESHE%");
        aInput = aInput.Replace("%HIS/HER%", "%HISHER%");
        aInput = aInput.Replace("%HIM/HER%", "%HIMHER%");
        aInput = aInput.Replace(NConstants.TAG_QUICKBLOCK_NOTEXT_ANYPLAYER, NConstants.TAG_ANYPLAYERNAME);

		// fix for eng vs. chinese dialogue differences
        aInput = aInput.Replace(NConstants.TAG_QUICKBLOCK_NOTEXT_CURRENTPLAYER, NConstants.TAG_CURRENTPLAYERNAMECAPS);
        // All three language tags are removed whatever the current language, so text from any
        // language source loses them.
        aInput = aInput.Replace(NConstants.TAG_QUICKBLOCK_NOTEXT_ENG, string.Empty);
        aInput = aInput.Replace(NConstants.TAG_QUICKBLOCK_NOTEXT_CHI, string.Empty);

        aInput = aInput.Replace(NConstants.TAG_QUICKBLOCK_NOTEXT_RUS, string.Empty);
    }

}
}
