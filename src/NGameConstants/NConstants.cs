// Shared string constants: scene names and PlayerPrefs keys of the scene loader, its log messages, the
// speaker tags of the event data (upper case, as the import compares them) and the text-markup tokens
// that GameConstants.FormatStringCorrectly rewrites.
namespace NGameConstants
{
    public static class NConstants
    {
        #region Scenes and PlayerPrefs

        public const string SCENE_LOGO = "Logo";
        // Default of the PlayerPrefs read: no scene was asked for.
        public const string SCENE_NULL = "";
        // Written by GeneralManager.LoadSceneWithLoading, read once by LoadingSceneManager.
        public const string PP_SCENETOLOAD = "SceneToLoad";

        #endregion

        #region Scene loading log messages

        public const string ERROR_ONLINECLIENT_SHOULD_NOT_HAVE_SCENETOLOAD = "WARNING! An online client should not have a scene to load; the server loads scenes.";
        public const string ERROR_SCENE_NOT_PRESENT = "ERROR! No scene to load was set! Going back to " + SCENE_LOGO + ".";
        public const string ERROR_WATCH_OUT_TRYING_TO_LOAD_SCENE_INCONSISTENTLY = "ERROR! Watch out, an online client is trying to load a scene by itself!";
        public const string ERROR_ONLINE_TIMEOUT_INCONSISTENT = "WARNING! Online clients have not loaded the scene after 10 seconds.";
        public const string ERROR_ONLINE_TIMEOUT_LOADINGTIME_EXIT = "ERROR! Online clients did not load the scene in 15 seconds. Leaving online mode.";

        #endregion

        #region NPC speaker tags

        public const string TAG_NPC_NARRATOR = "NARRATOR";
        public const string TAG_NPC_POLLY = "POLLY";
        public const string TAG_NPC_VERA = "VERA";
        public const string TAG_NPC_LIAM = "LIAM";
        public const string TAG_NPC_DAMIEN = "DAMIEN";
        public const string TAG_NPC_SCOTT = "SCOTT";
        public const string TAG_NPC_MIRANDA = "MIRANDA";
        public const string TAG_NPC_SHOPKEEPER = "SHOPKEEPER";
        public const string TAG_NPC_COACH = "COACH";
        public const string TAG_NPC_COVEN = "COVEN";
        public const string TAG_NPC_HUNTER = "HUNTER";
        public const string TAG_NPC_PRINCE = "PRINCE";
        public const string TAG_NPC_WOLFPACK = "WOLFPACK";
        public const string TAG_NPC_BLOBERT = "BLOBERT";
        public const string TAG_NPC_CALCULESTER = "CALCULESTER";
        public const string TAG_NPC_FAITH = "FAITH";
        public const string TAG_NPC_HOPE = "HOPE";
        public const string TAG_NPC_JOY = "JOY";

        #endregion

        #region Text tags

        // %TAG% placeholders that EventManager replaces with player names.
        public const string TAG_ANYPLAYERNAME = "%ANYPLAYERNAME%";
        public const string TAG_CURRENTPLAYERNAMECAPS = "%CURRENTPLAYERNAMECAPS%";

        // Writers' quick-block tokens in the event files: the player ones become the name tags above, the
        // language ones (a text left empty in that language) are removed.
        public const string TAG_QUICKBLOCK_NOTEXT_ANYPLAYER = "%QUICKBLOCK_NOTEXT_ANYPLAYER%";
        public const string TAG_QUICKBLOCK_NOTEXT_CURRENTPLAYER = "%QUICKBLOCK_NOTEXT_CURRENTPLAYER%";
        public const string TAG_QUICKBLOCK_NOTEXT_ENG = "%QUICKBLOCK_NOTEXT_ENG%";
        public const string TAG_QUICKBLOCK_NOTEXT_CHI = "%QUICKBLOCK_NOTEXT_CHI%";
        public const string TAG_QUICKBLOCK_NOTEXT_RUS = "%QUICKBLOCK_NOTEXT_RUS%";

        #endregion
    }
}
