/*
 * Runs the shop screen: it picks which items are offered each visit, draws them into 20 fixed UI
 * slots, handles selecting, buying or leaving, and drives the shopkeeper's face and typed
 * dialogue. Item choice goes from CalculateItemsAvailable (filter, shuffle, cap at 20, map to
 * indices into Items) to OnlineSetItemsAvailableInShop, which fills mActiveItems and the slot
 * visuals. Online, the indices travel as a ';'-separated string built and read by the two
 * conversion methods. Selection state lives in mSelectedIntemIndex, which SetShopkeeperDialogue
 * reads, so a slot must be selected before item dialogue is shown. A second part plays pooled
 * stat-change sprite effects built in Start.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using NGameConstants;

public class ShopManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake, so other components can use it from their own Start onward; if several
    /// instances exist, the last one to wake wins.
    /// </summary>
    public static ShopManager Instance;
    
    #region Declarations

    //Items parent class
    [Serializable]
    public class CItemSprites
    {
        /// <summary>
        /// Matched by exact string against the hard-coded names in the filtering methods and
        /// against the names in the locked-items list and player inventories.
        /// </summary>
        public string itemName;
        /// <summary>
        /// Compared with the current player's Money stat: an item is affordable when money &gt;=
        /// price, so a price equal to the player's money can still be bought.
        /// </summary>
        public int price;
        public Sprite smallSprite;
        public Sprite bigSprite;
        /// <summary>
        /// Used as a key into mShopkeeperSpritesDict when the item is shown, so it must equal the
        /// name suffix after the last '_' of one of ShopkeeperMoodSprites.
        /// </summary>
        public string shopkeeperMood;
        /// <summary>
        /// Both dictionaries are read with GeneralManager.Instance.GameLanguage as the key, so each
        /// language the game can run in needs an entry.
        /// </summary>
        [HideInInspector]
        public TextLangDictionary narrativeName;
        [HideInInspector]
        public TextLangDictionary narrariveDescription;
    }

    //Items
    [SerializeField]
    public CItemSprites[] Items;

    //Shopkeeper Dialogues
    [HideInInspector]
    public TextLangDictionary[] Greetings;
    /// <summary>
    /// Byes are used in full by GetByeDialogue; Greetings reserve index 0 for the very first shop
    /// visit, and Nothings reserve their last entry for GetFinalNothingDialogue.
    /// </summary>
    [HideInInspector]
    public TextLangDictionary[] Byes;
    [HideInInspector]
    public TextLangDictionary[] Nothings;

    //Items Ui States
    public UI2DSprite[] ItemsUiSprites;
    /// <summary>
    /// ItemsUiSprites, ItemsButtons and SoldOutSprites are parallel per-slot arrays indexed like
    /// mActiveItems, so each needs at least 20 entries for the slot loops.
    /// </summary>
    public UIButton[] ItemsButtons;
    public UI2DSprite[] SoldOutSprites;
    public Sprite[] ShopkeeperMoodSprites;

    /// <summary>
    /// Receives the mood sprite looked up in SetShopkeeperDialogue; an unknown mood leaves the
    /// previous face shown.
    /// </summary>
    public UI2DSprite ShopkeeperUiSprite;
    public UILabel ItemInfoNameLabel;
    public UILabel ItemInfoDescriptionLabel;
    public UI2DSprite LargeItemSprite;
    public UI2DSprite ItemPriceSprite;
    public UILabel ItemPriceLabel;
    /// <summary>
    /// SoldOutSprite, ExpensiveSprite and NarrativeItem are swapped into the slot's overlay sprite
    /// in that priority order.
    /// </summary>
    public Sprite SoldOutSprite;
    public Sprite ExpensiveSprite;

    //Item Narrative Indicators
    public Sprite NarrativeItem;
    
    //StatChangeFeedbackFx
    public Sprite SpriteStatFeedback_Good_Smarts;
    public Sprite SpriteStatFeedback_Good_Boldness;
    public Sprite SpriteStatFeedback_Good_Creativity;
    public Sprite SpriteStatFeedback_Good_Charm;
    public Sprite SpriteStatFeedback_Good_Fun;
    public Sprite SpriteStatFeedback_Good_Money;
    public Sprite SpriteStatFeedback_Bad_Smarts;
    public Sprite SpriteStatFeedback_Bad_Boldness;
    public Sprite SpriteStatFeedback_Bad_Creativity;
    public Sprite SpriteStatFeedback_Bad_Charm;
    public Sprite SpriteStatFeedback_Bad_Fun;
    public Sprite SpriteStatFeedback_Bad_Money;
    public Sprite SpriteFeedback_Heart;
    /// <summary>
    /// Anchor widgets that give each effect its start position and size; entry 0 also sets the
    /// scale for the random offsets and the heart size.
    /// </summary>
    public UIWidget[] StatFeedbackReferences;
    public UIWidget StatFeedbackReferenceUp;
    public UIWidget StatFeedbackReferenceDown;

    /// <summary>
    /// GoUp rises to StatFeedbackReferenceUp's height; Vibrate and Throw fall towards
    /// StatFeedbackReferenceDown's height, and Throw also spins.
    /// </summary>
    public enum EStatFxType { GoUp, Vibrate, Throw }
    public Transform StatFeedbackFxParent_GoUp;
    public Transform StatFeedbackFxParent_Vibrate;
    public Transform StatFeedbackFxParent_Throw;

    /// <summary>
    /// Pools built in Start from the children of each effect parent; within a group the arrays are
    /// parallel, so index i names one child's sprite and its tweens.
    /// </summary>
    private UI2DSprite[] StatFeedbackSprites_GoUp;
    private TweenScale[] StatFeedbackTweensScale_GoUp;
    private TweenAlpha[] StatFeedbackTweensAlpha_GoUp;
    private TweenPosition[][] StatFeedbackTweensPos_GoUp;
    private UI2DSprite[] StatFeedbackSprites_Vibrate;
    private TweenScale[] StatFeedbackTweensScale_Vibrate;
    private TweenAlpha[] StatFeedbackTweensAlpha_Vibrate;
    private TweenPosition[][] StatFeedbackTweensPos_Vibrate;
    private UI2DSprite[] StatFeedbackSprites_Throw;
    private TweenScale[] StatFeedbackTweensScale_Throw;
    private TweenAlpha[] StatFeedbackTweensAlpha_Throw;
    private TweenPosition[][] StatFeedbackTweensPos_Throw;
    /// <summary>
    /// Comes from the description label in Awake, so that label must carry a TypewriterEffect
    /// component.
    /// </summary>
    private TypewriterEffect mShopTextTypewriter;

    //Item access
    private CItemSprites[] mActiveItems;
    /// <summary>
    /// Slot index 0 to 19 of the selected item, or -1 for none; SetShopkeeperDialogue,
    /// HasAnItemSelected and ConfirmSelectedItem all depend on it.
    /// </summary>
    private int mSelectedIntemIndex;
    /// <summary>
    /// Maps a mood word to its face sprite; filled in Start, so SetShopkeeperDialogue must not run
    /// before Start.
    /// </summary>
    private Dictionary<string, Sprite> mShopkeeperSpritesDict;

    //flags & timers
    private bool mWaitingDelay;
    /// <summary>
    /// Holds the name label's initial text from Start and is used as the prefix of the purchase
    /// message.
    /// </summary>
    private string mPurchasedString = string.Empty;

    /// <summary>
    /// Indices of lines already spoken, used to avoid repeats; cleared only in Awake, so they last
    /// as long as this component does.
    /// </summary>
    private List<int> mGreetingsOccurredInThisRun;
    private List<int> mByesOccurredInThisRun;
    private List<int> mNothingsOccurredInThisRun;
    /// <summary>
    /// Becomes true only at the end of OnlineSetItemsAvailableInShop and false again through
    /// ResetShopItemsSetFlag or Start.
    /// </summary>
    private bool mShopItemsSetFlag;
    #endregion
    #region Unity Functions

    /// <summary>
    /// Creates the no-repeat lists here rather than in Start, so dialogue getters called by other
    /// components' Start methods find them ready.
    /// </summary>
    void Awake()
    {
        Instance = this;
        mShopTextTypewriter = ItemInfoDescriptionLabel.GetComponent<TypewriterEffect>();
        
        //Variations
        mGreetingsOccurredInThisRun = new List<int>();
        mByesOccurredInThisRun = new List<int>();
        mNothingsOccurredInThisRun = new List<int>();

        
    }

    void Start()
    {
        // Start resets the flag, so stock set before Start runs would read as unset.
        mShopItemsSetFlag = false;

        mShopkeeperSpritesDict = new Dictionary<string, Sprite>();
        // Each mood sprite is keyed by the text after the last '_' of its name:
        // "Shopkeeper_disgust" gives "disgust", and a name with no '_' keys on its full name. Two
        // sprites with the same suffix make Dictionary.Add throw.
        for (int shopkeeperMoodIn = 0; shopkeeperMoodIn < ShopkeeperMoodSprites.Length; shopkeeperMoodIn++)
        {
            mShopkeeperSpritesDict.Add(ShopkeeperMoodSprites[shopkeeperMoodIn].name.Substring(ShopkeeperMoodSprites[shopkeeperMoodIn].name.LastIndexOf('_')+1),
                                        ShopkeeperMoodSprites[shopkeeperMoodIn]);
        }
        
        // Must run before anything changes the name label, because that starting text is the only
        // source of the purchase prefix.
        mPurchasedString = ItemInfoNameLabel.text;


        //Initialize Stat FX Arrays
        StatFeedbackSprites_GoUp = new UI2DSprite[StatFeedbackFxParent_GoUp.childCount];
        // Each child of a GoUp parent must carry UI2DSprite, TweenScale, TweenAlpha and
        // TweenPosition; the single position tween is wrapped in a one-element array so all three
        // groups share the jagged-array shape.
        StatFeedbackTweensScale_GoUp = new TweenScale[StatFeedbackFxParent_GoUp.childCount];
        StatFeedbackTweensAlpha_GoUp = new TweenAlpha[StatFeedbackFxParent_GoUp.childCount];
        StatFeedbackTweensPos_GoUp = new TweenPosition[StatFeedbackFxParent_GoUp.childCount][];
        for (int srange = 0; srange < StatFeedbackFxParent_GoUp.childCount; srange++)
        {
            StatFeedbackSprites_GoUp[srange] = StatFeedbackFxParent_GoUp.GetChild(srange).GetComponent<UI2DSprite>();
            StatFeedbackTweensScale_GoUp[srange] = StatFeedbackSprites_GoUp[srange].GetComponent<TweenScale>();
            StatFeedbackTweensAlpha_GoUp[srange] = StatFeedbackSprites_GoUp[srange].GetComponent<TweenAlpha>();
            StatFeedbackTweensPos_GoUp[srange] = new TweenPosition[1];
            StatFeedbackTweensPos_GoUp[srange][0] = StatFeedbackSprites_GoUp[srange].GetComponent<TweenPosition>();
        }

        StatFeedbackSprites_Vibrate = new UI2DSprite[StatFeedbackFxParent_Vibrate.childCount];
        StatFeedbackTweensScale_Vibrate = new TweenScale[StatFeedbackFxParent_Vibrate.childCount];
        StatFeedbackTweensAlpha_Vibrate = new TweenAlpha[StatFeedbackFxParent_Vibrate.childCount];
        StatFeedbackTweensPos_Vibrate = new TweenPosition[StatFeedbackFxParent_Vibrate.childCount][];
        // Vibrate children differ: GetComponents collects every TweenPosition on the child, so one
        // vibrate sprite can run several position tweens at once.
        for (int srange = 0; srange < StatFeedbackFxParent_Vibrate.childCount; srange++)
        {
            StatFeedbackSprites_Vibrate[srange] = StatFeedbackFxParent_Vibrate.GetChild(srange).GetComponent<UI2DSprite>();
            StatFeedbackTweensScale_Vibrate[srange] = StatFeedbackSprites_Vibrate[srange].GetComponent<TweenScale>();
            StatFeedbackTweensAlpha_Vibrate[srange] = StatFeedbackSprites_Vibrate[srange].GetComponent<TweenAlpha>();
            StatFeedbackTweensPos_Vibrate[srange] = StatFeedbackSprites_Vibrate[srange].GetComponents<TweenPosition>();
        }

        StatFeedbackSprites_Throw = new UI2DSprite[StatFeedbackFxParent_Throw.childCount];
        StatFeedbackTweensScale_Throw = new TweenScale[StatFeedbackFxParent_Throw.childCount];
        StatFeedbackTweensAlpha_Throw = new TweenAlpha[StatFeedbackFxParent_Throw.childCount];
        StatFeedbackTweensPos_Throw = new TweenPosition[StatFeedbackFxParent_Throw.childCount][];
        // Throw children are set up like GoUp, and ActivateStatFeedbackFx also needs a
        // TweenRotation on each of them.
        for (int srange = 0; srange < StatFeedbackFxParent_Throw.childCount; srange++)
        {
            StatFeedbackSprites_Throw[srange] = StatFeedbackFxParent_Throw.GetChild(srange).GetComponent<UI2DSprite>();
            StatFeedbackTweensScale_Throw[srange] = StatFeedbackSprites_Throw[srange].GetComponent<TweenScale>();
            StatFeedbackTweensAlpha_Throw[srange] = StatFeedbackSprites_Throw[srange].GetComponent<TweenAlpha>();
            StatFeedbackTweensPos_Throw[srange] = new TweenPosition[1];
            StatFeedbackTweensPos_Throw[srange][0] = StatFeedbackSprites_Throw[srange].GetComponent<TweenPosition>();
        }

    }

    #endregion
    #region Shop Functions

    /// <summary>
    /// Hides leftover stat effects first so none carry over into the shop screen.
    /// </summary>
    public void ChooseItemsAvailable()
    {
        DisableAllStatFx();

        // With an online local player the choice is handed to that player object and this method
        // returns, leaving the shop unset until OnlineSetItemsAvailableInShop is called.
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ChooseItemsAvailable(Network.player.guid);
            return;
        }

        // Offline, the item pick and its display happen in one step using the game's locked-item
        // list.
        OnlineSetItemsAvailableInShop(CalculateItemsAvailable(GeneralManager.Instance.LockedItems));
    }

    /// <summary>
    /// Returns indices into Items, not the items themselves, so the result can be sent as a short
    /// string and rebuilt on each machine from the same Items array.
    /// </summary>
    public int[] CalculateItemsAvailable(List<string> aLockedItems)
    {
        List<CItemSprites> itemsAvailableList = new List<CItemSprites>(Items);
        // Turn and mode filtering runs on a copy of Items, so the serialized array is never
        // changed.
        ValidateItemsByTurnAlgorithm(ref itemsAvailableList);
        
        //Random order
        int n = itemsAvailableList.Count;
        // Fisher–Yates shuffle: for n from Count-1 down to 1, k is drawn from 0..n inclusive
        // (Random.Range with int bounds excludes the max, hence n + 1) and items n and k swap.
        // With 3 items, n=2 picks k in 0..2, then n=1 picks k in 0..1.
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            CItemSprites swappedItem = itemsAvailableList[k];
            itemsAvailableList[k] = itemsAvailableList[n];
            itemsAvailableList[n] = swappedItem;
        }

        //Remove locked
        for (int itemIn = itemsAvailableList.Count - 1; itemIn >= 0; itemIn--)
        {
            // Both removal loops walk backwards so RemoveAt does not shift items that have not
            // been checked yet.
            if (aLockedItems.Contains(itemsAvailableList[itemIn].itemName))
            {
                itemsAvailableList.RemoveAt(itemIn);
            }
        }

        //Remove conditional
        for (int itemIn = itemsAvailableList.Count - 1; itemIn >= 0; itemIn--)
        {
            // The named item is dropped once the current player has an active or ended big
            // plotline; only its first match is removed, then the loop stops.
            if (itemsAvailableList[itemIn].itemName == "illuminati")
            {
                if (GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline() || GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline())
                {
                    itemsAvailableList.RemoveAt(itemIn);
                    break;
                }
            }
        }

        //In case we we left more than 20 we cut out last ones
        if (itemsAvailableList.Count > 20)
        {
            // Over 20 items, the named item is dropped first; if the list is still too long, items
            // are cut from the end. Since the list is already shuffled, the cut items are random
            // ones.
            for (int itemIn = 0; itemIn < itemsAvailableList.Count; itemIn++)
            {
                if (itemsAvailableList[itemIn].itemName == "prmanager")
                {
                    itemsAvailableList.RemoveAt(itemIn);
                    break;
                }
            }

            // The cap of 20 matches the fixed size of mActiveItems and the number of UI slots that
            // OnlineSetItemsAvailableInShop fills.
            if (itemsAvailableList.Count > 20)
            {
                GeneralManager.Instance.LogToFileOrConsole("Warning, more than 20 items available this turn. (" + itemsAvailableList.Count + ")", false, true);
                while (itemsAvailableList.Count > 20)
                {
                    itemsAvailableList.RemoveAt(itemsAvailableList.Count-1);
                }
            }
        }

        int[] itemsAvailableIndices = new int[itemsAvailableList.Count];
        for (int itemAvailableIn = 0; itemAvailableIn < itemsAvailableList.Count; itemAvailableIn++)
        {
            bool searching = true;
            // Each chosen item maps back to the first Items entry with the same name, so duplicate
            // names all give the lower index.
            for (int itemIn = 0; itemIn < Items.Length; itemIn++)
            {
                if (itemsAvailableList[itemAvailableIn].itemName == Items[itemIn].itemName)
                {
                    searching = false;
                    itemsAvailableIndices[itemAvailableIn] = itemIn;
                    break;
                }
            }
            // An unmatched name is logged and stands in as index 0, which keeps the array length
            // equal to the list count.
            if(searching)
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING! Item not found: " + itemsAvailableList[itemAvailableIn].itemName, false, true);
                itemsAvailableIndices[itemAvailableIn] = 0;
                continue;
            }
        }
        return itemsAvailableIndices;
    }

    /// <summary>
    /// Expects at most 20 indices, each valid for Items; one more than 20 would go past the end of
    /// mActiveItems.
    /// </summary>
    public void OnlineSetItemsAvailableInShop(int[] aItemsAvailableIndices)
    {
        
        List<CItemSprites> itemsAvailableList = new List<CItemSprites>();
        for (int itemAvailableIn = 0; itemAvailableIn < aItemsAvailableIndices.Length; itemAvailableIn++)
        {
            itemsAvailableList.Add(Items[aItemsAvailableIndices[itemAvailableIn]]);
        }
        
        // A fresh 20-slot array on every call; slots past the number of offered items stay null,
        // and the loops below treat null as an empty slot.
        mActiveItems = new CItemSprites[20];

        //update the list of current items acordingly with new itemsAvailable
        for (int itemIn = 0; itemIn < itemsAvailableList.Count; itemIn++)
        {
            mActiveItems[itemIn] = itemsAvailableList[itemIn];
        }
        
        //prepare the ui dependencies
        //disable all the soldoutstates
        for (int itemIn = 0; itemIn < SoldOutSprites.Length; itemIn++)
        {
            SoldOutSprites[itemIn].enabled = false;
        }

        // Empty slots, and items without a small sprite, get no picture and a disabled button.
        for (int itemIn = 0; itemIn < mActiveItems.Length; itemIn++)
        {
            if (mActiveItems[itemIn] != null && mActiveItems[itemIn].smallSprite != null)
            {
                ItemsUiSprites[itemIn].sprite2D = mActiveItems[itemIn].smallSprite;
                ItemsButtons[itemIn].isEnabled = true;
            }
            else
            {
                ItemsUiSprites[itemIn].sprite2D = null;
                ItemsButtons[itemIn].isEnabled = false;
            }
        }

        //set the soldout states acordingly to the items acive at this turn
        for (int itemIn = 0; itemIn < mActiveItems.Length; itemIn++)
        {
            // Overlay priority for each filled slot: owned by any active player shows sold out,
            // otherwise unaffordable for the current player shows expensive, otherwise a narrative
            // item shows its marker, else no overlay. An owned item that is also too expensive
            // shows sold out.
            if (mActiveItems[itemIn] != null && mActiveItems[itemIn].smallSprite != null)
            {
                if(SomeoneHasItem(mActiveItems[itemIn].itemName))
                {
                    SoldOutSprites[itemIn].enabled = true;
                    SoldOutSprites[itemIn].sprite2D = SoldOutSprite;
                }
                else if(!IsMoneyEnoughForItem(mActiveItems[itemIn]))
                {
                    SoldOutSprites[itemIn].enabled = true;
                    SoldOutSprites[itemIn].sprite2D = ExpensiveSprite;
                }
                else if(IsNarrativeItem(mActiveItems[itemIn].itemName))
                {
                    SoldOutSprites[itemIn].enabled = true;
                    SoldOutSprites[itemIn].sprite2D = NarrativeItem;
                }
                else
                {
                    SoldOutSprites[itemIn].enabled = false;
                }
            }
        }
        // Set last, so a caller that polls AreShopItemsSet sees true only after every slot is
        // drawn.
        mShopItemsSetFlag = true;
    }

    /// <summary>
    /// Joins the indices with ';' and no trailing separator: {3, 7, 12} becomes "3;7;12" and an
    /// empty array becomes "".
    /// </summary>
    public string ConvertToOnlineString_ItemsAvailableIndices(int[] aItemsAvailableIndices)
    {
        string itemsAvailableString = string.Empty;
        for (int itemAvailableIn = 0; itemAvailableIn < aItemsAvailableIndices.Length; itemAvailableIn++)
        {
            itemsAvailableString += aItemsAvailableIndices[itemAvailableIn];

            if (itemAvailableIn < aItemsAvailableIndices.Length - 1)
            {
                itemsAvailableString += ";";
            }
        }
        return itemsAvailableString;
    }

    public int[] ParseOnlineString_ItemsAvailableIndices(string aStringList)
    {
        //Parse the string with a delimiter into necessary classes again
        List<int> itemsAvailableList = new List<int>();
        char delimiter = ';';
        // Split keeps empty pieces, so "3;;12" yields three parts and "" yields one empty part.
        string[] itemsAvailable = aStringList.Split(delimiter);

        for (int itemAvailable = 0; itemAvailable < itemsAvailable.Length; itemAvailable++)
        {
            // Empty parts become index 0: "3;;12" parses to {3, 0, 12} and "" to {0}. Any
            // non-numeric part makes Int32.Parse throw.
            if (itemsAvailable[itemAvailable] != string.Empty && itemsAvailable[itemAvailable] != null)
            {
                itemsAvailableList.Add(Int32.Parse(itemsAvailable[itemAvailable]));
            }
            else
            {
                itemsAvailableList.Add(0); //we just add the first item
            }
        }


        int[] itemsAvailableIndices = new int[itemsAvailableList.Count];
        for (int itemAvailableIn = 0; itemAvailableIn < itemsAvailableList.Count; itemAvailableIn++)
        {
            itemsAvailableIndices[itemAvailableIn] = itemsAvailableList[itemAvailableIn];
        }
        return itemsAvailableIndices;
    }

    /// <summary>
    /// Polled together with ResetShopItemsSetFlag so a caller can tell when a new stock has been
    /// drawn.
    /// </summary>
    public bool AreShopItemsSet()
    {
        return mShopItemsSetFlag;
    }

    public void ResetShopItemsSetFlag()
    {
        mShopItemsSetFlag = false;
    }

    //Used to check whether to announce that the object is SOLD OUT or not
    private bool IsItemUnavailableForCurrentPlayer(CItemSprites aItem)
    {
        // Only ownership and money block a purchase; a narrative marker is shown as an overlay but
        // does not stop the item being bought.
        return (SomeoneHasItem(aItem.itemName) || !IsMoneyEnoughForItem(aItem));
    }

    private bool SomeoneHasItem(string aItemName)
    {
        // Checks every active player, the current one included, so an item owned by anyone counts
        // as sold out.
        for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; ++i)
        {
            if (GameManager.Instance.DoesPlayerHaveItem(GameManager.Instance.ActivePlayers[i], aItemName))
            {
                return true;
            }
        }
        return false;
    }

    private bool IsMoneyEnoughForItem(CItemSprites aItem)
    {
        // Always reads the current player's money, so overlays and purchase checks refer to
        // whoever is taking the turn.
        return (StatsManager.Instance.GetStatInt(GameManager.Instance.CurrentPlayerColor, EStat.Money) >= aItem.price);
    }

    /// <summary>
    /// Re-enables only filled slots, in the same way OnlineSetItemsAvailableInShop does;
    /// mActiveItems must already be set.
    /// </summary>
    public void EnableActiveItemsButtons()
    {
        for (int itemIn = 0; itemIn < mActiveItems.Length; itemIn++)
        {
            if (mActiveItems[itemIn] != null && mActiveItems[itemIn].smallSprite != null)
            {
                ItemsButtons[itemIn].isEnabled = true;
            }
            else
            {
                ItemsButtons[itemIn].isEnabled = false;
            }
        }

    }

    /// <summary>
    /// The list passed in is changed in place, so the ref keyword is not needed for the removals to
    /// reach the caller.
    /// </summary>
    private void ValidateItemsByTurnAlgorithm(ref List<CItemSprites> lItemsToCheck)
    {
        // Walks backwards so each RemoveAt leaves earlier indices valid; after a removal inside
        // the switch, the loop simply goes on to itemIn - 1.
        for (int itemIn = lItemsToCheck.Count-1; itemIn >= 0; itemIn--)
        {
            //If the items mustn't appear in the shop

            #region ShopKeeperItems LogicControl
            if (lItemsToCheck[itemIn].itemName == "nobletitle"
                    || lItemsToCheck[itemIn].itemName == "slave"
                    || lItemsToCheck[itemIn].itemName == "wall"
                    || lItemsToCheck[itemIn].itemName == "clash"
                    || lItemsToCheck[itemIn].itemName == "spork"
                    || lItemsToCheck[itemIn].itemName == "map"
                    || lItemsToCheck[itemIn].itemName == "hipster")  //Added due to "stagnation" state on end of locked item queue
            {
                lItemsToCheck.RemoveAt(itemIn);
                continue;
            }


            //If the items have a visiting turn restriction
            switch (GeneralManager.Instance.CurrentGameMode)
            {
                // Short single and regular multi modes: the first pair of items is offered up to
                // turn 2, the six-item group up to turn 4, and the last group from turn 2 onward.
                // At turn 3 the first pair is gone and the six-item group is still offered.
                case EGameMode.SingleShort:
                case EGameMode.MultiRegular:
                    if (lItemsToCheck[itemIn].itemName == "illuminati"
                        || lItemsToCheck[itemIn].itemName == "floppy")
                    {
                        if (GameManager.Instance.CurrentTurn > 2)
                        {
                            lItemsToCheck.RemoveAt(itemIn);
                        }
                    }
                    else if (lItemsToCheck[itemIn].itemName == "fanfic"
                             || lItemsToCheck[itemIn].itemName == "corpse"
                             || lItemsToCheck[itemIn].itemName == "blanket"
                             || lItemsToCheck[itemIn].itemName == "resurrect"
                             || lItemsToCheck[itemIn].itemName == "card"
                             || lItemsToCheck[itemIn].itemName == "darklord")
                    {
                        if (GameManager.Instance.CurrentTurn > 4) //adding illuminati trail turns
                        {
                            lItemsToCheck.RemoveAt(itemIn);
                        }
                    }
                    else if (lItemsToCheck[itemIn].itemName == "cocaine"
                            || lItemsToCheck[itemIn].itemName == "nobletitle"
                            || lItemsToCheck[itemIn].itemName == "penguin"
                            || lItemsToCheck[itemIn].itemName == "slave"
                            || lItemsToCheck[itemIn].itemName == "tampon")
                    {
                        if (GameManager.Instance.CurrentTurn < 2)
                        {
                            lItemsToCheck.RemoveAt(itemIn);
                        }
                    }
                    break;
                // Multi short never offers the first pair, offers the six-item group only on turns
                // up to 1, and the last group from turn 2.
                case EGameMode.MultiShort:
                    if (lItemsToCheck[itemIn].itemName == "illuminati"
                            || lItemsToCheck[itemIn].itemName == "floppy")
                    {
                        lItemsToCheck.RemoveAt(itemIn);
                    }
                    else if (lItemsToCheck[itemIn].itemName == "fanfic"
                             || lItemsToCheck[itemIn].itemName == "corpse"
                             || lItemsToCheck[itemIn].itemName == "blanket"
                             || lItemsToCheck[itemIn].itemName == "resurrect"
                             || lItemsToCheck[itemIn].itemName == "card"
                             || lItemsToCheck[itemIn].itemName == "darklord")
                    {
                        if (GameManager.Instance.CurrentTurn > 1)  
                        {
                            lItemsToCheck.RemoveAt(itemIn);
                        }
                    }
                    else if (lItemsToCheck[itemIn].itemName == "cocaine"
                            || lItemsToCheck[itemIn].itemName == "nobletitle"
                            || lItemsToCheck[itemIn].itemName == "penguin"
                            || lItemsToCheck[itemIn].itemName == "slave"
                            || lItemsToCheck[itemIn].itemName == "tampon")
                    {
                        if (GameManager.Instance.CurrentTurn < 2)
                        {
                            lItemsToCheck.RemoveAt(itemIn);
                        }
                    }
                    break;
                // Single regular stretches the limits: first pair up to turn 9, six-item group up
                // to turn 11, last group from turn 3. At turn 10 only the first pair has been
                // removed. A game mode with no case here applies only the fixed exclusions above.
                case EGameMode.SingleRegular:
                    if (lItemsToCheck[itemIn].itemName == "illuminati"
                        || lItemsToCheck[itemIn].itemName == "floppy")
                    {
                        if (GameManager.Instance.CurrentTurn > 9) //adding illuminati trail turns
                        {
                            lItemsToCheck.RemoveAt(itemIn);
                        }
                    }
                    else if (lItemsToCheck[itemIn].itemName == "fanfic"
                             || lItemsToCheck[itemIn].itemName == "corpse"
                             || lItemsToCheck[itemIn].itemName == "blanket"
                             || lItemsToCheck[itemIn].itemName == "resurrect"
                             || lItemsToCheck[itemIn].itemName == "card"
                             || lItemsToCheck[itemIn].itemName == "darklord")
                    {
                        if (GameManager.Instance.CurrentTurn > 11) //adding illuminati trail turns
                        {
                            lItemsToCheck.RemoveAt(itemIn);
                        }
                    }
                    else if (lItemsToCheck[itemIn].itemName == "cocaine"
                            || lItemsToCheck[itemIn].itemName == "nobletitle"
                            || lItemsToCheck[itemIn].itemName == "penguin"
                            || lItemsToCheck[itemIn].itemName == "slave"
                            || lItemsToCheck[itemIn].itemName == "tampon")
                    {
                        if (GameManager.Instance.CurrentTurn < 3)
                        {
                            lItemsToCheck.RemoveAt(itemIn);
                        }
                    }
                    break;

            }
            #endregion
        }
    }

    public bool IsNarrativeItem(string aItemName)
    {
        // Upper-casing makes the check ignore case, so "Fanfic" and "FANFIC" both match; a null
        // name throws here.
        aItemName = aItemName.ToUpper();
        return (aItemName == "ILLUMINATI" || aItemName == "DARKLORD" || aItemName == "FANFIC" || aItemName == "CORPSE" || aItemName == "FLOPPY"
                    || aItemName == "BLANKET" || aItemName == "CARD" || aItemName == "RESURRECT" || aItemName == "WALL" || aItemName == "CLASH");
    }

    public void SetSelectedItem(GameObject aItemGO)
    {
        // The slot index is the integer formed by the button object's name from character 4
        // onward, so button names must keep that layout, and the index is stored before it is
        // checked.
        mSelectedIntemIndex = Int32.Parse(aItemGO.name.Substring(4)); // ITEM_00, ITEM_XX

        if (mActiveItems[mSelectedIntemIndex] == null || mActiveItems[mSelectedIntemIndex].smallSprite == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Selecting non existing item", true, false);
            SetSelectedItemNone();
            return;
        }

        // Shows the large picture and the price as "$" plus the number, so a price of 15 reads
        // "$15".
        LargeItemSprite.sprite2D = mActiveItems[mSelectedIntemIndex].bigSprite;

        ItemPriceSprite.enabled = true;
        ItemPriceLabel.text = "$" + mActiveItems[mSelectedIntemIndex].price.ToString();

        // Passes the ItemDescription type so the name label shows the item's narrative name for
        // the slot that was just stored.
        SetShopkeeperDialogue(mActiveItems[mSelectedIntemIndex].narrariveDescription[GeneralManager.Instance.GameLanguage],
                              mActiveItems[mSelectedIntemIndex].shopkeeperMood, EShopDialogueType.ItemDescription);

    }
    
    public void SetSelectedItemNone()
    {
        // -1 is the shared "none" value read by HasAnItemSelected and by the Purchased branch of
        // SetShopkeeperDialogue.
        mSelectedIntemIndex = -1;
        LargeItemSprite.sprite2D = null;
        ItemInfoNameLabel.text = string.Empty;
        ItemInfoDescriptionLabel.text = string.Empty;
        mShopTextTypewriter.ResetToEmpty();
        ItemPriceLabel.text = string.Empty;
        ItemPriceSprite.enabled = false;
    }

    public void ConfirmSelectedItem(GameObject aItemGO)
    {
        // The online input lock is notified before any check, so even an early return below has
        // already reached that point.
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
        }

        // Parsed the same way as in SetSelectedItem; a press on a slot other than the selected one
        // is logged and ignored, which filters out double presses.
        int indexFromList = Int32.Parse(aItemGO.name.Substring(4));

        //double press / stack issue
        if (indexFromList != mSelectedIntemIndex)
        {
            GeneralManager.Instance.LogToFileOrConsole("Inconsistent item selected!", false, true);
            return;
        }
        

        // A missing item leads to leaving the shop, so the turn can still move on.
        if (mActiveItems[indexFromList] == null || mActiveItems[indexFromList].smallSprite == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Purchasing non existing item", true, false);
            ExitShopWithoutBuying();
            return;
        }

        // Unavailable items only play a sound; the shop stays open and nothing changes.
        if (IsItemUnavailableForCurrentPlayer(mActiveItems[indexFromList]))
        {
            AudioController.Play("Game_TryBuyUnavailableItem");
            return;
        }
        
        // The item is granted before money is deducted; both use the current player's colour.
        GameManager.Instance.SetPlayerGotItem(GameManager.Instance.CurrentPlayerColor, mActiveItems[indexFromList].itemName, mActiveItems[indexFromList].smallSprite);
        
        AudioController.Play("Game_BuyItem");

        // Random.value lies in 0..1 and each quarter picks one thank-you clip: 0.6 falls in the
        // third band and plays the refunds line.
        float indexRand = UnityEngine.Random.value;
        if (indexRand < 0.25f)
        {
            AudioController.Play("SK_thanks");
        }
        else if (indexRand < 0.5f)
        {
            AudioController.Play("SK_gator");
        }
        else if (indexRand < 0.75f)
        {
            AudioController.Play("SK_refunds");
        }
        else
        {
            AudioController.Play("SK_cya");
        }

        // Subtracts the item's price from Money.
        StatsManager.Instance.DecreaseStat(GameManager.Instance.CurrentPlayerColor, EStat.Money, mActiveItems[indexFromList].price, true);

        //Core Graphical updates related with this purchase
        MapNavigation.Instance.SetCurrentPlayerShopCash();

        MapNavigation.Instance.SetShopWaitingForAction(true, true);   // go to map

        // mSelectedIntemIndex is still set here, so the Purchased branch writes the
        // player-coloured purchase prefix and the item name into the name label.
        SetShopkeeperDialogue(GetByeDialogue(), "hello", EShopDialogueType.Purchased, false);
    }

    public void ExitShopWithoutBuying()
    {
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
        }

        mSelectedIntemIndex = -1; //Tempered to avoid replacement with random item selected

        // Each exit without buying adds to the player's failed-visit count, which the dialogue
        // choice below reads.
        GameManager.Instance.RegisterUnsuccesfullShopVisitForPlayer(GameManager.Instance.CurrentPlayerColor);

        // Three roughly equal bands of Random.value pick the shopkeeper's exit sound: below 0.33,
        // below 0.66, and the rest.
        float indexRand = UnityEngine.Random.value;
        if (indexRand < 0.33f)
        {
            AudioController.Play("SKex_annoyed");
        }
        else if (indexRand < 0.66f)
        {
            AudioController.Play("SKex_distracted");
        }
        else
        {
            AudioController.Play("SKex_eyeroll");
        }

        MapNavigation.Instance.SetShopWaitingForAction(true, true);   // go to map

        // Once the failed-visit count reaches the GameConstants threshold, the reserved last
        // Nothings line is used instead of a random one.
        if (GameManager.Instance.GetUnsuccesfullShopVisitsForPlayer(GameManager.Instance.CurrentPlayerColor) >= GameConstants.SecretEnding_Shopkeeper_UnsuccesfulShopVisitsRequired)
        {
            SetShopkeeperDialogue(GetFinalNothingDialogue(), "disgust", EShopDialogueType.ExitWithoutBuying);
        }
        else
        {
            SetShopkeeperDialogue(GetNothingDialogue(), "disgust", EShopDialogueType.ExitWithoutBuying);
        }
    }
    
    /// <summary>
    /// True for any index other than -1, so it reports stored selections even when the slot is
    /// empty.
    /// </summary>
    public bool HasAnItemSelected()
    {
        return !(mSelectedIntemIndex == -1);
    }

    public GameObject GetFirstItemButtonGO()
    {
        // Returns the grandparent of slot 0's sprite, so the slot hierarchy must keep the sprite
        // two levels below the object returned.
        return ItemsUiSprites[0].transform.parent.parent.gameObject;
    }

    /// <summary>
    /// Selects a random slot that is filled, has its button enabled and is affordable and unowned,
    /// and returns its button's first child, or null if no slot qualifies.
    /// </summary>
    public GameObject GetRandomItemButtonGO()
    {
        //shuffle items order
        List<int> shuffleIndexList = new List<int>();
        // Shuffles the slot numbers 0..19 with the same Fisher–Yates steps as
        // CalculateItemsAvailable, so every valid slot is equally likely to be found first.
        for (int i = 0; i < 20; i++)
        {
            shuffleIndexList.Add(i);
        }

        int n = shuffleIndexList.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            int swappedIndex = shuffleIndexList[k];
            shuffleIndexList[k] = shuffleIndexList[n];
            shuffleIndexList[n] = swappedIndex;
        }

        // mActiveItems must already be set; its fixed length of 20 matches the shuffled list.
        for (int itemIn = 0; itemIn < mActiveItems.Length; itemIn++)
        {
            if (mActiveItems[shuffleIndexList[itemIn]] != null && mActiveItems[shuffleIndexList[itemIn]].smallSprite != null)
            {
                if (ItemsButtons[shuffleIndexList[itemIn]].isEnabled && !IsItemUnavailableForCurrentPlayer(mActiveItems[shuffleIndexList[itemIn]]))
                {
                    // The button's first child carries the name the index is parsed from, and
                    // storing it here makes a later ConfirmSelectedItem on that child pass its
                    // selection check; picture and price labels are not updated.
                    GameObject itemButton = ItemsButtons[shuffleIndexList[itemIn]].transform.GetChild(0).gameObject;
                    mSelectedIntemIndex = Int32.Parse(itemButton.name.Substring(4)); // ITEM_00, ITEM_XX
                    return itemButton;
                }
                
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the name label according to the dialogue type, switches the shopkeeper's face, then
    /// types out the line, either at once or after a short delay.
    /// </summary>
    public void SetShopkeeperDialogue(string aDialogueLine, string aShopkeeperMood, EShopDialogueType aShopDialogueType, bool aTextDelayed = false)
    {
        // ItemDescription reads mActiveItems at mSelectedIntemIndex, so a slot must be selected
        // first; Purchased skips the label when the index is -1.
        switch (aShopDialogueType)
        {
            case EShopDialogueType.ExitWithoutBuying:
            case EShopDialogueType.Greeting:
                ItemInfoNameLabel.text = string.Empty;
                break;
            case EShopDialogueType.ItemDescription:
                if (mActiveItems[mSelectedIntemIndex] != null && mActiveItems[mSelectedIntemIndex].smallSprite != null)
                {
                    ItemInfoNameLabel.text = mActiveItems[mSelectedIntemIndex].narrativeName[GeneralManager.Instance.GameLanguage];
                }
                else
                {
                    GeneralManager.Instance.LogToFileOrConsole("ERROR. Non existing item", true, false);
                    ItemInfoNameLabel.text = string.Empty;
                }
                break;
            case EShopDialogueType.Purchased:
                if (mSelectedIntemIndex >= 0)    // In case of an empty fridge
                {
                    if (mActiveItems[mSelectedIntemIndex] != null && mActiveItems[mSelectedIntemIndex].smallSprite != null)
                    {
                        ItemInfoNameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.CurrentPlayerColor)
                                        + mPurchasedString
                                        + " [-]"
                                        + mActiveItems[mSelectedIntemIndex].narrativeName[GeneralManager.Instance.GameLanguage];
                    }
                    else
                    {
                        GeneralManager.Instance.LogToFileOrConsole("ERROR. Non existing item", true, false);
                        ItemInfoNameLabel.text = string.Empty;
                    }
                }
                break;
        }

        // An unknown mood is logged and keeps whatever face was shown before.
        if (mShopkeeperSpritesDict.ContainsKey(aShopkeeperMood))
        {
            ShopkeeperUiSprite.sprite2D = mShopkeeperSpritesDict[aShopkeeperMood];
        }
        else
        {
            GeneralManager.Instance.LogToFileOrConsole("Error! Shopkeeper mood unkown! " + aShopkeeperMood, false, true);
        }

        // Completes any line still being typed and clears the delay flag before the new line
        // replaces it.
        mWaitingDelay = false;
        mShopTextTypewriter.Finish();


        // The line is passed by ref, so the tag-processed text is what gets shown.
        EventManager.Instance.ProcessTextTagsPatterns(ref aDialogueLine);

        // Immediate lines start typing now; delayed ones go through the coroutine.
        if (!aTextDelayed)
        {
            ItemInfoDescriptionLabel.text = aDialogueLine;
            mShopTextTypewriter.ResetToBeginningAndPlay();
        }
        else
        {
            // Stopping by string name works only for coroutines started by string, so both calls
            // use the name; a pending delayed line is dropped and only the newest one appears.
            StopCoroutine("CoTypewriteTextDelayed");
            StartCoroutine("CoTypewriteTextDelayed", aDialogueLine);
        }

    }

    public string GetGreetingDialogue()
    {
        // The key is stored in PlayerPrefs, so entry 0 is heard once per saved profile and not
        // once per run.
        if (!PlayerPrefs.HasKey("VisitedShop"))
        {
            //First time greeting
            PlayerPrefs.SetInt("VisitedShop", 1);
            return Greetings[0][GeneralManager.Instance.GameLanguage];
        }
        else
        {
            //Assure no repetitions on the same run
            List<int> possibleGreetingsIndices = new List<int>();
            // Later visits draw from entries 1 and up that this run has not used. With 4
            // greetings, entries 1, 2 and 3 come in random order, then repeats begin.
            for (int greetingIn = 1; greetingIn < Greetings.Length; greetingIn++)
            {
                if (mGreetingsOccurredInThisRun.Contains(greetingIn))
                {
                    continue;
                }
                possibleGreetingsIndices.Add(greetingIn);
            }

            // Once every entry has been used, the fallback picks any entry from 1 up, repeats
            // allowed.
            if (possibleGreetingsIndices.Count > 0)
            {
                //Defualt, some random greet is played
                int greetingIndex = possibleGreetingsIndices[UnityEngine.Random.Range(0, possibleGreetingsIndices.Count)];
                mGreetingsOccurredInThisRun.Add(greetingIndex);
                return Greetings[greetingIndex][GeneralManager.Instance.GameLanguage];
            }

            //In case there are more player visits than greets possible. Essentially a verification in case new localized greatsing are not set.
            return Greetings[UnityEngine.Random.Range(1, Greetings.Length)][GeneralManager.Instance.GameLanguage];
        }

    }

    public string GetByeDialogue()
    {
        //Assure no repetitions on the same run
        List<int> possibleByesIndices = new List<int>();
        // Unlike greetings, every bye entry, index 0 included, can be picked.
        for (int byeIn = 0; byeIn < Byes.Length; byeIn++)
        {
            if (mByesOccurredInThisRun.Contains(byeIn))
            {
                continue;
            }
            possibleByesIndices.Add(byeIn);
        }

        if (possibleByesIndices.Count > 0)
        {
            //Defualt, some random greet is played
            int byeIndex = possibleByesIndices[UnityEngine.Random.Range(0, possibleByesIndices.Count)];
            mByesOccurredInThisRun.Add(byeIndex);
            return Byes[byeIndex][GeneralManager.Instance.GameLanguage];
        }

        //In case there are more player visits than greets possible. Essentially a verification in case new localized greatsing are not set.
        return Byes[UnityEngine.Random.Range(0, Byes.Length)][GeneralManager.Instance.GameLanguage];
    }

    public string GetNothingDialogue()
    {
        //Assure no repetitions on the same run
        List<int> possibleNothingsIndices = new List<int>();
        // Stops before the last entry, which is kept for GetFinalNothingDialogue. With 5 entries,
        // 0..3 are regular and 4 is final; the fallback range also excludes it.
        for (int noneIn = 0; noneIn < Nothings.Length - 1; noneIn++)
        {
            if (mNothingsOccurredInThisRun.Contains(noneIn))
            {
                continue;
            }
            possibleNothingsIndices.Add(noneIn);
        }

        if (possibleNothingsIndices.Count > 0)
        {
            //Defualt, some random greet is played
            int noneIndex = possibleNothingsIndices[UnityEngine.Random.Range(0, possibleNothingsIndices.Count)];
            mNothingsOccurredInThisRun.Add(noneIndex);
            return Nothings[noneIndex][GeneralManager.Instance.GameLanguage];
        }

        //In case there are more player visits than greets possible. Essentially a verification in case new localized greatsing are not set.
        return Nothings[UnityEngine.Random.Range(0, Nothings.Length - 1)][GeneralManager.Instance.GameLanguage];
    }

    public string GetFinalNothingDialogue()
    {
        //Overhead free function layer, final no dialogue always the same, it just exists to be more clear in the code when called
        return Nothings[Nothings.Length - 1][GeneralManager.Instance.GameLanguage];
    }

    #endregion

    #region Stat Feedback Functions

    /// <summary>
    /// Short form: a rising, stat-increase effect at reference 0 with no offset.
    /// </summary>
    public void ActivateStatFeedbackFx(EStat aStat)
    {
        ActivateStatFeedbackFx(aStat, EStatFxType.GoUp, true, 0);
    }

    /// <summary>
    /// Picks a pooled sprite for the effect type, sets its picture from stat and direction, moves
    /// it to the chosen reference and restarts its tweens. The offsets are fractions of reference
    /// 0's width.
    /// </summary>
    public void ActivateStatFeedbackFx(EStat aStat, EStatFxType aStatFxType, bool aIncresingStat, int aStatFxReferenceIndex = 0, float aVariationX = 0, float aVariationY = 0)
    {
        // A reference index past the end silently does nothing, so callers may ask for references
        // that a layout lacks.
        if (StatFeedbackReferences == null || aStatFxReferenceIndex >= StatFeedbackReferences.Length)
        {
            return;
        }

        UI2DSprite[] FxSprites = null;
        TweenScale[] TweenScales = null;
        TweenAlpha[] TweenAlphas = null;
        TweenPosition[][] TweenPositions = null;

        // Selects the pool group; an effect type without a pool ends the call below.
        switch (aStatFxType)
        {
            case EStatFxType.GoUp:
                FxSprites = StatFeedbackSprites_GoUp;
                TweenScales = StatFeedbackTweensScale_GoUp;
                TweenAlphas = StatFeedbackTweensAlpha_GoUp;
                TweenPositions = StatFeedbackTweensPos_GoUp;
                break;
            case EStatFxType.Vibrate:
                FxSprites = StatFeedbackSprites_Vibrate;
                TweenScales = StatFeedbackTweensScale_Vibrate;
                TweenAlphas = StatFeedbackTweensAlpha_Vibrate;
                TweenPositions = StatFeedbackTweensPos_Vibrate;
                break;
            case EStatFxType.Throw:
                FxSprites = StatFeedbackSprites_Throw;
                TweenScales = StatFeedbackTweensScale_Throw;
                TweenAlphas = StatFeedbackTweensAlpha_Throw;
                TweenPositions = StatFeedbackTweensPos_Throw;
                break;
        }

        if (FxSprites == null)
        {
            return; //nothing init or invalid type
        } 

        // Uses the first inactive pooled sprite when there is one.
        int selectedFx = -1;
        for (int pooledSpriteIn = 0; pooledSpriteIn < FxSprites.Length; pooledSpriteIn++)
        {
            if(!FxSprites[pooledSpriteIn].gameObject.activeInHierarchy)
            {
                selectedFx = pooledSpriteIn;
                break;
            }
        }
        // If every sprite is busy, the one whose alpha tween has the largest tweenFactor is
        // reused, which is the one furthest along. If all factors are 0, no effect plays.
        if (selectedFx == -1)
        {
            int favorableFx = -1;
            float minimumTweenFactor = 0;
            for (int alphaTweenIn = 0; alphaTweenIn < TweenAlphas.Length; alphaTweenIn++)
            {
                if (TweenAlphas[alphaTweenIn].tweenFactor > minimumTweenFactor)
                {
                    minimumTweenFactor = TweenAlphas[alphaTweenIn].tweenFactor;
                    favorableFx = alphaTweenIn;
                }
            }
            if (favorableFx == -1)
            {
                return; //No available Fx
            } 
            selectedFx = favorableFx;
        }

        //Sprite
        if (aIncresingStat)
        {
            // Stats not listed in these switches keep whatever picture the reused sprite had.
            switch (aStat)
            {
                case EStat.Smarts:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Good_Smarts;
                    break;
                case EStat.Boldness:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Good_Boldness;
                    break;
                case EStat.Creativity:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Good_Creativity;
                    break;
                case EStat.Charm:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Good_Charm;
                    break;
                case EStat.Fun:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Good_Fun;
                    break;
                case EStat.Money:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Good_Money;
                    break;
            }
        }
        else
        {
            switch (aStat)
            {
                case EStat.Smarts:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Bad_Smarts;
                    break;
                case EStat.Boldness:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Bad_Boldness;
                    break;
                case EStat.Creativity:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Bad_Creativity;
                    break;
                case EStat.Charm:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Bad_Charm;
                    break;
                case EStat.Fun:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Bad_Fun;
                    break;
                case EStat.Money:
                    FxSprites[selectedFx].sprite2D = SpriteStatFeedback_Bad_Money;
                    break;
            }
        }


        //Position & size
        FxSprites[selectedFx].width = StatFeedbackReferences[aStatFxReferenceIndex].width;
        FxSprites[selectedFx].height = StatFeedbackReferences[aStatFxReferenceIndex].height;

        // Size and world position are copied from the reference widget before the object is turned
        // off and on, so the restart happens at the new place.
        FxSprites[selectedFx].transform.position = StatFeedbackReferences[aStatFxReferenceIndex].transform.position;
        FxSprites[selectedFx].gameObject.SetActive(false);
        FxSprites[selectedFx].gameObject.SetActive(true);


        //Behaviours
        TweenScales[selectedFx].ResetAndPlayForward();
        // Scale and alpha restart before the position tweens are aimed, so all of them start
        // together.
        TweenAlphas[selectedFx].ResetAndPlayForward();
        for (int tweenPositionIn = 0; tweenPositionIn < TweenPositions[selectedFx].Length; tweenPositionIn++)
        {
            // Every position tween starts from the reference's local position, so the effect
            // appears on top of its anchor.
            TweenPositions[selectedFx][tweenPositionIn].from = StatFeedbackReferences[aStatFxReferenceIndex].transform.localPosition;

            // The offsets are scaled by reference 0's width, so with a width of 100, an offset of
            // 0.3 becomes 30 units and the spread follows the UI size. The scaled values are
            // stored back into the parameters, so each later pass through this loop scales them
            // again.
            if (aVariationX != 0 || aVariationY != 0)
            {
                float dynamicSizeFactor = StatFeedbackReferences[0].width;
                aVariationX *= dynamicSizeFactor;
                aVariationY *= dynamicSizeFactor;
            }

            switch (aStatFxType)
            {
                case EStatFxType.GoUp:
                    // GoUp keeps the reference's x plus offset and rises to the Up anchor's y plus
                    // offset.
                    TweenPositions[selectedFx][tweenPositionIn].to = new Vector3(StatFeedbackReferences[aStatFxReferenceIndex].transform.localPosition.x + aVariationX, StatFeedbackReferenceUp.transform.localPosition.y + aVariationY, 0);
                    break;
                case EStatFxType.Vibrate:
                    // On Vibrate sprites, a tween that ignores time scale only shifts 0.15 units
                    // to the right, which gives the shake; the other tweens fall to the Down
                    // anchor like Throw.
                    if (TweenPositions[selectedFx][tweenPositionIn].ignoreTimeScale)
                    {
                        TweenPositions[selectedFx][tweenPositionIn].to = StatFeedbackReferences[aStatFxReferenceIndex].transform.localPosition + (Vector3.right * 0.15f);
                    }
                    else
                    {
                        TweenPositions[selectedFx][tweenPositionIn].to = new Vector3(StatFeedbackReferences[aStatFxReferenceIndex].transform.localPosition.x + aVariationX, StatFeedbackReferenceDown.transform.localPosition.y + aVariationY, 0);
                    }
                    break;
                case EStatFxType.Throw:
                    TweenPositions[selectedFx][tweenPositionIn].to = new Vector3(StatFeedbackReferences[aStatFxReferenceIndex].transform.localPosition.x + aVariationX, StatFeedbackReferenceDown.transform.localPosition.y + aVariationY, 0);
                    break;
            }

            

            TweenPositions[selectedFx][tweenPositionIn].ResetAndPlayForward();
        }

        // Only Throw sprites are asked for a TweenRotation, so each Throw child needs one.
        if (aStatFxType == EStatFxType.Throw)
        {
            FxSprites[selectedFx].GetComponent<TweenRotation>().ResetAndPlayForward();
        }

    }

    public void ActivateLoveFeedbackFx()
    {

        // Always reuses GoUp slot 0, overriding any effect it is showing.
        StatFeedbackSprites_GoUp[0].sprite2D = SpriteFeedback_Heart;
        // Width is used for both sides, so the heart is square at half of reference 0's width: a
        // width of 80 gives 40 by 40.
        StatFeedbackSprites_GoUp[0].width = (int)(StatFeedbackReferences[0].width * 0.5f);
        StatFeedbackSprites_GoUp[0].height = (int)(StatFeedbackReferences[0].width * 0.5f);
        StatFeedbackSprites_GoUp[0].transform.position = StatFeedbackReferences[0].transform.position;
        StatFeedbackSprites_GoUp[0].gameObject.SetActive(false);
        StatFeedbackSprites_GoUp[0].gameObject.SetActive(true);

        //Behaviours
        StatFeedbackTweensScale_GoUp[0].ResetAndPlayForward();
        StatFeedbackTweensAlpha_GoUp[0].ResetAndPlayForward();
        // The position tween is restarted without new from/to values, so it plays the path last
        // set on that slot.
        StatFeedbackTweensPos_GoUp[0][0].ResetAndPlayForward();
    }

    public void CustomStatFeedbackFx_Throws(EStat aStat, int aStatFxReferenceIndex)
    {
        StartCoroutine(CoFxThrows(aStat, aStatFxReferenceIndex));
    }

    private IEnumerator CoFxThrows(EStat aStat, int aStatFxReferenceIndex)
    {
        // Fifteen falling stat-loss effects, each offset up to 0.4 of the reference width in x and
        // y, spaced 0.05–0.1 s apart, so a burst lasts roughly 0.75–1.5 s.
        for (int burstIn = 0; burstIn < 15; burstIn++)
        {
            ActivateStatFeedbackFx(aStat, EStatFxType.Throw, false, aStatFxReferenceIndex, UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(-0.4f, 0.4f));
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.1f));
        }
    }

    public void CustomStatFeedbackFx_Ups(EStat aStat, int aStatFxReferenceIndex = 0)
    {
        StartCoroutine(CoFxUps(aStat, aStatFxReferenceIndex));
    }

    private IEnumerator CoFxUps(EStat aStat, int aStatFxReferenceIndex)
    {
        // Eight rising effects with random x offsets and a fixed 0.5 y lift, spaced 0.1–0.2 s
        // apart.
        for (int burstIn = 0; burstIn < 8; burstIn++)
        {
            ActivateStatFeedbackFx(aStat, EStatFxType.GoUp, true, aStatFxReferenceIndex, UnityEngine.Random.Range(-0.3f, 0.3f), 0.5f);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
        }
    }

    /// <summary>
    /// Depends on the pools built in Start; calling it earlier finds the arrays unset.
    /// </summary>
    public void DisableAllStatFx()
    {
        for (int ii = 0; ii < StatFeedbackSprites_GoUp.Length; ii++)
        {
            StatFeedbackSprites_GoUp[ii].gameObject.SetActive(false);
        } 

        for (int ii = 0; ii < StatFeedbackSprites_Vibrate.Length; ii++)
        {
            StatFeedbackSprites_Vibrate[ii].gameObject.SetActive(false);
        }

        for (int ii = 0; ii < StatFeedbackSprites_Throw.Length; ii++)
        {
            StatFeedbackSprites_Throw[ii].gameObject.SetActive(false);
        }
    }

    #endregion

    #region Typewriter Direct Calls

    private IEnumerator CoTypewriteTextDelayed(string aDialogueLine)
    {
        // The flag makes FinishShopText ignore skip requests during the pause, so the text is not
        // finished before it has been set.
        mWaitingDelay = true;
        ItemInfoDescriptionLabel.text = string.Empty;
        mShopTextTypewriter.ResetToBeginning();

        // The label stays empty for half a second, then the line is set and typed from the start.
        yield return new WaitForSeconds(0.5f);

        ItemInfoDescriptionLabel.text = aDialogueLine;
        mShopTextTypewriter.ResetToBeginningAndPlay();
        mWaitingDelay = false;
    }

    /// <summary>
    /// Reports the typewriter's state; during a delayed start it reflects the empty label.
    /// </summary>
    public bool IsShopTextFinished()
    {
        return mShopTextTypewriter.IsTextFinished();
    }

    public void FinishShopText()
    {
        // Skipping is ignored while a delayed line is waiting; otherwise the current line is shown
        // in full at once.
        if (mWaitingDelay)
        {
            return;
        }
        mShopTextTypewriter.Finish();
    }

    #endregion
}
