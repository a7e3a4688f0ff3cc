// The scene setup for InGame_School: the school map and its turns (GameManager, MapNavigation, EventManager,
// ShopManager, StatsManager and the objects their code finds by name), and the NpcMapIcon prefab.
using System;
using System.Collections.Generic;
using NGameConstants;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each location name is spliced into object names, MapNavigation field names and method
        /// names, such as "GymSign", "MapGym" and "ConfirmLocationGym", so every entry must match
        /// those members exactly. The loop in BuildMap builds the locations in this order.
        /// </summary>
        static readonly string[] kLocations = { "Bathrooms", "Class", "Gym", "Auditorium", "Outdoors", "Library" };
        // The signs' order on the map, for key and pad navigation.
        static readonly string[] kSignsTopToBottom = { "Auditorium", "Class", "Library", "Outdoors", "Gym", "Bathrooms" };
        /// <summary>
        /// Four player colours. The count sets how many stat boxes and player icons are built, and
        /// each name goes into sprite field names such as "GymRed". Lower-cased, it gives the icon
        /// sprite name, for example "player_icon_red".
        /// </summary>
        static readonly string[] kColours = { "Blue", "Green", "Red", "Yellow" };
        /// <summary>
        /// The order here is the index order of ShopkeeperMoodSprites. Every Mood value in
        /// kShopItems is one of these six names.
        /// </summary>
        static readonly string[] kMoods = { "hello", "disgust", "happy", "sad", "angry", "wink" };

        // The shop's stock: the items the game's code names (effects in GameManager.SetPlayerGotItem, narrative items and
        // turn rules in ShopManager), lower-case as ShopManager compares them: name, price, the shopkeeper's mood for it,
        // its shown name and its description (placeholders). nobletitle, slave and hipster never show (turn rules).
        static readonly (string Name, int Price, string Mood, string Title, string Text)[] kShopItems =
        {
            ("creativity", 4, "happy", "Creativity", "Makes you more creative."),
            ("glasses", 4, "wink", "Glasses", "Makes you more fun."),
            ("latin", 4, "hello", "Latin", "Makes you more charming."),
            ("russiannovel", 4, "sad", "Russian novel", "Makes you smarter."),
            ("tattoo", 4, "angry", "Tattoo", "Makes you bolder."),
            ("prmanager", 15, "wink", "PR manager", "Everyone likes you a bit more. Far too dear for most."),
            ("cocaine", 3, "disgust", "Cocaine", "Bolder and more fun, much less smart."),
            ("nobletitle", 20, "happy", "Noble title", "Very charming, less fun and bold."),
            ("slave", 20, "disgust", "Slave", "Bolder and more fun, much less charming."),
            ("penguin", 6, "happy", "Penguin", "Fun, charming, a bit creative and bold; much less smart."),
            ("tampon", 1, "disgust", "Tampon", "Less charming and less smart."),
            ("illuminati", 9, "wink", "Illuminati", "A story item."),
            ("darklord", 3, "angry", "Dark lord", "A story item."),
            ("fanfic", 2, "happy", "Fan fiction", "A story item."),
            ("corpse", 3, "sad", "Corpse", "A story item."),
            ("floppy", 2, "hello", "Floppy disk", "A story item."),
            ("blanket", 2, "sad", "Blanket", "A story item."),
            ("card", 3, "hello", "Card", "A story item."),
            ("resurrect", 5, "angry", "Resurrection", "A story item."),
            ("hipster", 3, "hello", "Hipster", "Out of fashion this year."),
        };

        /// <summary>
        /// Hands the host a builder for the scene and a factory for the map icon prefab, each under
        /// the name the host is asked for.
        /// </summary>
        static partial void RegisterInGame()
        {
            EngineHost.RegisterScene("InGame_School", BuildInGameSchool);
            EngineHost.RegisterPrefab("Prefabs/NpcMapIcon", () => SpritePrefab("NpcMapIcon"));
        }

        /// <summary>
        /// The order matters. MapNavigation must exist before BuildMap, BuildShop and
        /// BuildPlayerOrder, because they fill its fields. The blank removal must come after every
        /// field has been pointed at its built part, and the root is activated last.
        /// </summary>
        static void BuildInGameSchool()
        {
            GameObject lRoot = UiRoot();
            lRoot.name = "InGame";
            Add<Camera>(Child(lRoot, "Camera"));

            GameManager lGame = BuildGameManager(lRoot);
            BuildTurnBanners(lRoot);
            MapNavigation lMap = Add<MapNavigation>(Child(lRoot, "MapNavigation"));
            BuildMap(lRoot, lMap);
            // BuildShop puts the shop container under the map object and ShopManager under the map
            // object's parent, which is lRoot.
            ShopManager lShop = BuildShop(lMap);
            BuildPlayerOrder(lMap);
            BuildStats(lRoot);

            GameObject lBlur = Child(lRoot, "BlurBackground");
            Add<Camera>(lBlur);
            Add<BlurBackground>(lBlur);
            GameObject lPause = Child(lRoot, "PauseHelper");
            // PausePanel is used straight after Add, so it must already hold an object; here it
            // only starts hidden.
            Add<PauseHelper>(lPause).PausePanel.SetActive(false);
            AlternateOutfitsLoader lOutfits = Add<AlternateOutfitsLoader>(Child(lRoot, "AlternateOutfitsLoader"));
            // Eighteen sprites, three per NPC (see OutfitSprites).
            lOutfits.AlternateOutfitsSprites = OutfitSprites();

            EventManager lEvents = AddEventManager(lRoot);
            // The "next" arrow of the event text, which the end of a standard event hides.
            TypewriterEffect lEventTypewriter = lEvents.EventTextLabel.GetComponent<TypewriterEffect>();
            // The check keeps an icon that is already set, so a second icon is built only when the
            // field is empty.
            if (lEventTypewriter.NextIcon == null)
                lEventTypewriter.NextIcon = Add<UI2DSprite>(Child(lEvents.EventTextLabel.gameObject, "NextIcon"));
            BuildInGameEndParts(lRoot);
            // Only these three components are cleaned. Running this earlier would keep the blanks,
            // because the fields would still point at them.
            DropReplacedBlanks(lMap);
            DropReplacedBlanks(lShop);
            DropReplacedBlanks(lGame);
            Activate(lRoot);
        }

        /// <summary>
        /// Removes the blank objects that the field filling left on a component's object for fields the setup then
        /// pointed at built parts, so that finding an object by name (GameObject.Find, a script's `click`) gets the built one.
        /// </summary>
        static void DropReplacedBlanks(Component aOwner)
        {
            // lKept holds the objects that some field still references; lFields holds every field
            // name of the component's type.
            HashSet<GameObject> lKept = new HashSet<GameObject>();
            HashSet<string> lFields = new HashSet<string>();
            // GetType().GetFields with NonPublic returns the public fields of the whole type
            // chain, but not the private fields of base classes.
            foreach (System.Reflection.FieldInfo lField in aOwner.GetType().GetFields(System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                lFields.Add(lField.Name);
                object lValue = lField.GetValue(aOwner);
                // Unity's bool conversion is false for destroyed objects as well as null, so a
                // field pointing at a destroyed part keeps nothing alive.
                if (lValue is Component lComponent && lComponent) lKept.Add(lComponent.gameObject);
                else if (lValue is GameObject lObject && lObject) lKept.Add(lObject);
            }
            List<GameObject> lBlanks = new List<GameObject>();
            // Only direct children are checked. A child is a blank when its name equals a field
            // name and no field references it. For example, MapNavigation's built "ShopContainer"
            // is kept, while an unreferenced child with that name is dropped.
            foreach (Transform lChild in aOwner.transform)
                if (lFields.Contains(lChild.name) && !lKept.Contains(lChild.gameObject)) lBlanks.Add(lChild.gameObject);
            // Destroying happens after the scan, because removing children while enumerating the
            // transform would change the enumeration under the loop.
            foreach (GameObject lBlank in lBlanks) UnityEngine.Object.DestroyImmediate(lBlank);
        }

        /// <summary>
        /// The list is filled NPC by NPC with variants 01 to 03. The sprite for NPC k (from 0),
        /// variant v, sits at index 3k+v-1; for example "npc_vera_02_default" is at index 4.
        /// </summary>
        static Sprite[] OutfitSprites()
        {
            string[] lNpcs = { "polly", "vera", "liam", "damien", "scott", "miranda" };
            List<Sprite> lSprites = new List<Sprite>();
            foreach (string lNpc in lNpcs)
                for (int i = 1; i <= 3; i++) lSprites.Add(Sprite.Create("npc_" + lNpc + "_0" + i + "_default"));
            return lSprites.ToArray();
        }

        // GameManager with its roadmap (frames with TurnIcon/time children, lines) and the cheat-sheet roadmap.
        static GameManager BuildGameManager(GameObject aRoot)
        {
            GameObject lObject = Child(aRoot, "GameManager");
            GameManager lGame = Add<GameManager>(lObject);
            GameObject lRoadmap = Child(lObject, "TurnRoadmap");
            // The fade tween sits on the roadmap object itself, so it acts on all its frames and
            // lines together.
            lGame.TurnRoadmapTweenA = Tween<TweenAlpha>(lRoadmap);
            lGame.TurnRoadmapArrow = Add<UI2DSprite>(Child(lRoadmap, "TurnRoadmapArrow"));
            // The arrow's position tween is added but not stored in a field here.
            Tween<TweenPosition>(lGame.TurnRoadmapArrow.gameObject);
            // The main roadmap gets colour tweens. The cheat-sheet copy gets none and hangs
            // directly under the GameManager object, not under TurnRoadmap.
            lGame.TurnRoadmapSpritesParent = RoadmapFrames(lRoadmap, "TurnRoadmapSprites", true);
            lGame.TurnRoadmapLinesParent = RoadmapLines(lRoadmap, "TurnRoadmapLines", true);
            lGame.CheatSheetTurnRoadmapSpritesParent = RoadmapFrames(lObject, "CheatSheetTurnRoadmapSprites", false);
            lGame.CheatSheetTurnRoadmapLinesParent = RoadmapLines(lObject, "CheatSheetTurnRoadmapLines", false);
            lGame.Turn_School = Sprite.Create("Turn_School");
            lGame.Turn_Cafeteria = Sprite.Create("Turn_Cafeteria");
            lGame.Turn_Weekend = Sprite.Create("Turn_Weekend");
            lGame.Turn_Prom = Sprite.Create("Turn_Prom");
            lGame.Turn_Time_Morning = Sprite.Create("Turn_Time_Morning");
            lGame.Turn_Time_Noon = Sprite.Create("Turn_Time_Noon");
            lGame.Turn_Time_Evening = Sprite.Create("Turn_Time_Evening");
            lGame.Turn_Time_Night = Sprite.Create("Turn_Time_Night");
            return lGame;
        }

        // Twenty roadmap cells (the longest game has 18 turns and the prom).
        static GameObject RoadmapFrames(GameObject aParent, string aName, bool aTweens)
        {
            GameObject lParent = Child(aParent, aName);
            // The cells are named Turn0 to Turn19. Each is a frame sprite with a TurnIcon child,
            // which has a "time" child, and every cell starts hidden.
            for (int i = 0; i < 20; i++)
            {
                GameObject lFrame = Child(lParent, "Turn" + i);
                Add<UI2DSprite>(lFrame);
                GameObject lIcon = Child(lFrame, "TurnIcon");
                Add<UI2DSprite>(lIcon);
                GameObject lTime = Child(lIcon, "time");
                Add<UI2DSprite>(lTime);
                if (aTweens)
                {
                    Tween<TweenColor>(lFrame);
                    Tween<TweenColor>(lIcon);
                    Tween<TweenColor>(lTime);
                }
                lFrame.SetActive(false);
            }
            return lParent;
        }

        static GameObject RoadmapLines(GameObject aParent, string aName, bool aTweens)
        {
            GameObject lParent = Child(aParent, aName);
            for (int i = 0; i < 20; i++)
            {
                GameObject lLine = Child(lParent, "Line" + i);
                // The line sprites cycle through three variants: i % 3 + 1 gives Line1, Line2,
                // Line3, Line1… so for example Line4 uses TurnRoadmap_Line2. Every line starts
                // hidden.
                Add<UI2DSprite>(lLine).sprite2D = Sprite.Create("TurnRoadmap_Line" + (i % 3 + 1));
                if (aTweens) Tween<TweenColor>(lLine);
                lLine.SetActive(false);
            }
            return lParent;
        }

        // The banners that GameManager.Start finds by name.
        static void BuildTurnBanners(GameObject aRoot)
        {
            GameObject lHud = Child(aRoot, "Hud");
            // The player label hangs directly under Hud, outside any banner.
            Label(lHud, "CurrentPlayerLabel");
            GameObject lPlayerTurn = Banner(lHud, "PlayerTurn");
            Label(lPlayerTurn, "PlayerTurnLabel");
            Banner(lHud, "GlobalTurnEnd");
            GameObject lGlobalTurn = Banner(lHud, "GlobalTurn");
            GlobalTurnTimeHelper lTime = Add<GlobalTurnTimeHelper>(lGlobalTurn);
            // One week object and one time-of-day object show at a time (SetTurn), none before the first round ends.
            lTime.Weeks = new GameObject[6];
            // Weeks[i] shows "Week " + (i + 1), so index 0 is week 1 and index 5 is week 6.
            for (int i = 0; i < lTime.Weeks.Length; i++) lTime.Weeks[i] = Label(lGlobalTurn, "Week" + (i + 1), "Week " + (i + 1)).gameObject;
            string[] lTimes = { "Morning", "Noon", "Evening" };
            lTime.TimeOfDay = new GameObject[lTimes.Length];
            // TimeOfDay has three entries in Morning, Noon, Evening order.
            for (int i = 0; i < lTimes.Length; i++) lTime.TimeOfDay[i] = Label(lGlobalTurn, "Time" + lTimes[i], lTimes[i]).gameObject;
            foreach (GameObject lObject in lTime.Weeks) lObject.SetActive(false);
            foreach (GameObject lObject in lTime.TimeOfDay) lObject.SetActive(false);
            Banner(lHud, "EndingTurn");
            Banner(lHud, "WeekendTurn");
        }

        /// <summary>
        /// The banner's sprite has the banner's own name. The sprite starts disabled and the
        /// position tween starts idle, so nothing shows until code turns them on.
        /// </summary>
        static GameObject Banner(GameObject aParent, string aName)
        {
            GameObject lBanner = Child(aParent, aName);
            UI2DSprite lSprite = Add<UI2DSprite>(lBanner);
            lSprite.sprite2D = Sprite.Create(aName);
            lSprite.enabled = false;
            Tween<TweenPosition>(lBanner);
            return lBanner;
        }

        /// <summary>
        /// Every tweener built by this setup starts disabled, so none plays when the scene
        /// activates. The caller gets it back to store or ignore.
        /// </summary>
        static T Tween<T>(GameObject aObject) where T : UITweener
        {
            T lTween = Add<T>(aObject);
            lTween.enabled = false;
            return lTween;
        }

        // The school map: background, signs with their triggers, positions, the cafeteria tables and player icons.
        static void BuildMap(GameObject aRoot, MapNavigation aMap)
        {
            GameObject lMap = Child(aRoot, "Map");
            Add<UI2DSprite>(Child(lMap, "BG_Map"));
            // TimeContainer holds the time-of-day label. LocationsContainer holds all six signs,
            // while the triggers and positions hang directly under Map.
            aMap.TimeContainer = Child(lMap, "TimeContainer");
            Label(aMap.TimeContainer, "TimeOfDayLabel");
            aMap.LocationsContainer = Child(lMap, "LocationsContainer");
            Child(lMap, "StartingPosition");
            foreach (string lLocation in kLocations)
            {
                GameObject lSign = Child(aMap.LocationsContainer, lLocation + "Sign");
                // Signs are created in kLocations order but placed by their index in
                // kSignsTopToBottom, 100 units apart. Auditorium (index 0) sits at y 0 and
                // Bathrooms (index 5) at y -500. A name absent from that list would get index -1,
                // which gives y +100.
                lSign.transform.localPosition = new Vector3(0f, -100f * Array.IndexOf(kSignsTopToBottom, lLocation), 0f);
                Add<UI2DSprite>(lSign);
                Add<BoxCollider>(lSign);
                Add<UIKeyNavigation>(lSign);
                UIButton lButton = Add<UIButton>(lSign);
                // EventDelegate binds by method name. A click on the Gym sign calls
                // ConfirmLocationGym and hovering calls SetLocationGym, so MapNavigation needs
                // both methods for every location.
                lButton.onClick.Add(new EventDelegate(aMap, "ConfirmLocation" + lLocation));
                Add<OnlineButton>(lSign);
                UIEventTrigger lTrigger = Add<UIEventTrigger>(lSign);
                lTrigger.onHoverOver.Add(new EventDelegate(aMap, "SetLocation" + lLocation));
                Add<BoxCollider>(Child(lMap, lLocation + "Trigger"));
                Child(lMap, lLocation + "Position");
                // Each location fills seven sprite fields; for Gym these are GymNone, GymBlue,
                // GymGreen, GymRed, GymYellow, MapGym and MapEveningGym. With the four extra
                // fields below, that makes 46 in all.
                SetMapSprite(aMap, lLocation + "None");
                foreach (string lColour in kColours) SetMapSprite(aMap, lLocation + lColour);
                SetMapSprite(aMap, "Map" + lLocation);
                SetMapSprite(aMap, "MapEvening" + lLocation);
            }
            // These four sprites belong to no single location: the empty, evening-empty, cafeteria
            // and city maps.
            foreach (string lName in new[] { "MapNone", "MapEveningNone", "MapCafeteria_Empty", "MapCity" }) SetMapSprite(aMap, lName);

            aMap.CafeteriaTablesContainer = Child(lMap, "CafeteriaTablesContainer");
            GameObject lTables = Child(aMap.CafeteriaTablesContainer, "CafeteriaLocationsContainer");
            Child(lTables, "StartingPosition_Cafe");
            // Five tables are placed 100 units apart along x, from 100 to 500. Each table is a
            // button with the same click and hover wiring as a sign.
            for (int t = 1; t <= 5; t++)
            {
                GameObject lTable = Child(lTables, "Table" + t + "Button");
                lTable.transform.localPosition = new Vector3(100f * t, 0f, 0f);
                Add<UI2DSprite>(lTable);
                Add<BoxCollider>(lTable);
                Add<UIKeyNavigation>(lTable);
                Add<UIButton>(lTable).onClick.Add(new EventDelegate(aMap, "ConfirmCafeteriaLocationTable" + t));
                Add<OnlineButton>(lTable);
                Add<UIEventTrigger>(lTable).onHoverOver.Add(new EventDelegate(aMap, "SetCafeteriaLocationTable" + t));
                // Each table gets four seat positions, such as "Table3_2Position". They are
                // siblings of the table buttons, not children.
                for (int s = 1; s <= 4; s++) Child(lTables, "Table" + t + "_" + s + "Position");
                // The table's colour tween goes into a field found by name,
                // CafeteriaTables_TweenTable1 to CafeteriaTables_TweenTable5.
                typeof(MapNavigation).GetField("CafeteriaTables_TweenTable" + t).SetValue(aMap, Tween<TweenColor>(lTable));
            }

            GameObject lIcons = Child(lMap, "PlayerIcons");
            foreach (string lColour in kColours)
                Add<UI2DSprite>(Child(lIcons, "PlayerIcon" + lColour)).sprite2D = Sprite.Create("player_icon_" + lColour.ToLower());
            // The shopkeeper's icon at this turn's shop place (MapNavigation.UpdateShopLocationIcon).
            aMap.ShopkeeperShopIcon.sprite2D = Sprite.Create("ShopkeeperShopIcon");
        }

        static void SetMapSprite(MapNavigation aMap, string aField)
        {
            // The field and the sprite share one name. GetField returns null for an unknown public
            // field name, so a mismatch makes SetValue throw and stops the scene build.
            typeof(MapNavigation).GetField(aField).SetValue(aMap, Sprite.Create(aField));
        }

        // The shop screen: twenty item slots (ItemButton_NN / ITEM_NN / sprite), the exit, the shopkeeper and the texts.
        static ShopManager BuildShop(MapNavigation aMap)
        {
            GameObject lContainer = Child(aMap.gameObject, "ShopContainer");
            aMap.ShopContainer = lContainer;
            // ShopManager sits beside the container, which is hidden before the first frame (its Start must run).
            ShopManager lShop = Add<ShopManager>(Child(aMap.transform.parent.gameObject, "ShopManager"));
            aMap.ShopItemsContainer = Child(lContainer, "ShopItemsContainer");
            // The button array is created once and handed to both ShopManager and MapNavigation,
            // so both work on the same instance.
            UIButton[] lButtons = new UIButton[20];
            lShop.ItemsUiSprites = new UI2DSprite[20];
            lShop.SoldOutSprites = new UI2DSprite[20];
            for (int i = 0; i < 20; i++)
            {
                // The "00" format gives two-digit names, ItemButton_00 to ItemButton_19.
                GameObject lSlot = Child(aMap.ShopItemsContainer, "ItemButton_" + i.ToString("00"));
                Add<BoxCollider>(lSlot);
                lButtons[i] = Add<UIButton>(lSlot);
                // The code reads the slot number as name.Substring(4), so the names are ITEM00..ITEM19.
                GameObject lItem = Child(lSlot, "ITEM" + i.ToString("00"));
                Add<BoxCollider>(lItem);
                UIEventTrigger lTrigger = Add<UIEventTrigger>(lItem);
                // The ITEM object itself is the delegate's argument. Hovering or clicking slot 7
                // passes ITEM07 to SetSelectedItem or ConfirmSelectedItem, and the handler gets
                // the slot number from that object's name.
                EventDelegate lHover = new EventDelegate(lShop, "SetSelectedItem");
                lHover.parameters[0].obj = lItem;
                lTrigger.onHoverOver.Add(lHover);
                EventDelegate lClick = new EventDelegate(lShop, "ConfirmSelectedItem");
                lClick.parameters[0].obj = lItem;
                Add<UIButton>(lItem).onClick.Add(lClick);
                Add<OnlineButton>(lItem);
                // The item sprite sits inside the clickable ITEM object, while the sold-out sprite
                // sits beside it on the slot.
                lShop.ItemsUiSprites[i] = Add<UI2DSprite>(Child(lItem, "ItemSprite"));
                lShop.SoldOutSprites[i] = Add<UI2DSprite>(Child(lSlot, "SoldOut"));
            }
            lShop.ItemsButtons = lButtons;
            aMap.ItemsButtons = lButtons;
            // The exit button lives in MapNavigation's fields, but its click calls
            // ShopManager.ExitShopWithoutBuying.
            aMap.ShopExitButton = Button(lContainer, "ShopExitButton", lShop, "ExitShopWithoutBuying");
            Add<OnlineButton>(aMap.ShopExitButton.gameObject);
            aMap.ShopExitButtonUiSprite = Add<UI2DSprite>(aMap.ShopExitButton.gameObject);
            aMap.ShopCashBoxUiSprite = Add<UI2DSprite>(Child(lContainer, "ShopCashBox"));
            aMap.ShopCashLabel = Label(aMap.ShopCashBoxUiSprite.gameObject, "ShopCashLabel");
            aMap.ShopLargeItem = Child(lContainer, "ShopLargeItem");
            Add<UI2DSprite>(aMap.ShopLargeItem);
            // The large item gets a size adjuster and two idle tweens, one for position and one
            // for height.
            aMap.ShopLargeItemAdjuster = Add<AdjustToWidget>(aMap.ShopLargeItem);
            aMap.ShopLargeItemTweenP = Tween<TweenPosition>(aMap.ShopLargeItem);
            aMap.ShopLargeItemTweenH = Tween<TweenHeight>(aMap.ShopLargeItem);
            lShop.LargeItemSprite = Add<UI2DSprite>(Child(aMap.ShopLargeItem, "LargeItemSprite"));
            GameObject lShopkeeper = Child(lContainer, "Shopkeeper");
            lShop.ShopkeeperUiSprite = Add<UI2DSprite>(lShopkeeper);
            aMap.ShopShopkeeperAdjuster = Add<AdjustToWidget>(lShopkeeper);
            aMap.ShopShopkeeperTween = Tween<TweenPosition>(lShopkeeper);
            GameObject lInfo = Child(lContainer, "ItemInfo");
            Add<UIWidget>(lInfo);
            aMap.ShopItemInfoAdjuster = Add<AdjustToWidget>(lInfo);
            aMap.ShopItemInfoTween = Tween<TweenPosition>(lInfo);
            // "Bought:" is only the label's starting text.
            lShop.ItemInfoNameLabel = Label(lInfo, "ItemInfoNameLabel", "Bought:");
            lShop.ItemInfoDescriptionLabel = Label(lInfo, "ItemInfoDescriptionLabel");
            Add<TypewriterEffect>(lShop.ItemInfoDescriptionLabel.gameObject);
            lShop.ItemPriceSprite = Add<UI2DSprite>(Child(lInfo, "ItemPrice"));
            lShop.ItemPriceLabel = Label(lShop.ItemPriceSprite.gameObject, "ItemPriceLabel");
            lShop.SoldOutSprite = Sprite.Create("SoldOut");
            lShop.ExpensiveSprite = Sprite.Create("TooExpensive");
            lShop.NarrativeItem = Sprite.Create("NarrativeItem");

            List<Sprite> lMoods = new List<Sprite>();
            // Mood sprites are named "shopkeeper_" plus the mood, and kept in kMoods order.
            foreach (string lMood in kMoods) lMoods.Add(Sprite.Create("shopkeeper_" + lMood));
            lShop.ShopkeeperMoodSprites = lMoods.ToArray();
            // There is one entry per kShopItems row, in the same order. A row's sprites are
            // "item_" plus its name and the same with "_big", for example item_penguin and
            // item_penguin_big.
            lShop.Items = new ShopManager.CItemSprites[kShopItems.Length];
            for (int i = 0; i < kShopItems.Length; i++)
            {
                var lData = kShopItems[i];
                lShop.Items[i] = new ShopManager.CItemSprites
                {
                    itemName = lData.Name, price = lData.Price, shopkeeperMood = lData.Mood,
                    smallSprite = Sprite.Create("item_" + lData.Name), bigSprite = Sprite.Create("item_" + lData.Name + "_big"),
                    narrativeName = Text(lData.Title), narrariveDescription = Text(lData.Text),
                };
            }
            // Each greeting, goodbye and nothing-bought line becomes a TextLangDictionary through
            // Text.
            lShop.Greetings = Texts("Welcome to my shop. Everything is for sale.", "Back again? Buy something.", "Look around, don't touch.");
            lShop.Byes = Texts("Pleasure doing business.", "No refunds.", "See you around.");
            lShop.Nothings = Texts("Window shopping, huh.", "Come back with money.", "Three visits and nothing bought. We need to talk.");

            // The three effect parents hang under the container's parent, the MapNavigation
            // object, so they are not hidden with the shop container. Each holds six hidden
            // sprites, Fx0 to Fx5, with idle scale, alpha and position tweens, and its transform
            // goes into the ShopManager field of the same name.
            foreach (string lParent in new[] { "StatFeedbackFxParent_GoUp", "StatFeedbackFxParent_Vibrate", "StatFeedbackFxParent_Throw" })
            {
                GameObject lFx = Child(lContainer.transform.parent.gameObject, lParent);
                for (int i = 0; i < 6; i++)
                {
                    GameObject lSprite = Child(lFx, "Fx" + i);
                    Add<UI2DSprite>(lSprite);
                    Tween<TweenScale>(lSprite);
                    Tween<TweenAlpha>(lSprite);
                    Tween<TweenPosition>(lSprite);
                    lSprite.SetActive(false);
                }
                typeof(ShopManager).GetField(lParent).SetValue(lShop, lFx.transform);
            }
            lShop.StatFeedbackReferences = new UIWidget[4];
            // Four reference widgets, StatFeedbackReference0 to StatFeedbackReference3, sit in the
            // shop container.
            for (int i = 0; i < 4; i++) lShop.StatFeedbackReferences[i] = Add<UIWidget>(Child(lContainer, "StatFeedbackReference" + i));
            return lShop;
        }

        /// <summary>
        /// The English string is stored under English, Chinese and Russian, so every one of these
        /// languages shows the same text.
        /// </summary>
        static TextLangDictionary Text(string aEnglish)
        {
            TextLangDictionary lText = new TextLangDictionary();
            lText.Add(ELanguage.English, aEnglish);
            lText.Add(ELanguage.Chinese, aEnglish);
            lText.Add(ELanguage.Russian, aEnglish);
            return lText;
        }

        static TextLangDictionary[] Texts(params string[] aEnglish)
        {
            // Maps each string through Text in order; no arguments give an empty array.
            return Array.ConvertAll(aEnglish, Text);
        }

        // The turn-order screen: choose challenge or random; the challenge page; the random slot machine.
        static void BuildPlayerOrder(MapNavigation aMap)
        {
            GameObject lOrder = Child(aMap.gameObject, "PlayerOrderContainer");
            aMap.PlayerOrderContainer = lOrder;
            // The challenge and random choices are buttons whose clicks call ConfirmGoToChallenge
            // and ConfirmGoToPlayerOrderRandom on MapNavigation.
            aMap.PlayerOrder_ChallengeButtonGO = Button(lOrder, "ChallengeButton", aMap, "ConfirmGoToChallenge", "Challenge").gameObject;
            aMap.PlayerOrder_RandomButtonGO = Button(lOrder, "RandomButton", aMap, "ConfirmGoToPlayerOrderRandom", "Random").gameObject;

            GameObject lChallenge = Child(aMap.gameObject, "ChallengeContainer");
            aMap.ChallengeContainer = lChallenge;
            aMap.ChallengeTextLabel = Label(lChallenge, "ChallengeTextLabel");
            Add<TypewriterEffect>(aMap.ChallengeTextLabel.gameObject);
            aMap.ChallengeButtonsContainer = Child(lChallenge, "ChallengeButtonsContainer");
            // This button leads to the same random order as RandomButton, so the challenge page
            // can fall back to it.
            aMap.ChallengeRandomButton = Button(aMap.ChallengeButtonsContainer, "ChallengeRandomButton", aMap, "ConfirmGoToPlayerOrderRandom");
            // The four challenge slots are clickable and key-navigable. Click calls
            // ConfirmChallengePlayerN and hover calls SetChallengePlayerN. Each slot's sprite,
            // Darker overlay, numeral tag and name label go into the fields
            // ChallengePlayerNSprite, ChallengePlayerNDarker, ChallengePlayerNNumeralTag and
            // ChallengePlayerNNameLabel.
            for (int i = 1; i <= 4; i++)
            {
                GameObject lSlot = Child(aMap.ChallengeButtonsContainer, "ChallengePlayer" + i);
                UI2DSprite lSprite = Add<UI2DSprite>(lSlot);
                Add<BoxCollider>(lSlot);
                Add<UIKeyNavigation>(lSlot);
                Add<UIButton>(lSlot).onClick.Add(new EventDelegate(aMap, "ConfirmChallengePlayer" + i));
                Add<UIEventTrigger>(lSlot).onHoverOver.Add(new EventDelegate(aMap, "SetChallengePlayer" + i));
                Add<AdjustToWidget>(lSlot);
                SetField(aMap, "ChallengePlayer" + i + "Sprite", lSprite);
                SetField(aMap, "ChallengePlayer" + i + "Darker", Add<UI2DSprite>(Child(lSlot, "Darker")));
                UI2DSprite lTag = Add<UI2DSprite>(Child(lSlot, "NumeralTag"));
                Tween<TweenScale>(lTag.gameObject);
                SetField(aMap, "ChallengePlayer" + i + "NumeralTag", lTag);
                SetField(aMap, "ChallengePlayer" + i + "NameLabel", Label(lSlot, "NameLabel"));
            }
            // There is one numeral sprite per place, from first to fourth.
            aMap.ChallengeNumeralFirst = Sprite.Create("numeral_1st");
            aMap.ChallengeNumeralSecond = Sprite.Create("numeral_2nd");
            aMap.ChallengeNumeralThird = Sprite.Create("numeral_3rd");
            aMap.ChallengeNumeralFourth = Sprite.Create("numeral_4th");

            GameObject lRandom = Child(aMap.gameObject, "PlayerOrderRandomContainer");
            aMap.PlayerOrderRandomContainer = lRandom;
            Add<PlayerOrderRandomSlots>(lRandom);
            // The random slots get no collider or button here, so they only show the result. The
            // Ok button below calls ConfirmFinishPlayerOrderRandom.
            for (int i = 1; i <= 4; i++)
            {
                GameObject lSlot = Child(lRandom, "RandomPlayer" + i);
                UI2DSprite lSprite = Add<UI2DSprite>(lSlot);
                Add<AdjustToWidget>(lSlot);
                SetField(aMap, "RandomPlayer" + i + "Sprite", lSprite);
                SetField(aMap, "RandomPlayer" + i + "Darker", Add<UI2DSprite>(Child(lSlot, "Darker")));
                SetField(aMap, "RandomPlayer" + i + "NameLabel", Label(lSlot, "NameLabel"));
            }
            aMap.PlayerOrderRandom_OkButtonGO = Button(lRandom, "PlayerOrderRandomOkButton", aMap, "ConfirmFinishPlayerOrderRandom").gameObject;
        }

        /// <summary>
        /// A field name that MapNavigation lacks publicly gives null from GetField, and SetValue
        /// then throws.
        /// </summary>
        static void SetField(MapNavigation aMap, string aField, object aValue)
        {
            typeof(MapNavigation).GetField(aField).SetValue(aMap, aValue);
        }

        // One stat box per colour: six stat labels, nine item slots, the locked sprite.
        static void BuildStats(GameObject aRoot)
        {
            GameObject lObject = Child(aRoot, "StatsManager");
            StatsManager lStats = Add<StatsManager>(lObject);
            lStats.StatBoxes = new StatsManager.CStatBox[kColours.Length];
            // Boxes follow kColours order, 100 units apart downward: Blue at y 0 and Yellow at y
            // -300.
            for (int p = 0; p < kColours.Length; p++)
            {
                StatsManager.CStatBox lBox = new StatsManager.CStatBox();
                lBox.Box = Child(lObject, "StatBox" + kColours[p]);
                lBox.Box.transform.localPosition = new Vector3(0f, -100f * p, 0f);
                lBox.StatLabels = new UILabel[6];
                // Each label is named after the EStat value for indices 0 to 5. A value with no
                // named member would give its number as the name instead.
                for (int s = 0; s < 6; s++) lBox.StatLabels[s] = Label(lBox.Box, ((EStat)s).ToString());
                lBox.ItemSprites = new UI2DSprite[9];
                // There are nine item slots, Item0 to Item8. Below them, a sprite named
                // "interactive_locked" marks the box as locked.
                for (int i = 0; i < 9; i++) lBox.ItemSprites[i] = Add<UI2DSprite>(Child(lBox.Box, "Item" + i));
                lBox.InteractiveLockedSprite = Child(lBox.Box, "InteractiveLocked");
                Add<UI2DSprite>(lBox.InteractiveLockedSprite).sprite2D = Sprite.Create("interactive_locked");
                lStats.StatBoxes[p] = lBox;
            }
        }
    }
}
