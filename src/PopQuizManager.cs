/*
 * Scene PopQuiz: three questions that every player answers in turn, and the answers set the players'
 * starting stats. Each answer raises the stat it stands for; an answer to the last question also
 * lowers one other stat, picked at random. Questions 1 and 2 show 3 answers, question 3 shows 6.
 * The questions come from popquiz_questions.tsv in the project root (next to the event TSVs): one
 * question a row, "round<TAB>question<TAB>answer<TAB>STAT<TAB>answer<TAB>STAT...", round 1, 2 or 3.
 * Which question of each round and which of its answers are shown (in which order) is drawn at the
 * start; online the server draws it and sends it to every peer. After the last answer the game
 * goes on to InGame_School.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using NGameConstants;

/// <summary>
/// Awake reads the question file into three lists, one per round, and reads the player colours from
/// PlayerPrefs keys Players and Player1..N. Start then either draws the question and answer indices
/// here and begins at once, or hands the start to LocalOnlinePlayer.N_WaitAndStartPopQuiz.
/// Online_PrecalculateQuestionIndices reads a drawn set out and
/// Online_SetPrecalculatedQuestionIndices applies one. Each button handler either calls its local
/// L_* method or the N_* call of the online player. The shared fields mQuestionStep,
/// mCurrentPlayerIndex and mIsAnswered decide which question shows, who answers it, and whether
/// Next may advance.
/// </summary>
public class PopQuizManager : MonoBehaviour
{
    public static PopQuizManager Instance;

    public UILabel QuestionLabel;
    public UIButton[] AnswerButtons;        // 6 buttons; their handlers are ConfirmAnswer1..6
    public UILabel[] AnswerLabels;          // the 6 answer texts
    public UILabel ResultLabel;             // the stat changes of the answer
    public GameObject NextButton;           // shown after an answer; its handler is AdvanceStepPopQuiz

    /// <summary>
    /// STAT_INCREASE is the number of points an answer adds to its stat. STAT_DECREASE is the
    /// number a last-round answer takes from another stat. ResultLabel shows both.
    /// </summary>
    private const int STAT_INCREASE = 3;
    private const int STAT_DECREASE = 1;
    /// <summary>
    /// The length of this array (3) is the number of rounds. It also sets the size of each row of
    /// mAnswerIndices and bounds every loop over rounds.
    /// </summary>
    private static readonly int[] ANSWERS_SHOWN = { 3, 3, 6 };

    /// <summary>
    /// One row of the question file. Answers and Stats are parallel lists, so the stat of
    /// Answers[i] is Stats[i].
    /// </summary>
    private class CQuestion
    {
        public string Text;
        public List<string> Answers = new List<string>();
        public List<EStat> Stats = new List<EStat>();
    }

    /// <summary>
    /// Questions grouped by round, with index 0 holding round 1; LoadQuestions fills it.
    /// </summary>
    private List<CQuestion>[] mQuestions;
    /// <summary>
    /// For each round, the index of the drawn question within mQuestions[round].
    /// </summary>
    private int[] mQuestionIndices = new int[3];
    /// <summary>
    /// For each round, the drawn question's answer indices in screen order: entry [r][k] is the
    /// answer shown on button k.
    /// </summary>
    private int[][] mAnswerIndices = { new int[3], new int[3], new int[6] };

    private List<EPlayerColor> mPlayers = new List<EPlayerColor>();
    /// <summary>
    /// The 0-based round being played. When it reaches ANSWERS_SHOWN.Length, the quiz ends.
    /// </summary>
    private int mQuestionStep = 0;
    private int mCurrentPlayerIndex = 0;
    /// <summary>
    /// Set when the current player answers and cleared when the next question shows. It blocks a
    /// second answer and is required before Next does anything.
    /// </summary>
    private bool mIsAnswered = false;

    void Awake()
    {
        Instance = this;
        LoadQuestions();

        // A missing Players key gives 0 and therefore no players. Enum.Parse throws if a stored
        // PlayerN value is not an EPlayerColor name.
        int lPlayers = PlayerPrefs.GetInt("Players", 0);
        for (int i = 1; i <= lPlayers; i++)
        {
            mPlayers.Add((EPlayerColor)Enum.Parse(typeof(EPlayerColor), PlayerPrefs.GetString("Player" + i)));
        }
    }

    void Start()
    {
        QuestionLabel.text = string.Empty;
        ResultLabel.text = string.Empty;
        NextButton.SetActive(false);
        SetAnswerButtonsActive(0);

        // Stats are set up for the loaded players before any answer can raise them.
        StatsManager.Instance.InitStats(mPlayers);

        // Throughout this class, a non-null LocalOnlinePlayer is the test for online play.
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_WaitAndStartPopQuiz();
        }
        else
        {
            // Offline, the draw must come before L_StartQuiz, because ShowCurrentQuestion reads
            // the drawn indices straight away.
            PrecalculateQuestionIndices();
            L_StartQuiz();
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public int GetCurrentPlayerNumber()
    {
        return GeneralManager.Instance.GetPlayerLocalNumber(mPlayers[mCurrentPlayerIndex]);
    }

    #region Questions drawn at the start
    public void Online_PrecalculateQuestionIndices(out int aQuestionIndex1, out int aAnswerIndex1_1, out int aAnswerIndex1_2, out int aAnswerIndex1_3,
                                                   out int aQuestionIndex2, out int aAnswerIndex2_1, out int aAnswerIndex2_2, out int aAnswerIndex2_3,
                                                   out int aQuestionIndex3, out int aAnswerIndex3_1, out int aAnswerIndex3_2, out int aAnswerIndex3_3,
                                                   out int aAnswerIndex3_4, out int aAnswerIndex3_5, out int aAnswerIndex3_6)
    {
        // Draws on this peer, then copies the 3 + 3 + 6 indices into the out parameters round by
        // round, in the same order Online_SetPrecalculatedQuestionIndices takes them.
        PrecalculateQuestionIndices();
        aQuestionIndex1 = mQuestionIndices[0];
        aAnswerIndex1_1 = mAnswerIndices[0][0];
        aAnswerIndex1_2 = mAnswerIndices[0][1];
        aAnswerIndex1_3 = mAnswerIndices[0][2];
        aQuestionIndex2 = mQuestionIndices[1];
        aAnswerIndex2_1 = mAnswerIndices[1][0];
        aAnswerIndex2_2 = mAnswerIndices[1][1];
        aAnswerIndex2_3 = mAnswerIndices[1][2];
        aQuestionIndex3 = mQuestionIndices[2];
        aAnswerIndex3_1 = mAnswerIndices[2][0];
        aAnswerIndex3_2 = mAnswerIndices[2][1];
        aAnswerIndex3_3 = mAnswerIndices[2][2];
        aAnswerIndex3_4 = mAnswerIndices[2][3];
        aAnswerIndex3_5 = mAnswerIndices[2][4];
        aAnswerIndex3_6 = mAnswerIndices[2][5];
    }

    public void Online_SetPrecalculatedQuestionIndices(int aQuestionIndex1, int aAnswerIndex1_1, int aAnswerIndex1_2, int aAnswerIndex1_3,
                                                       int aQuestionIndex2, int aAnswerIndex2_1, int aAnswerIndex2_2, int aAnswerIndex2_3,
                                                       int aQuestionIndex3, int aAnswerIndex3_1, int aAnswerIndex3_2, int aAnswerIndex3_3,
                                                       int aAnswerIndex3_4, int aAnswerIndex3_5, int aAnswerIndex3_6)
    {
        mQuestionIndices[0] = aQuestionIndex1;
        // Each row is replaced by a new array built from the arguments, giving sizes 3, 3 and 6.
        mAnswerIndices[0] = new int[] { aAnswerIndex1_1, aAnswerIndex1_2, aAnswerIndex1_3 };
        mQuestionIndices[1] = aQuestionIndex2;
        mAnswerIndices[1] = new int[] { aAnswerIndex2_1, aAnswerIndex2_2, aAnswerIndex2_3 };
        mQuestionIndices[2] = aQuestionIndex3;
        mAnswerIndices[2] = new int[] { aAnswerIndex3_1, aAnswerIndex3_2, aAnswerIndex3_3, aAnswerIndex3_4, aAnswerIndex3_5, aAnswerIndex3_6 };
    }

    // For each round: one question at random, and as many of its answers as are shown, in random order.
    private void PrecalculateQuestionIndices()
    {
        for (int lRound = 0; lRound < ANSWERS_SHOWN.Length; lRound++)
        {
            // With int bounds, Random.Range excludes the maximum, so the index is 0 to Count - 1.
            // LoadQuestions must have put at least one question in every round.
            mQuestionIndices[lRound] = UnityEngine.Random.Range(0, mQuestions[lRound].Count);

            // Answers are picked from a pool of all the question's answer indices and each pick is
            // removed, giving distinct answers in random order. For example, with answers 0 to 4,
            // three picks might give 3, 0, 4. LoadQuestions keeps only questions with enough
            // answers, so the pool never runs out.
            List<int> lAnswers = new List<int>();
            for (int i = 0; i < mQuestions[lRound][mQuestionIndices[lRound]].Answers.Count; i++)
            {
                lAnswers.Add(i);
            }
            for (int i = 0; i < ANSWERS_SHOWN[lRound]; i++)
            {
                int lPick = UnityEngine.Random.Range(0, lAnswers.Count);
                mAnswerIndices[lRound][i] = lAnswers[lPick];
                lAnswers.RemoveAt(lPick);
            }
        }
    }
    #endregion

    #region Quiz flow
    public void L_StartQuiz()
    {
        mQuestionStep = 0;
        mCurrentPlayerIndex = 0;
        ShowCurrentQuestion();
    }

    private void ShowCurrentQuestion()
    {
        CQuestion lQuestion = mQuestions[mQuestionStep][mQuestionIndices[mQuestionStep]];
        // The player's name is read from PlayerPrefs under "<Color>_Name". If that key is missing,
        // the colour's own name is used.
        QuestionLabel.text = PlayerPrefs.GetString(mPlayers[mCurrentPlayerIndex] + "_Name", mPlayers[mCurrentPlayerIndex].ToString())
                             + ": " + lQuestion.Text;
        // Only this round's answer buttons are shown, for example 3 of the 6 in rounds 1 and 2.
        SetAnswerButtonsActive(ANSWERS_SHOWN[mQuestionStep]);
        for (int i = 0; i < ANSWERS_SHOWN[mQuestionStep]; i++)
        {
            AnswerLabels[i].text = lQuestion.Answers[mAnswerIndices[mQuestionStep][i]];
        }
        ResultLabel.text = string.Empty;
        NextButton.SetActive(false);
        mIsAnswered = false;
    }

    /// <summary>
    /// Each handler passes its button's 0-based position on screen.
    /// </summary>
    public void ConfirmAnswer1() { ConfirmPopQuizAnswer(0); }
    public void ConfirmAnswer2() { ConfirmPopQuizAnswer(1); }
    public void ConfirmAnswer3() { ConfirmPopQuizAnswer(2); }
    public void ConfirmAnswer4() { ConfirmPopQuizAnswer(3); }
    public void ConfirmAnswer5() { ConfirmPopQuizAnswer(4); }
    public void ConfirmAnswer6() { ConfirmPopQuizAnswer(5); }

    private void ConfirmPopQuizAnswer(int aOption)
    {
        // Once the question is answered, further clicks return here and are not sent again.
        if (mIsAnswered)
        {
            return;
        }
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            // Online, nothing changes locally here; the answering player's index and the button
            // position go to N_ConfirmPopQuizAnswer.
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmPopQuizAnswer(mCurrentPlayerIndex, aOption);
        }
        else
        {
            L_ConfirmPopQuizAnswer(mCurrentPlayerIndex, aOption);
        }
    }

    // aOption is the position of the answer on screen (0-based).
    public void L_ConfirmPopQuizAnswer(int aPlayerIndex, int aOption)
    {
        if (mIsAnswered)
        {
            return;
        }
        // The flag is set first, so a repeated call for the same question returns above.
        mIsAnswered = true;

        CQuestion lQuestion = mQuestions[mQuestionStep][mQuestionIndices[mQuestionStep]];
        // The button position goes through the drawn order to the answer's index in the file row,
        // and from there to its stat. For example, if mAnswerIndices[0] is {2, 0, 1}, button 0
        // gives Stats[2].
        EStat lStat = lQuestion.Stats[mAnswerIndices[mQuestionStep][aOption]];
        StatsManager.Instance.IncreaseStat(mPlayers[aPlayerIndex], lStat, STAT_INCREASE);
        ResultLabel.text = "+" + STAT_INCREASE + " " + lStat.ToString().ToUpper();
        SetAnswerButtonsActive(0);

        // Only an answer in the last round also takes a stat away.
        if (mQuestionStep == ANSWERS_SHOWN.Length - 1)
        {
            if (GeneralManager.Instance.LocalOnlinePlayer != null)
            {
                // The server draws the stat and sends it to every peer.
                if (GeneralManager.Instance.IsOnlineServer)
                {
                    GeneralManager.Instance.LocalOnlinePlayer.N_PopQuizChooseAndDecreaseStat(aPlayerIndex, (int)lStat);
                }
            }
            else
            {
                // Offline, the stat to lower is picked and lowered at once.
                OnlineDecreaseStat(aPlayerIndex, GetStatEnumToDecrease(aPlayerIndex, (int)lStat));
            }
        }

        // Next appears after every answer, in every round.
        NextButton.SetActive(true);
    }

    // A random stat other than the excluded one, among those the player has points in if any.
    public int GetStatEnumToDecrease(int aPlayerIndex, int aStatEnumExcluded)
    {
        // Builds two candidate lists: every stat except the excluded one, and the subset in which
        // the player already has points. The second list is used when it is not empty, so the loss
        // falls on a stat above zero whenever one exists. If all the other stats are 0, any of
        // them may be picked.
        List<EStat> lWithPoints = new List<EStat>();
        List<EStat> lOthers = new List<EStat>();
        foreach (EStat lStat in Enum.GetValues(typeof(EStat)))
        {
            if ((int)lStat == aStatEnumExcluded)
            {
                continue;
            }
            lOthers.Add(lStat);
            if (StatsManager.Instance.GetStatInt(mPlayers[aPlayerIndex], lStat) > 0)
            {
                lWithPoints.Add(lStat);
            }
        }
        List<EStat> lCandidates = (lWithPoints.Count > 0) ? lWithPoints : lOthers;
        // Returned as an int; OnlineDecreaseStat casts it back to EStat.
        return (int)lCandidates[UnityEngine.Random.Range(0, lCandidates.Count)];
    }

    public void OnlineDecreaseStat(int aPlayerIndex, int aStatEnum)
    {
        EStat lStat = (EStat)aStatEnum;
        StatsManager.Instance.DecreaseStat(mPlayers[aPlayerIndex], lStat, STAT_DECREASE, false);
        // Appends to the text of the same answer, so the label shows the gain and the loss
        // together.
        ResultLabel.text += "  -" + STAT_DECREASE + " " + lStat.ToString().ToUpper();
    }

    public void AdvanceStepPopQuiz()
    {
        if (!mIsAnswered)
        {
            return;
        }
        // Online, advancing is handed to N_AdvanceStepPopQuiz and local state is left alone here.
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_AdvanceStepPopQuiz();
        }
        else
        {
            L_AdvanceStepPopQuiz();
        }
    }

    // Next player; after the last player, next question; after the last question, the school.
    public void L_AdvanceStepPopQuiz()
    {
        if (!mIsAnswered)
        {
            return;
        }
        // Example with 2 players: after player index 1 answers in round 0, the index wraps to 0
        // and the round becomes 1.
        mCurrentPlayerIndex++;
        if (mCurrentPlayerIndex >= mPlayers.Count)
        {
            mCurrentPlayerIndex = 0;
            mQuestionStep++;
        }

        // After the last player of round 3 answers, the step is 3, and the scene changes instead
        // of showing a question.
        if (mQuestionStep >= ANSWERS_SHOWN.Length)
        {
            mCurrentPlayerIndex = 0;
            NextButton.SetActive(false);
            GeneralManager.Instance.LoadSceneWithLoading("InGame_School");
            return;
        }
        ShowCurrentQuestion();
    }

    private void SetAnswerButtonsActive(int aCount)
    {
        // Buttons from index aCount onward are hidden, so 0 hides them all.
        for (int i = 0; i < AnswerButtons.Length; i++)
        {
            AnswerButtons[i].gameObject.SetActive(i < aCount);
        }
    }
    #endregion

    #region Question file
    private void LoadQuestions()
    {
        mQuestions = new List<CQuestion>[] { new List<CQuestion>(), new List<CQuestion>(), new List<CQuestion>() };

        // The file sits one folder above Application.dataPath. StreamReader throws if the file is
        // missing.
        StreamReader lReader = new StreamReader(Application.dataPath + "/../popquiz_questions.tsv", Encoding.UTF8);
        string lLine;
        while ((lLine = lReader.ReadLine()) != null)
        {
            string[] lCells = lLine.Split('\t');
            int lRound;
            // Rows whose first cell is not an integer are skipped. The round must be 1, 2 or 3,
            // because the round minus 1 indexes ANSWERS_SHOWN and mQuestions.
            if (!int.TryParse(lCells[0].Trim(), out lRound))
            {
                continue;   // header or blank line
            }

            CQuestion lQuestion = new CQuestion();
            lQuestion.Text = lCells[1].Trim();
            // Cells from index 2 on are read as answer and stat pairs. A trailing answer with no
            // stat cell is dropped, and a pair with an empty answer cell is skipped. For example,
            // 7 cells give the pairs (2,3) and (4,5), and cell 6 is ignored.
            for (int i = 2; i + 1 < lCells.Length; i += 2)
            {
                if (lCells[i].Trim() == string.Empty)
                {
                    continue;
                }
                lQuestion.Answers.Add(lCells[i].Trim());
                // The stat name is matched without regard to case; an unknown name makes
                // Enum.Parse throw.
                lQuestion.Stats.Add((EStat)Enum.Parse(typeof(EStat), lCells[i + 1].Trim(), true));
            }

            // A question with fewer answers than its round shows is logged and left out, so the
            // draw can always fill every shown button.
            if (lQuestion.Answers.Count < ANSWERS_SHOWN[lRound - 1])
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR! Pop quiz question with too few answers: " + lQuestion.Text, true, false);
                continue;
            }
            mQuestions[lRound - 1].Add(lQuestion);
        }
        lReader.Close();
    }
    #endregion
}
