/*
 * Runs the prologue in scene Prologue_Start: the prologue events (Prologue_1, 2, 3, one per lovable
 * NPC, End) with, between them, the screens where the players set the number of players, the game
 * mode, the controller mode, each player's character colour, name and pronoun, and each player's
 * interest in every lovable NPC. EventManager calls the Callback* methods when a prologue event ends.
 * The result is left in PlayerPrefs for GameManager: Players, Player1..N, <Color>_Name,
 * <Color>_Pronoun, <Color>_LoveInt_<NPC> and (through GeneralManager.CurrentGameMode) GameMode.
 * Button handlers route to OnlinePlayer's N_* when online; the N_* Rpcs come back to the L_* halves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NGameConstants;

/// <summary>
/// Runs setup as a chain of steps. Each step hides its panel and then either calls the next Show
/// method directly offline, or the matching N_* wait call online. Most button handlers go through
/// RouteByColor, which picks the Blue, Green, Red or Yellow variant of an L_* or N_* method from
/// mCurrentColor, so that colour must be set before those handlers run. Names and pronouns are
/// stored per colour in dictionaries seeded with defaults, and mChosenColors holds the colours in
/// seat order. mCurrentPlayerIndex is used first for the seat choosing a character and later for
/// the player answering about a love interest.
/// </summary>
public class PrepareGameManager : MonoBehaviour
{
    public static PrepareGameManager Instance;

    public GameObject PlayersNumberPanel;       // buttons 1..4 players
    public GameObject GameModePanel;            // buttons Regular / Short
    public GameObject ControllerModePanel;      // buttons Share / Each
    public GameObject CharacterPanel;           // one colour button a colour
    public UIButton[] CharacterButtons;         // indexed by EPlayerColor; a taken colour is disabled
    public GameObject CustomizePanel;           // name, pronoun, confirm and cancel buttons of the chosen colour
    public GameObject NamePanel;                // custom input, confirm and cancel buttons
    public UILabel NameInputLabel;              // the name being typed
    public GameObject PronounPanel;             // SHE / HE / THEY and cancel buttons
    public GameObject LoveInterestPanel;        // Yes / No buttons
    public UILabel CurrentPlayerLabel;          // who is choosing and what

    /// <summary>
    /// Stays 0 until SetPlayers runs, which is what ArePlayersSet checks.
    /// </summary>
    private int mNumberPlayers = 0;
    /// <summary>
    /// Seat index while characters are chosen, then the answering player during each love-interest
    /// round. It is reset to 0 between these uses.
    /// </summary>
    private int mCurrentPlayerIndex = 0;
    /// <summary>
    /// The colour being customised now. RouteByColor switches on it to pick which colour's L_* or
    /// N_* variant runs.
    /// </summary>
    private EPlayerColor mCurrentColor;
    /// <summary>
    /// Confirmed colours in seat order: index i is stored as Player i+1. A colour in this list is
    /// disabled on the character panel and refused by RouteSetCurrentPlayerCharacter.
    /// </summary>
    private List<EPlayerColor> mChosenColors = new List<EPlayerColor>();
    /// <summary>
    /// Keyed by colour, not by seat. A name or pronoun edited for a colour stays here until
    /// CancelCharacter resets that colour.
    /// </summary>
    private Dictionary<EPlayerColor, string> mNames = new Dictionary<EPlayerColor, string>();
    private Dictionary<EPlayerColor, string> mPronouns = new Dictionary<EPlayerColor, string>();
    /// <summary>
    /// The NPC tag and event name set by StartLoveInterest. SetLoveInterest uses them after every
    /// player has answered.
    /// </summary>
    private string mLoveInterestNpc = string.Empty;
    private string mLoveInterestEvent = string.Empty;
    /// <summary>
    /// True only while the custom name input accepts keystrokes in Update.
    /// </summary>
    private bool mIsTypingName = false;

    void Awake()
    {
        Instance = this;

        // All four colours get entries now, so any later lookup in mNames or mPronouns by colour
        // finds a key.
        SetDefaultNameAndPronoun(EPlayerColor.Blue);
        SetDefaultNameAndPronoun(EPlayerColor.Green);
        SetDefaultNameAndPronoun(EPlayerColor.Red);
        SetDefaultNameAndPronoun(EPlayerColor.Yellow);
    }

    // Same defaults as GameManager uses when a key is missing: the colour's name; SHE for Blue and Red, HE for the others.
    private void SetDefaultNameAndPronoun(EPlayerColor aColor)
    {
        mNames[aColor] = aColor.ToString();
        mPronouns[aColor] = aColor == EPlayerColor.Blue || aColor == EPlayerColor.Red ? "SHE" : "HE";
    }

    void Start()
    {
        HideAllPanels();

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            // Online, the number of players is the number in the lobby: once every client has loaded
            // the scene, the server sets it and then starts the prologue.
            GeneralManager.Instance.LocalOnlinePlayer.N_WaitAndSetPlayers();
        }
        else
        {
            // Offline, the prologue starts at once, and the number of players comes later from the
            // panel shown by CallbackChoosePlayers.
            StartPrologueEvent();
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    #region Queries
    public bool ArePlayersSet()
    {
        return mNumberPlayers > 0;
    }

    public int GetNumberPlayers()
    {
        return mNumberPlayers;
    }

    // Seats are registered in the order the players choose, so the one choosing is seat index + 1.
    public int GetCurrentPlayerNumber()
    {
        return mCurrentPlayerIndex + 1;
    }
    #endregion

    #region Prologue events and their callbacks
    public void StartPrologueEvent()
    {
        StartPrologueEventByName("Prologue_1");
    }

    public void CallbackChoosePlayers()
    {
        // Online, this method never shows the players-number panel; it hands over to
        // N_WaitAndShowGameMode instead.
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_WaitAndShowGameMode();
        }
        else
        {
            PlayersNumberPanel.SetActive(true);
            CurrentPlayerLabel.text = "How many players?";
        }
    }

    public void CallbackStartLoveInterests()
    {
        StartPrologueEventByName("Prologue_3");
    }

    public void CallbackLoveInterestMiranda()
    {
        // Each NPC callback first asks every player about that NPC, then plays the NPC's own
        // event. The tag becomes part of the PlayerPrefs key and of the label text.
        StartLoveInterest(NConstants.TAG_NPC_MIRANDA, "Prologue_Miranda");
    }

    public void CallbackLoveInterestDamien()
    {
        StartLoveInterest(NConstants.TAG_NPC_DAMIEN, "Prologue_Damien");
    }

    public void CallbackLoveInterestScott()
    {
        StartLoveInterest(NConstants.TAG_NPC_SCOTT, "Prologue_Scott");
    }

    public void CallbackLoveInterestLiam()
    {
        StartLoveInterest(NConstants.TAG_NPC_LIAM, "Prologue_Liam");
    }

    public void CallbackLoveInterestPolly()
    {
        StartLoveInterest(NConstants.TAG_NPC_POLLY, "Prologue_Polly");
    }

    public void CallbackLoveInterestVera()
    {
        StartLoveInterest(NConstants.TAG_NPC_VERA, "Prologue_Vera");
    }

    public void CallbackEndLoveInterests()
    {
        StartPrologueEventByName("Prologue_End");
    }

    public void CallbackEndPrologue()
    {
        // Clears the last setup screen before the pop quiz intro scene loads.
        HideAllPanels();
        GeneralManager.Instance.LoadSceneWithLoading("PopQuiz_IntroScene");
    }

    private void StartPrologueEventByName(string aEventName)
    {
        // Every setup panel is hidden before an event starts, and CheckHideSkip runs after each
        // event is started.
        HideAllPanels();
        EventManager.Instance.StartEventByName(aEventName);
        SkipPrologueHelper.Instance.CheckHideSkip();
    }
    #endregion

    #region Number of players, game mode, controller mode
    /// <summary>
    /// Button handlers for the players-number panel. They call SetPlayers directly, with no online
    /// routing.
    /// </summary>
    public void L_SetPlayers_1()
    {
        SetPlayers(1);
    }

    public void L_SetPlayers_2()
    {
        SetPlayers(2);
    }

    public void L_SetPlayers_3()
    {
        SetPlayers(3);
    }

    public void L_SetPlayers_4()
    {
        SetPlayers(4);
    }

    private void SetPlayers(int aNumberPlayers)
    {
        // Setting the count also resets the seat index and clears the chosen colours, so the
        // character choice starts again from Player 1.
        mNumberPlayers = aNumberPlayers;
        mCurrentPlayerIndex = 0;
        mChosenColors.Clear();
        PlayersNumberPanel.SetActive(false);

        // Online, N_WaitAndStartPrologueEvent follows here instead of the game-mode panel.
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_WaitAndStartPrologueEvent();
        }
        else
        {
            ShowGameMode();
        }
    }

    public void ShowGameMode()
    {
        GameModePanel.SetActive(true);
        CurrentPlayerLabel.text = "Game mode?";
    }

    // One player plays the Single modes, more play the Multi ones.
    public void SetGameModeRegular()
    {
        // mNumberPlayers must already be set; while it is still 0, this picks the Multi variant.
        SetGameMode(mNumberPlayers == 1 ? EGameMode.SingleRegular : EGameMode.MultiRegular);
    }

    public void SetGameModeShort()
    {
        SetGameMode(mNumberPlayers == 1 ? EGameMode.SingleShort : EGameMode.MultiShort);
    }

    private void SetGameMode(EGameMode aGameMode)
    {
        // The mode is stored on GeneralManager here, not written to PlayerPrefs.
        GeneralManager.Instance.CurrentGameMode = aGameMode;
        GameModePanel.SetActive(false);

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_WaitAndShowControllerMode();
        }
        else
        {
            ShowControllerMode();
        }
    }

    public void ShowControllerMode()
    {
        ControllerModePanel.SetActive(true);
        CurrentPlayerLabel.text = "Controllers?";
    }

    public void SetControllerModeShare()
    {
        SetControllerMode(EInputControlMode.Share);
    }

    public void SetControllerModeEach()
    {
        SetControllerMode(EInputControlMode.Each);
    }

    private void SetControllerMode(EInputControlMode aControlMode)
    {
        // The controller mode goes straight on to the character panel, both online and offline.
        GeneralManager.Instance.CurrentInputControlMode = aControlMode;
        ControllerModePanel.SetActive(false);
        ShowCharacterPanel();
    }
    #endregion

    #region Character colour
    private void ShowCharacterPanel()
    {
        CharacterPanel.SetActive(true);
        // Button i is cast to EPlayerColor, so CharacterButtons must follow the enum's order.
        // After a cancel, the cancelled colour is enabled again, because it was never added to
        // mChosenColors.
        for (int i = 0; i < CharacterButtons.Length; i++)
        {
            CharacterButtons[i].isEnabled = !mChosenColors.Contains((EPlayerColor)i);
        }
        // The shown player number is the seat index plus one, so index 1 reads "Player 2".
        CurrentPlayerLabel.text = "Player " + (mCurrentPlayerIndex + 1) + ": choose your character";
    }

    public void SetCurrentPlayerCharacter_Blue()
    {
        RouteSetCurrentPlayerCharacter(EPlayerColor.Blue);
    }

    public void SetCurrentPlayerCharacter_Green()
    {
        RouteSetCurrentPlayerCharacter(EPlayerColor.Green);
    }

    public void SetCurrentPlayerCharacter_Red()
    {
        RouteSetCurrentPlayerCharacter(EPlayerColor.Red);
    }

    public void SetCurrentPlayerCharacter_Yellow()
    {
        RouteSetCurrentPlayerCharacter(EPlayerColor.Yellow);
    }

    private void RouteSetCurrentPlayerCharacter(EPlayerColor aColor)
    {
        // A colour already taken does nothing, even if its button is clicked.
        if (mChosenColors.Contains(aColor))
        {
            return;
        }
        // The colour is set before routing because RouteByColor switches on it; the L_* half later
        // sets the same colour again.
        mCurrentColor = aColor;
        OnlinePlayer lOnline = GeneralManager.Instance.LocalOnlinePlayer;
        if (lOnline != null)
        {
            RouteByColor(lOnline.N_SetCurrentPlayerCharacter_Blue, lOnline.N_SetCurrentPlayerCharacter_Green,
                         lOnline.N_SetCurrentPlayerCharacter_Red, lOnline.N_SetCurrentPlayerCharacter_Yellow);
        }
        else
        {
            RouteByColor(L_SetCurrentPlayerCharacter_Blue, L_SetCurrentPlayerCharacter_Green,
                         L_SetCurrentPlayerCharacter_Red, L_SetCurrentPlayerCharacter_Yellow);
        }
    }

    public void L_SetCurrentPlayerCharacter_Blue()   { SetCharacter(EPlayerColor.Blue); }
    public void L_SetCurrentPlayerCharacter_Green()  { SetCharacter(EPlayerColor.Green); }
    public void L_SetCurrentPlayerCharacter_Red()    { SetCharacter(EPlayerColor.Red); }
    public void L_SetCurrentPlayerCharacter_Yellow() { SetCharacter(EPlayerColor.Yellow); }

    private void SetCharacter(EPlayerColor aColor)
    {
        mCurrentColor = aColor;
        CharacterPanel.SetActive(false);
        ShowCustomizePanel();
    }

    public void CancelPlayerCharacter()
    {
        // Routes by the colour still held in mCurrentColor, so cancel refers to the colour whose
        // customise panel is open.
        OnlinePlayer lOnline = GeneralManager.Instance.LocalOnlinePlayer;
        if (lOnline != null)
        {
            RouteByColor(lOnline.N_CancelPlayerCharacterBlue, lOnline.N_CancelPlayerCharacterGreen,
                         lOnline.N_CancelPlayerCharacterRed, lOnline.N_CancelPlayerCharacterYellow);
        }
        else
        {
            RouteByColor(L_CancelPlayerCharacterBlue, L_CancelPlayerCharacterGreen,
                         L_CancelPlayerCharacterRed, L_CancelPlayerCharacterYellow);
        }
    }

    public void L_CancelPlayerCharacterBlue()   { CancelCharacter(); }
    public void L_CancelPlayerCharacterGreen()  { CancelCharacter(); }
    public void L_CancelPlayerCharacterRed()    { CancelCharacter(); }
    public void L_CancelPlayerCharacterYellow() { CancelCharacter(); }

    private void CancelCharacter()
    {
        // The colour keeps its default name and pronoun for the next player who takes it.
        SetDefaultNameAndPronoun(mCurrentColor);
        CustomizePanel.SetActive(false);
        NamePanel.SetActive(false);
        PronounPanel.SetActive(false);
        ShowCharacterPanel();
    }

    private void ShowCustomizePanel()
    {
        CustomizePanel.SetActive(true);
        // With Blue's defaults, the label reads "Player 1: Blue (SHE)".
        CurrentPlayerLabel.text = "Player " + (mCurrentPlayerIndex + 1) + ": " + mNames[mCurrentColor] + " (" + mPronouns[mCurrentColor] + ")";
    }
    #endregion

    #region Name
    public void OpenCustomizeName()
    {
        OnlinePlayer lOnline = GeneralManager.Instance.LocalOnlinePlayer;
        if (lOnline != null)
        {
            RouteByColor(lOnline.N_OpenCustomizeNameBlue, lOnline.N_OpenCustomizeNameGreen,
                         lOnline.N_OpenCustomizeNameRed, lOnline.N_OpenCustomizeNameYellow);
        }
        else
        {
            RouteByColor(L_OpenCustomizeNameBlue, L_OpenCustomizeNameGreen, L_OpenCustomizeNameRed, L_OpenCustomizeNameYellow);
        }
    }

    public void L_OpenCustomizeNameBlue()   { OpenNamePanel(); }
    public void L_OpenCustomizeNameGreen()  { OpenNamePanel(); }
    public void L_OpenCustomizeNameRed()    { OpenNamePanel(); }
    public void L_OpenCustomizeNameYellow() { OpenNamePanel(); }

    private void OpenNamePanel()
    {
        CustomizePanel.SetActive(false);
        NamePanel.SetActive(true);
        // The label starts on the colour's current name. mIsTypingName stays false, so Update
        // ignores keys until the custom input is opened.
        NameInputLabel.text = mNames[mCurrentColor];
        mIsTypingName = false;
    }

    public void OpenCustomInputName()
    {
        OnlinePlayer lOnline = GeneralManager.Instance.LocalOnlinePlayer;
        if (lOnline != null)
        {
            RouteByColor(lOnline.N_OpenCustomInputNameBlue, lOnline.N_OpenCustomInputNameGreen,
                         lOnline.N_OpenCustomInputNameRed, lOnline.N_OpenCustomInputNameYellow);
        }
        else
        {
            RouteByColor(L_OpenCustomInputNameBlue, L_OpenCustomInputNameGreen, L_OpenCustomInputNameRed, L_OpenCustomInputNameYellow);
        }
    }

    // The input starts empty; the player types into NameInputLabel.
    public void L_OpenCustomInputNameBlue()   { OpenCustomInput(); }
    public void L_OpenCustomInputNameGreen()  { OpenCustomInput(); }
    public void L_OpenCustomInputNameRed()    { OpenCustomInput(); }
    public void L_OpenCustomInputNameYellow() { OpenCustomInput(); }

    private void OpenCustomInput()
    {
        NameInputLabel.text = string.Empty;
        mIsTypingName = true;
    }

    // While the custom input is open, the characters typed go into NameInputLabel; Backspace deletes one.
    // Like NGUI's own input fields, it takes no keys while NGUI ignores the player's input (the input lock).
    void Update()
    {
        if (!mIsTypingName || !NamePanel.activeSelf || UICamera.ignoreAllEvents)
        {
            return;
        }
        // Input.inputString holds the characters typed this frame. '\b' is Backspace, and it does
        // nothing on an empty label; every other character is appended.
        foreach (char lChar in Input.inputString)
        {
            if (lChar == '\b')
            {
                if (NameInputLabel.text.Length > 0)
                {
                    NameInputLabel.text = NameInputLabel.text.Substring(0, NameInputLabel.text.Length - 1);
                }
            }
            else
            {
                NameInputLabel.text += lChar;
            }
        }
    }

    public void CancelNameInput()
    {
        OnlinePlayer lOnline = GeneralManager.Instance.LocalOnlinePlayer;
        if (lOnline != null)
        {
            RouteByColor(lOnline.N_CancelNameInputBlue, lOnline.N_CancelNameInputGreen,
                         lOnline.N_CancelNameInputRed, lOnline.N_CancelNameInputYellow);
        }
        else
        {
            RouteByColor(L_CancelNameInputBlue, L_CancelNameInputGreen, L_CancelNameInputRed, L_CancelNameInputYellow);
        }
    }

    // Drops what was typed and shows the current name again.
    public void L_CancelNameInputBlue()   { CancelInput(EPlayerColor.Blue); }
    public void L_CancelNameInputGreen()  { CancelInput(EPlayerColor.Green); }
    public void L_CancelNameInputRed()    { CancelInput(EPlayerColor.Red); }
    public void L_CancelNameInputYellow() { CancelInput(EPlayerColor.Yellow); }

    private void CancelInput(EPlayerColor aColor)
    {
        // Restores the label to the stored name of the given colour and stops typing. NamePanel
        // stays open.
        NameInputLabel.text = mNames[aColor];
        mIsTypingName = false;
    }

    // Takes the typed name; an empty one keeps the current name.
    public void ConfirmCustomizeName()
    {
        // Trim removes leading and trailing spaces, so "  Ann " is saved as "Ann".
        string lName = NameInputLabel.text.Trim();
        if (lName == string.Empty)
        {
            lName = mNames[mCurrentColor];
        }

        OnlinePlayer lOnline = GeneralManager.Instance.LocalOnlinePlayer;
        if (lOnline != null)
        {
            RouteByColor(() => lOnline.N_ConfirmCustomizeNameBlue(lName), () => lOnline.N_ConfirmCustomizeNameGreen(lName),
                         () => lOnline.N_ConfirmCustomizeNameRed(lName), () => lOnline.N_ConfirmCustomizeNameYellow(lName));
        }
        else
        {
            RouteByColor(() => L_ConfirmCustomizeNameBlue(lName), () => L_ConfirmCustomizeNameGreen(lName),
                         () => L_ConfirmCustomizeNameRed(lName), () => L_ConfirmCustomizeNameYellow(lName));
        }
    }

    public void L_ConfirmCustomizeNameBlue(string aNameToSet)   { SetName(EPlayerColor.Blue, aNameToSet); }
    public void L_ConfirmCustomizeNameGreen(string aNameToSet)  { SetName(EPlayerColor.Green, aNameToSet); }
    public void L_ConfirmCustomizeNameRed(string aNameToSet)    { SetName(EPlayerColor.Red, aNameToSet); }
    public void L_ConfirmCustomizeNameYellow(string aNameToSet) { SetName(EPlayerColor.Yellow, aNameToSet); }

    private void SetName(EPlayerColor aColor, string aNameToSet)
    {
        // The name is saved against the colour, not the seat. It reaches PlayerPrefs only when the
        // player's data is confirmed.
        mNames[aColor] = aNameToSet;
        mIsTypingName = false;
        NamePanel.SetActive(false);
        ShowCustomizePanel();
    }

    public void CancelCustomizeName()
    {
        OnlinePlayer lOnline = GeneralManager.Instance.LocalOnlinePlayer;
        if (lOnline != null)
        {
            RouteByColor(lOnline.N_CancelCustomizeNameBlue, lOnline.N_CancelCustomizeNameGreen,
                         lOnline.N_CancelCustomizeNameRed, lOnline.N_CancelCustomizeNameYellow);
        }
        else
        {
            RouteByColor(L_CancelCustomizeNameBlue, L_CancelCustomizeNameGreen, L_CancelCustomizeNameRed, L_CancelCustomizeNameYellow);
        }
    }

    public void L_CancelCustomizeNameBlue()   { CloseSubPanel(NamePanel); }
    public void L_CancelCustomizeNameGreen()  { CloseSubPanel(NamePanel); }
    public void L_CancelCustomizeNameRed()    { CloseSubPanel(NamePanel); }
    public void L_CancelCustomizeNameYellow() { CloseSubPanel(NamePanel); }

    private void CloseSubPanel(GameObject aPanel)
    {
        // Returning to the customise panel redraws the label, so a new name or pronoun shows
        // immediately.
        aPanel.SetActive(false);
        ShowCustomizePanel();
    }
    #endregion

    #region Pronoun
    public void OpenCustomizePronoun()
    {
        OnlinePlayer lOnline = GeneralManager.Instance.LocalOnlinePlayer;
        if (lOnline != null)
        {
            RouteByColor(lOnline.N_OpenCustomizePronounBlue, lOnline.N_OpenCustomizePronounGreen,
                         lOnline.N_OpenCustomizePronounRed, lOnline.N_OpenCustomizePronounYellow);
        }
        else
        {
            RouteByColor(L_OpenCustomizePronounBlue, L_OpenCustomizePronounGreen, L_OpenCustomizePronounRed, L_OpenCustomizePronounYellow);
        }
    }

    public void L_OpenCustomizePronounBlue()   { OpenPronounPanel(); }
    public void L_OpenCustomizePronounGreen()  { OpenPronounPanel(); }
    public void L_OpenCustomizePronounRed()    { OpenPronounPanel(); }
    public void L_OpenCustomizePronounYellow() { OpenPronounPanel(); }

    private void OpenPronounPanel()
    {
        // From here, the SHE, HE and THEY buttons lead to ConfirmCustomizePronoun and the cancel
        // button leads to CancelCustomizePronoun.
        CustomizePanel.SetActive(false);
        PronounPanel.SetActive(true);
    }

    public void ConfirmPronounShe()
    {
        ConfirmCustomizePronoun("SHE");
    }

    public void ConfirmPronounHe()
    {
        ConfirmCustomizePronoun("HE");
    }

    public void ConfirmPronounThey()
    {
        ConfirmCustomizePronoun("THEY");
    }

    private void ConfirmCustomizePronoun(string aPronoun)
    {
        OnlinePlayer lOnline = GeneralManager.Instance.LocalOnlinePlayer;
        if (lOnline != null)
        {
            RouteByColor(() => lOnline.N_ConfirmCustomizePronounBlue(aPronoun), () => lOnline.N_ConfirmCustomizePronounGreen(aPronoun),
                         () => lOnline.N_ConfirmCustomizePronounRed(aPronoun), () => lOnline.N_ConfirmCustomizePronounYellow(aPronoun));
        }
        else
        {
            RouteByColor(() => L_ConfirmCustomizePronounBlue(aPronoun), () => L_ConfirmCustomizePronounGreen(aPronoun),
                         () => L_ConfirmCustomizePronounRed(aPronoun), () => L_ConfirmCustomizePronounYellow(aPronoun));
        }
    }

    public void L_ConfirmCustomizePronounBlue(string aPronoun)   { SetPronoun(EPlayerColor.Blue, aPronoun); }
    public void L_ConfirmCustomizePronounGreen(string aPronoun)  { SetPronoun(EPlayerColor.Green, aPronoun); }
    public void L_ConfirmCustomizePronounRed(string aPronoun)    { SetPronoun(EPlayerColor.Red, aPronoun); }
    public void L_ConfirmCustomizePronounYellow(string aPronoun) { SetPronoun(EPlayerColor.Yellow, aPronoun); }

    private void SetPronoun(EPlayerColor aColor, string aPronoun)
    {
        // Stored in upper case, the same form as the SHE and HE defaults.
        mPronouns[aColor] = aPronoun.ToUpper();
        CloseSubPanel(PronounPanel);
    }

    public void CancelCustomizePronoun()
    {
        OnlinePlayer lOnline = GeneralManager.Instance.LocalOnlinePlayer;
        if (lOnline != null)
        {
            RouteByColor(lOnline.N_CancelCustomizePronounBlue, lOnline.N_CancelCustomizePronounGreen,
                         lOnline.N_CancelCustomizePronounRed, lOnline.N_CancelCustomizePronounYellow);
        }
        else
        {
            RouteByColor(L_CancelCustomizePronounBlue, L_CancelCustomizePronounGreen, L_CancelCustomizePronounRed, L_CancelCustomizePronounYellow);
        }
    }

    public void L_CancelCustomizePronounBlue()   { CloseSubPanel(PronounPanel); }
    public void L_CancelCustomizePronounGreen()  { CloseSubPanel(PronounPanel); }
    public void L_CancelCustomizePronounRed()    { CloseSubPanel(PronounPanel); }
    public void L_CancelCustomizePronounYellow() { CloseSubPanel(PronounPanel); }
    #endregion

    #region Confirm a player's data
    public void ConfirmData()
    {
        OnlinePlayer lOnline = GeneralManager.Instance.LocalOnlinePlayer;
        if (lOnline != null)
        {
            // Online, the confirming client's Network.player.guid is sent along with the colour.
            string lClientId = Network.player.guid;
            RouteByColor(() => lOnline.N_ConfirmBlueData(lClientId), () => lOnline.N_ConfirmGreenData(lClientId),
                         () => lOnline.N_ConfirmRedData(lClientId), () => lOnline.N_ConfirmYellowData(lClientId));
        }
        else
        {
            RouteByColor(L_ConfirmBlueData, L_ConfirmGreenData, L_ConfirmRedData, L_ConfirmYellowData);
        }
    }

    public void L_ConfirmBlueData()   { ConfirmPlayerData(EPlayerColor.Blue); }
    public void L_ConfirmGreenData()  { ConfirmPlayerData(EPlayerColor.Green); }
    public void L_ConfirmRedData()    { ConfirmPlayerData(EPlayerColor.Red); }
    public void L_ConfirmYellowData() { ConfirmPlayerData(EPlayerColor.Yellow); }

    // The colour takes the next seat; once every player has one, the players are saved and the
    // prologue goes on.
    private void ConfirmPlayerData(EPlayerColor aColor)
    {
        // The colour takes the next seat, so the first confirmed colour becomes Player1.
        mChosenColors.Add(aColor);
        // Offline only, each colour is registered with GeneralManager as a local player, in seat
        // order.
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.RegisterLocalPlayer(aColor);
        }
        CustomizePanel.SetActive(false);

        // Example with 3 players: after the second confirmation Count is 2, which is less than 3,
        // so the seat index moves to 2 and Player 3 chooses next.
        if (mChosenColors.Count < mNumberPlayers)
        {
            mCurrentPlayerIndex++;
            ShowCharacterPanel();
            return;
        }

        // Writes Players, then Player1..N with each colour name, then the name and pronoun of each
        // chosen colour. Colours nobody chose are not written.
        PlayerPrefs.SetInt("Players", mChosenColors.Count);
        for (int i = 0; i < mChosenColors.Count; i++)
        {
            PlayerPrefs.SetString("Player" + (i + 1), mChosenColors[i].ToString());
            PlayerPrefs.SetString(mChosenColors[i] + "_Name", mNames[mChosenColors[i]]);
            PlayerPrefs.SetString(mChosenColors[i] + "_Pronoun", mPronouns[mChosenColors[i]]);
        }
        // The seat index is reset before Prologue_2.
        mCurrentPlayerIndex = 0;
        StartPrologueEventByName("Prologue_2");
    }
    #endregion

    #region Love interests
    // Every player in turn says whether the NPC interests them; then the NPC's prologue event plays.
    private void StartLoveInterest(string aNpc, string aEventName)
    {
        // Stores the NPC and its event for SetLoveInterest, which starts that event after the last
        // answer. The question starts with the first seat.
        mLoveInterestNpc = aNpc;
        mLoveInterestEvent = aEventName;
        mCurrentPlayerIndex = 0;
        LoveInterestPanel.SetActive(true);
        UpdateLoveInterestLabel();
        SkipPrologueHelper.Instance.CheckHideSkip();
        FocusCurrentPlayerOnline();
    }

    public void SetLoveInterestYes()
    {
        SetLoveInterest(1);
    }

    public void SetLoveInterestNo()
    {
        SetLoveInterest(0);
    }

    private void SetLoveInterest(int aInterestPoints)
    {
        // The key is the colour, "_LoveInt_" and the NPC tag, and the value is 1 for Yes or 0 for
        // No. These handlers write locally, with no online routing.
        PlayerPrefs.SetInt(mChosenColors[mCurrentPlayerIndex] + "_LoveInt_" + mLoveInterestNpc, aInterestPoints);
        mCurrentPlayerIndex++;
        // With 2 players, the first answer moves the index to 1 and shows Player 2's question. The
        // second answer makes it 2, which ends the round and plays the NPC's event.
        if (mCurrentPlayerIndex < mChosenColors.Count)
        {
            UpdateLoveInterestLabel();
            FocusCurrentPlayerOnline();
            return;
        }
        // The index goes back to 0 before focusing, so the focus returns to the first seat for the
        // NPC's event.
        mCurrentPlayerIndex = 0;
        FocusCurrentPlayerOnline();
        StartPrologueEventByName(mLoveInterestEvent);
    }

    // Online, the server gives the focus to the client of the player who answers now (as the character
    // confirmations hand it on), and to the first player's again for the NPC's event; the Yes / No
    // buttons are mirrored to the other peers.
    private void FocusCurrentPlayerOnline()
    {
        // Only the online server hands over focus; offline and on clients, this method does
        // nothing.
        if (GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.IsOnlineServer)
        {
            GeneralManager.Instance.LocalOnlinePlayer.Online_ChangeFocusToPlayerColor(mChosenColors[mCurrentPlayerIndex]);
        }
    }

    private void UpdateLoveInterestLabel()
    {
        // Uses the saved name of the answering seat's colour, so with Blue's default name it reads
        // "Blue: interested in ", then the NPC tag and "?".
        CurrentPlayerLabel.text = mNames[mChosenColors[mCurrentPlayerIndex]] + ": interested in " + mLoveInterestNpc + "?";
    }
    #endregion

    #region Helpers
    private void RouteByColor(Action aBlue, Action aGreen, Action aRed, Action aYellow)
    {
        // A value outside the four colours runs none of the actions.
        switch (mCurrentColor)
        {
            case EPlayerColor.Blue:
                aBlue();
                break;
            case EPlayerColor.Green:
                aGreen();
                break;
            case EPlayerColor.Red:
                aRed();
                break;
            case EPlayerColor.Yellow:
                aYellow();
                break;
        }
    }

    private void HideAllPanels()
    {
        // Hides every setup panel and clears the label. Start calls it, and so does each prologue
        // event start and the end of the prologue.
        PlayersNumberPanel.SetActive(false);
        GameModePanel.SetActive(false);
        ControllerModePanel.SetActive(false);
        CharacterPanel.SetActive(false);
        CustomizePanel.SetActive(false);
        NamePanel.SetActive(false);
        PronounPanel.SetActive(false);
        LoveInterestPanel.SetActive(false);
        CurrentPlayerLabel.text = string.Empty;
    }
    #endregion
}
