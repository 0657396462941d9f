/*
 * Runs the touch-driven editor where the player places, moves, rotates and deletes characters on a
 * car and chooses which car carries them, within a mass limit. Awake builds per-tab texture and
 * state arrays in a fixed display order, and Start measures on-screen panels from scene objects.
 * Update reads single touches to scroll the item grid or edit the car, and OnGUI draws the left
 * action buttons, the tabbed item panel and the selected item's mass. Purchases go through nested
 * dialog listeners that debit gold, update two server stores and refresh the grid once both
 * succeed. A scripted tutorial gates input step by step and moves a pulsing finger icon to the
 * next target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Implements DialogCharacterInfo.EventCallBack so info and level-up popups can report their exit
/// through onInfoDialogExit, which clears hasDialog and destroys the popup.
/// </summary>
public class ConstructionGUI : MonoBehaviour, DialogCharacterInfo.EventCallBack
{
    public enum BuildState
    {
        Idle, Focus
    }

    public enum AdjustState
    {
        Translate, Rotate
    }

    public enum ItemState
    {
        Available, Locked, CannotBuy
    }

    #region inspector
    public GUISkin skin;
    public GUIStyle toolbar;
    public GUIStyle constructionPanel;
    public GUIStyle characterNameLabel;
    public GUIStyle decriptionLabel;
    public GUIStyle bottomLabel;
    public GUIStyle bottomLabelGreen;
    public GUIStyle massIconIndexBox;
        
    public GUIStyle btnTick;
    public GUIStyle btnCross;    
    public GUIStyle btnInfo;
    public GUIStyle btnUpgrade;
    public GUIStyle btnBuy;
    public GUIStyle btnLv;
    public GUIStyle btnDelete;
    public GUIStyle btnTranslocate;
    public GUIStyle btnTranslocateClicked;
    public GUIStyle btnAngle;
    public GUIStyle btnAngleClicked;
    public GUIStyle btnBack;

    public GUIStyle gridYellow;
    public GUIStyle gridGreen;
    public GUIStyle gridPurple;
    public GUIStyle gridBlue;
    public GUIStyle gridSelected;
    public Texture2D tab1;
    public Texture2D tab2;
    public Texture2D tab3;
    public Texture2D tab4;

    public Texture2D coin;
    public Texture2D mass;
        
    public Texture2D[] charAttack;
    public Texture2D[] charDefense;
    public Texture2D[] charBrick;
    public Texture2D[] charHero;
    public Texture2D[] charCar;
    public Texture2D[] charAttackLocked;
    public Texture2D[] charDefenseLocked;
    public Texture2D[] charBrickLocked;
    public Texture2D[] charHeroLocked;
    public Texture2D[] charCarLocked;
    public Texture2D[] charAttackGray;
    public Texture2D[] charDefenseGray;
    public Texture2D[] charBrickGray;
    public Texture2D[] charHeroGray;
    public Texture2D[] charCarGray;
    /// <summary>
    /// Per-slot availability for each tab, in the same slot order as the texture arrays; they are
    /// created in Awake and replaced with reordered copies by rearrangeItemOrder.
    /// </summary>
    private ItemState[] charAttackState;
    private ItemState[] charDefenseState;
    private ItemState[] charBrickState;
    private ItemState[] charHeroState;
    private ItemState[] charCarState;
    
    /// <summary>
    /// Defense and brick items are shown together on tab 1, so Awake builds these combined arrays
    /// with defense slots first and brick slots appended after them.
    /// </summary>
    private Texture2D[] charDefenseAndBrick;
    private Texture2D[] charDefenseAndBrickLocked;
    private Texture2D[] charDefenseAndBrickGray;
    private ItemState[] charDefenseAndBrickState;

    public ConstructionPageQuit constructionPageQuit;
    public ConstructionPageStart constructionPageStart;

    public Texture2D fingerIcon;
    public Texture2D fingerTipIndicator;
    #endregion inspector

    #region local variables
        
    // mass
    private int[] charTypeAttackOrder = new int[]{104, 111, 116, 102, 112, 103, 115, 114, 118, 119, 120, 105, 108, 109, 110, 101};
    private int[] charTypeDefenseOrder = new int[]{201, 205, 204, 202, 207, 206, 208, 203};
    private int[] charTypeBrickOrder = new int[]{301, 302, 303, 304, 305, 306, 307};
    private int[] charTypeHeroOrder = new int[]{502, 505, 504, 503, 501};
    private int[] charTypeCarOrder = new int[]{CarType.CAR1, CarType.CAR2, CarType.CAR3, CarType.CAR4};
    /// <summary>
    /// Built in Awake as the defense order followed by the brick order, so index i here names the
    /// same item as index i of the combined texture and state arrays.
    /// </summary>
    private int[] charTypeDefenseAndBrickOrder;

    /// <summary>
    /// Cleared for the length of a toast by disableTouchWithinDuration; while false, Update ignores
    /// all touches.
    /// </summary>
    private bool canTouch = true;
    /// <summary>
    /// Set whenever a popup is open or the page is quitting; both Update and OnGUI return at once
    /// while it is true, so every path that opens a dialog must clear it on close.
    /// </summary>
    [HideInInspector] public bool hasDialog = false;
    /// <summary>
    /// Tab index written by the toolbar in drawRightPanel: 0 attack, 1 defense and brick, 2 hero, 3
    /// car, matching the branches in refreshTabContent.
    /// </summary>
    private int currentTab = 0;

    /// <summary>
    /// Textures shown in the current tab's grid, one per slot, chosen by item state; its length
    /// sets both the number of grid buttons and the scroll limit.
    /// </summary>
    private Texture2D[] currentChar;
    private GUIStyle currentGrid;
    
    /// <summary>
    /// Each tab keeps its own vertical scroll offset; values run from 0 down to a negative limit
    /// set by trimScollPosition, and they shift the grid upward.
    /// </summary>
    private float scrollPosAttack = 0F;
    private float scrollPosDefense = 0F;
    private float scrollPosHero = 0F;
    private float scrollPosCar = 0F;
    /// <summary>
    /// Fling speed in pixels per second left over after a fast drag; Update keeps scrolling with it
    /// and shrinks it each frame until it reaches zero.
    /// </summary>
    private float movingScrollDelta = 0F;
    /// <summary>
    /// True only in frames where Update saw a moving touch over the item panel, so grid buttons
    /// released during a drag are not treated as clicks.
    /// </summary>
    private bool isScrolling = false;

    private int selectedGridIndex = -1; // for mainContent grids
    private int selectedItemType = -1; // for mainContent grids

    // position & adjustment
    private Rect rectRightPanel;
    /// <summary>
    /// Width of one grid column, recomputed in every drawPanelContent call; until the first draw it
    /// is 0, which makes the scroll limit 0 and pins scrolling at the top.
    /// </summary>
    private float itemSize;
    // local-use only
    private Rect rectConstructionPanel;
    /// <summary>
    /// Only read in OnGUI, where it suppresses the right panel when true.
    /// </summary>
    private bool hideConstuctionPanel = false;

    // description
    private Texture2D clickedItemTexture;
    /// <summary>
    /// Assigned in Start; every mass calculation reads blueprint masses from it, so those calls
    /// must not run before Start.
    /// </summary>
    private CharacterDataDb charDataDb;
    private CharacterDescriptionDb charDecriptionDb;
    private string characterName = String.Empty;
    private string characterDescription = String.Empty;
    /// <summary>
    /// Type that a tap on the car will place; only items in the Available state set it, and -1
    /// means nothing is ready to place.
    /// </summary>
    private int selectedCharacterType = -1;
    /// <summary>
    /// Owned level of the last described item, drawn next to the level button.
    /// </summary>
    private int levelIconValue = -1;

    // building
    private BuildState buildingState = BuildState.Idle;
    private AdjustState adjustState = AdjustState.Translate;
    private GameObject carContainer;
    private ConstructionBuilder cBuilder;
    /// <summary>
    /// Character currently being edited while buildingState is Focus; null in Idle and right after
    /// a delete.
    /// </summary>
    private GameObject focusingCharObj;
    /// <summary>
    /// Copy of the focused character's data taken when editing begins, used by Cancel to restore
    /// it; null means the focused character was newly added in this edit.
    /// </summary>
    private CharacterData savedCharacterData;
    /// <summary>
    /// Sum of placed non-car character masses, including the extra mass of repeated types, as
    /// computed by refreshTopBarMass.
    /// </summary>
    private int characterMass = 0;
    /// <summary>
    /// Capacity of the current car, taken from the car's blueprint mass; a new character is only
    /// added while characterMass plus its mass stays within this.
    /// </summary>
    private int carMass = 0;
    /// <summary>
    /// Checked when a core character is focused: if false, editing starts in Rotate instead of
    /// Translate.
    /// </summary>
    private bool coreCanTranslate = true;

    // mass
    private int selectedCharUsedNumber = 0; // for displaying at top
    /// <summary>
    /// Mass the next copy of the selected character would add, shown at the top next to how many
    /// copies are already placed.
    /// </summary>
    private int massOfSelectedCharNeeded = 0;
    private Texture2D selectedCharTexture;

    // flag
    private bool justClickedDeleteButton = false;

    // for check server request success
    private int serverNumberNeededForUpdate = 2; // update: 1. money db, 2. owned char db
    /// <summary>
    /// Counts successful server updates after a purchase; when it reaches
    /// serverNumberNeededForUpdate the local state is refreshed and it is reset to 0.
    /// </summary>
    private int countSuccess = 0;

    private int GUI_DEPTH = 10;
        
    #endregion local variables

    #region unity methods
    void Awake()
    {
        // Font sizes scale with screen height; at a height of 1000 the name uses 50 and the
        // description 31.
        characterNameLabel.fontSize = (int)(Screen.height*0.05F);
        decriptionLabel.fontSize = (int)(Screen.height*0.031F);
                
        // create and link item states        
        charAttackState = new ItemState[charAttack.Length];
        // These state arrays must exist before rearrangeItemOrders runs, because it reads and
        // reorders them together with the textures.
        charDefenseState = new ItemState[charDefense.Length];
        charBrickState = new ItemState[charBrick.Length];
        charHeroState = new ItemState[charHero.Length];
        charCarState = new ItemState[charCar.Length];

        // rearrange items orders by mass
        rearrangeItemOrders(charTypeAttackOrder, charTypeDefenseOrder, charTypeBrickOrder, charTypeHeroOrder, charTypeCarOrder);

        // create and link defense and brick items
        charDefenseAndBrick = new Texture2D[charDefense.Length + charBrick.Length];
        // Concatenation happens after reordering, so the combined arrays inherit the display
        // order; the defense length is the offset at which brick entries start.
        charDefense.CopyTo(charDefenseAndBrick, 0);
        charBrick.CopyTo(charDefenseAndBrick, charDefense.Length);
        charDefenseAndBrickLocked = new Texture2D[charDefenseLocked.Length + charBrickLocked.Length];
        charDefenseLocked.CopyTo(charDefenseAndBrickLocked, 0);
        charBrickLocked.CopyTo(charDefenseAndBrickLocked, charDefenseLocked.Length);
        charDefenseAndBrickGray = new Texture2D[charDefenseGray.Length + charBrickGray.Length];
        charDefenseGray.CopyTo(charDefenseAndBrickGray, 0);
        charBrickGray.CopyTo(charDefenseAndBrickGray, charDefenseGray.Length);
        charDefenseAndBrickState = new ItemState[charDefenseState.Length + charBrickState.Length];
        // Copies the still-default states; the real states are written into this combined array
        // afterwards, not into the separate defense and brick arrays.
        charDefenseState.CopyTo(charDefenseAndBrickState, 0);
        charBrickState.CopyTo(charDefenseAndBrickState, charDefenseState.Length);
        charTypeDefenseAndBrickOrder = new int[charTypeDefenseOrder.Length + charTypeBrickOrder.Length];
        charTypeDefenseOrder.CopyTo(charTypeDefenseAndBrickOrder, 0);
        charTypeBrickOrder.CopyTo(charTypeDefenseAndBrickOrder, charTypeDefenseOrder.Length);

        // get item states from local db
        setItemStatesFromLocalDb(Singleton<BasicInfo>.Instance.level);

        // refresh grid
        refreshCharGridDisplay(charAttack, charAttackLocked, charAttackGray, charAttackState);
        // Attack is tab 0, so the first grid is filled with attack textures and the yellow grid
        // style to match.
        currentGrid = gridYellow;

        // set carContainer & construction builder
        carContainer = GameObject.Find("carContainer");
        cBuilder = this.GetComponent<ConstructionBuilder>();
        // The builder must be bound to the car container before any character is added, including
        // the ones restored from passed data below.
        cBuilder.startWithCarContainer(carContainer);

        // get data passed from previous page
        PassDataToConstructionGUI passData = GameObject.Find("_Pass DataToConstruction").GetComponent<PassDataToConstructionGUI>();
        // A construction handed over from the previous page is rebuilt on the car; quit clears it
        // so it is not loaded again on the next visit.
        if (passData.passingConstruction != null)
        {
            setStartingCharacterData(passData.passingConstruction);
        }
    }
    #endregion unity methods

    #region setters
    /// <summary>
    /// Rebuilds a saved construction: car entries swap the current car, and every other entry is
    /// added at its stored local position and rotation with its edit control hidden.
    /// </summary>
    private void setStartingCharacterData(Construction construction)
    {
        CharacterSimpleData[] charSimpleDatas = construction.items;
        for (int i = 0; i < charSimpleDatas.Length; i++)
        {
            // check if it is a car
            if (charSimpleDatas[i].isCar) // this is a car
            {
                cBuilder.replaceCar(charSimpleDatas[i].id);
                continue;
            }

            GameObject addedNewCharacter = cBuilder.addCharacterFaceInLocalPosition(charSimpleDatas[i].id, charSimpleDatas[i].position, charSimpleDatas[i].rotationZ);
            CharacterControl tmpCharacterControl = addedNewCharacter.transform.FindChild("Character Control(Clone)").GetComponent<CharacterControl>();
            tmpCharacterControl.show(false);
        }
    }

    private void setItemStatesFromLocalDb(int playerCurrentLevel)
    {
        setSingleTypeOfItemState(charAttackState, charTypeAttackOrder, playerCurrentLevel);
        setSingleTypeOfItemState(charDefenseAndBrickState, charTypeDefenseAndBrickOrder, playerCurrentLevel);
        setSingleTypeOfItemState(charHeroState, charTypeHeroOrder, playerCurrentLevel);
        setSingleTypeOfItemState(charCarState, charTypeCarOrder, playerCurrentLevel);
    }

    /// <summary>
    /// Walks the slots of one tab in display order. Owned types are Available; unowned ones are
    /// Locked when the player level reaches the minimum buy level, else CannotBuy. For example, at
    /// level 5 a type needing level 8 becomes CannotBuy, while one needing level 5 becomes Locked
    /// and shows a buy button.
    /// </summary>
    private void setSingleTypeOfItemState(ItemState[] charStates, int[] charTypeOrder, int playerCurrentLevel)
    {
        OwnedItem ownedItem = Singleton<OwnedItem>.Instance;
        CharacterBuy characterBuy = CharacterBuy.getInstance();
        // The loop length comes from the state array, so the order array must have at least as
        // many entries.
        for (int i = 0; i < charStates.Length; i++)
        {
            int charType = charTypeOrder[i];
            bool isAvailable = ownedItem.isCharacterTypeOwned(charType);
            if (isAvailable)
            {
                charStates[i] = ItemState.Available;
            }
            else
            {
                int minLvNeededToBuy = characterBuy.getMinLvToBuy(charType);
                if (playerCurrentLevel >= minLvNeededToBuy)
                {
                    charStates[i] = ItemState.Locked;
                }
                else
                {
                    charStates[i] = ItemState.CannotBuy;
                }
            }
        }
    }

    private void refreshTopBarMass()
    {
        // Recomputes both totals from the builder's placed list; carMass is overwritten by each
        // car entry found, so the last car in the list sets the capacity.
        characterMass = 0;

        // reset mass bar
        List<CharacterData> characters = cBuilder.mCharacterDatas;
        Dictionary<int, int> weightMultipliers = new Dictionary<int, int>();
        foreach (CharacterData tmpCdata in characters) // for each character
        {
            // Placed data may carry level-specific values, so the level-0 blueprint is looked up
            // to get the mass used for limits.
            CharacterData blueprintCData = charDataDb.getCharacterData(tmpCdata.characterType, 0); // to get actual mass
            if (CharacterData.isCar(blueprintCData.characterType))
            {
                carMass = (int)blueprintCData.mass;
            }
            else
            {
                int extraWeightMultiplier;
                // The first copy of a type adds only its base mass and records 1; the second adds
                // base mass plus getCharExtraMass(mass, 1) and records 2; the third uses 2, and so
                // on. TryGetValue leaves the out value at 0 on a miss, so Add stores 1.
                if (weightMultipliers.TryGetValue(blueprintCData.characterType, out extraWeightMultiplier))
                {
                    characterMass += ((int)blueprintCData.mass) + Algorithm.getCharExtraMass(blueprintCData.mass, extraWeightMultiplier);
                    weightMultipliers[blueprintCData.characterType] = extraWeightMultiplier+1;
                }
                else
                {
                    characterMass += ((int)blueprintCData.mass);
                    weightMultipliers.Add(blueprintCData.characterType, extraWeightMultiplier+1);
                }
            }
        }

        // show updated mass on mass bar
        constructionPageStart.setTopBarMass(characterMass, carMass);
    }
    #endregion setters

    #region getters
    /// <summary>
    /// Mass the next copy of charType would add: its base mass plus getCharExtraMass(mass, k),
    /// where k is the number of that type already on the car. With two copies placed, k is 2, the
    /// same count refreshTopBarMass uses for a third copy.
    /// </summary>
    private int getMassOfCharacter(int charType)
    {
        int massOfChar = 0;

        int placedCount = 0;
        List<CharacterData> characters = cBuilder.mCharacterDatas;
        foreach (CharacterData tmpCdata in characters) // for each character
        {
            if (tmpCdata.characterType == charType)
                placedCount++;
        }

        CharacterData blueprintCData = charDataDb.getCharacterData(charType, 0); // to get actual mass
        float oneCharMass = blueprintCData.mass;
        massOfChar = (int)(oneCharMass + Algorithm.getCharExtraMass(oneCharMass, placedCount));

        return massOfChar;
    }

    // top layer
    private void drawSelectedCharacterMassAtTop(Vector2 startPos, float iconSize, int charUsedNumber, int massCharNeeded)
    {
        // Draws nothing until an available item has been selected. Layout from left: item icon,
        // copies placed, mass icon, then the mass of one more copy, each icon iconSize square.
        if (selectedCharacterType == -1) return;

        // write how many times it has been added and add mass icon
        GUI.DrawTexture(new Rect(startPos.x, startPos.y, iconSize, iconSize), selectedCharTexture);
        GUI.Label(new Rect(startPos.x+iconSize, startPos.y, 100, iconSize), charUsedNumber+String.Empty, massIconIndexBox);

        // draw mass icon and mass
        float spacing = 5;
        float massPosX = startPos.x+iconSize*2;
        GUI.DrawTexture(new Rect(massPosX, startPos.y, iconSize, iconSize), mass);
        float massIndexPosX = massPosX+iconSize+spacing;
        GUI.Label(new Rect(massIndexPosX, startPos.y, 100, iconSize), massCharNeeded+String.Empty, massIconIndexBox);
    }

    private void refreshSelectedCharacterMassAtTop()
    {
        // Same count and mass formula as getMassOfCharacter, applied to the selected type and
        // stored for drawSelectedCharacterMassAtTop; it must be rerun after any add, delete or
        // selection change.
        if (selectedCharacterType == -1) return;

        // refresh value
        int massOfChar = 0;
        int placedCount = 0;
        List<CharacterData> characters = cBuilder.mCharacterDatas;
        foreach (CharacterData tmpCdata in characters) // for each character
        {
            if (tmpCdata.characterType == selectedCharacterType)
                placedCount++;
        }
        CharacterData blueprintCData = charDataDb.getCharacterData(selectedCharacterType, 0); // to get actual mass
        float oneCharMass = blueprintCData.mass;
        massOfChar = (int)(oneCharMass + Algorithm.getCharExtraMass(oneCharMass, placedCount));

        selectedCharUsedNumber = placedCount;
        massOfSelectedCharNeeded = massOfChar;
    }

    /// <summary>
    /// Start runs after Awake, so the databases created here are not available during Awake;
    /// refreshTopBarMass is the first call that needs charDataDb.
    /// </summary>
    void Start()
    {
        charDecriptionDb = new CharacterDescriptionDb();
        charDataDb = CharacterDataDb.getInstance();

        UITopBarController topBarController = GameObject.Find("UI Top").GetComponent<UITopBarController>();
        topBarController.showEnergyBar(false);
        topBarController.showMassBar(true);
        refreshTopBarMass();

        // refresh construction panel layout
        Vector2 cornerLeftTop = Camera.main.WorldToScreenPoint(GameObject.Find("panelLeftTop").transform.position);
        Vector2 cornerBotRight = Camera.main.WorldToScreenPoint(GameObject.Find("panelRightBot").transform.position);
        // Screen positions from WorldToScreenPoint count y from the bottom, while GUI rects count
        // from the top, so the top edge is Screen.height minus the corner's y; width and height
        // use absolute differences so corner order does not matter.
        rectRightPanel = new Rect(cornerLeftTop.x, Screen.height - cornerLeftTop.y, Mathf.Abs(cornerBotRight.x - cornerLeftTop.x), Mathf.Abs(cornerBotRight.y - cornerLeftTop.y));

        Transform tmpCarTransform = GameObject.Find("Car Panel").transform;
        Vector2 carPanelCornerLeftTop = Camera.main.WorldToScreenPoint(tmpCarTransform.FindChild("Car panel LeftTop").transform.position);
        Vector2 carPanelCornerRightBot = Camera.main.WorldToScreenPoint(tmpCarTransform.FindChild("Car panel RightBottom").transform.position);
        rectConstructionPanel = new Rect(carPanelCornerLeftTop.x, Screen.height - carPanelCornerLeftTop.y, Mathf.Abs(carPanelCornerRightBot.x - carPanelCornerLeftTop.x), Mathf.Abs(carPanelCornerRightBot.y - carPanelCornerLeftTop.y));

        // Runs after both panel rects are known, because tutorial finger positions are derived
        // from them.
        tutorialStart();
    }

    void Update()
    {
        if (hasDialog || !canTouch) return;

        isScrolling = false;
        // Two touch passes share the frame: this one scrolls the item panel, the second one below
        // edits the car; a touch can only fall in one of the two rects if they do not overlap.
        if (Input.touches.Length == 1) // pan as scroll bar
        {
            Touch touch = Input.touches[0];
            // Touch y counts from the bottom and the panel rect from the top.
            if (this.rectRightPanel.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
            {
                if (isTutorialMode) return;

                if (touch.phase == TouchPhase.Moved)
                {
                    isScrolling = true;
                    // The drag is applied to the current tab's offset; subtracting deltaPosition.y
                    // reverses the finger's upward y into a downward GUI movement, then the value
                    // is clamped.
                    float currentScrollPosition = getCurrentScrollPosition();
                    currentScrollPosition -= touch.deltaPosition.y;
                    currentScrollPosition = trimScollPosition(currentScrollPosition);
                    setCurrentScrollPosition(currentScrollPosition);

                    // Converts the last drag step into a speed; a flick slower than 40% of screen
                    // height per second does not fling. At height 1000, a 12 px move in 0.02 s is
                    // 600 px/s and keeps flinging, while 6 px in 0.02 s is 300 px/s and stops.
                    movingScrollDelta = Input.touches[0].deltaPosition.y / Input.touches[0].deltaTime;
                    if (Mathf.Abs(movingScrollDelta) <= Screen.height * 0.4F)
                    {
                        movingScrollDelta = 0F;
                    }
                }
            }
        }
        if (movingScrollDelta != 0F)
        {
            // move the delta
            float scrollPos = getCurrentScrollPosition();
            // With deltaTime below 1 this Lerp equals moving by movingScrollDelta times deltaTime;
            // a clamp at either end of the list also kills the fling.
            scrollPos = Mathf.Lerp(scrollPos, scrollPos - movingScrollDelta, Time.deltaTime);
            float scollPosOutput = trimScollPosition(scrollPos);
            if (scrollPos != scollPosOutput)
            {
                movingScrollDelta = 0F;
            }
            scrollPos = scollPosOutput;
            setCurrentScrollPosition(scrollPos);
            // reduce the speed of delta
            float newMovingScrollDelta = 0F;
            // Speed falls by 4% of screen height each frame toward zero; at height 1000 a 600 px/s
            // fling loses 40 per frame and stops after 15 frames, and a step that would cross zero
            // sets it straight to 0.
            float increment = Screen.height * 0.04F;
            if (movingScrollDelta > 0F)
            {
                newMovingScrollDelta = (movingScrollDelta - increment);
            }
            else
            {
                newMovingScrollDelta = (movingScrollDelta - -increment);
            }
            if ((newMovingScrollDelta >= 0F && movingScrollDelta <= 0F) || (newMovingScrollDelta <= 0F && movingScrollDelta >= 0F))
            {
                movingScrollDelta = 0F;
            }
            else
            {
                movingScrollDelta = newMovingScrollDelta;
            }
        }

        if (Input.touches.Length == 1) // to check touch to transform point
        {
            Touch touch = Input.touches[0];
            Vector2 touchPos = touch.position;
            touchPos.y = Screen.height - touchPos.y; // invert
            // Edits only happen when the touch is over the car panel; the touch is converted to a
            // world point so the builder and hit tests work in scene space.
            if (this.rectConstructionPanel.Contains(touchPos))
            {                
                Vector2 worldPointPosition = Camera.main.ScreenToWorldPoint(touch.position);

                if (buildingState == BuildState.Idle)
                {
                    if (isTutorialMode)
                    {
                        // In the tutorial, Idle-state taps are accepted only on the finger's
                        // target area during a placement step; TutorialCanTouch advances the step
                        // on a hit.
                        if (!TutorialCanTouch(touch.position)) return;
                    }

                    {
                        // A tap on an existing character starts editing it; otherwise, with a
                        // placeable item selected, the tap adds a new one at that point.
                        GameObject touchedCharObj = checkTouchPointHitCharacterObj(worldPointPosition);

                        if (touchedCharObj != null) // found a touched character from the touch position, which means it's focused.
                        {
                            this.focusingCharObj = touchedCharObj;
                            this.buildingState = BuildState.Focus;

                            // Builder game objects and data are parallel lists, so the object's
                            // index finds its data; the copy constructor keeps the backup from
                            // changing while the object is moved.
                            int index = cBuilder.mCharacterGameObjects.IndexOf(focusingCharObj);
                            this.savedCharacterData = cBuilder.mCharacterDatas[index]; // make a back up
                            this.savedCharacterData = new CharacterData(this.savedCharacterData);

                            CharacterControl charControl = focusingCharObj.transform.FindChild("Character Control(Clone)").GetComponent<CharacterControl>();
                            charControl.show(true);
                            charControl.setColorTranslocate();
                            if (!coreCanTranslate && CharacterData.isCore(savedCharacterData.characterType))
                            {
                                this.adjustState = AdjustState.Rotate;
                                charControl.setColorRotate();
                            }
                        }
                        else if (selectedCharacterType != -1) // no touched character, it's to add character
                        {
                            // Example: carMass 100, characterMass 80 and a next copy costing 25
                            // gives 105, which exceeds the limit, so a toast shows and touches are
                            // blocked for 2 seconds.
                            int newCharMass = getMassOfCharacter(selectedCharacterType);
                            if (characterMass + newCharMass <= carMass) // can add new char to car, pass the mass limit
                            {
                                // add new char
                                addNewCharToCar(worldPointPosition);
                            }
                            else // can't add new char to car, stops at mass limit
                            {
                                string loadToastMessage_final = LocalizationText.GetText("construction overload 1") + carMass + LocalizationText.GetText("construction overload 2");
                                loadToast(loadToastMessage_final, 2F);
                            }
                        }
                    }
                }
                else if (buildingState == BuildState.Focus && focusingCharObj != null)
                {
                    // While translating, the focused character follows the finger every frame the
                    // touch stays on the car panel.
                    if (adjustState == AdjustState.Translate) // translocate
                    {
                        {
                            cBuilder.setCharacterPosition(focusingCharObj, worldPointPosition);
                        }
                    }

                    if (adjustState == AdjustState.Rotate) // rotate
                    {
                        {
                            // In the tutorial, rotating is only allowed in the drag-angle step,
                            // which advances once the recorded angle passes the target set in
                            // tutorialHandle.
                            if (isTutorialMode)
                            {
                                if (tutorialCurrentStep == TUTORIAL_STEP_DRAG_ANGLE)
                                {
                                    if (tutorialModeAdjustAngle > tutroialModeAdjustAngleTarget)
                                    {
                                        tutorialCurrentStep++;
                                        tutorialHandle();
                                    }
                                }
                                else
                                    return;
                            }
                            int index = cBuilder.mCharacterGameObjects.IndexOf(focusingCharObj);
                            CharacterData cData = cBuilder.mCharacterDatas[index];                            
                            if (touch.phase == TouchPhase.Moved)                                
                            {
                                Vector2 delPos = touch.deltaPosition;
                                // Horizontal and vertical drag both turn the character, at half a
                                // degree per pixel; a drag of 10 px right and 6 px up adds 8
                                // degrees to the stored rotation.
                                float dragDistance = delPos.y + delPos.x;
                                float tmpZRotDeg = cData.rotationZ + dragDistance * 0.5F;
                                cBuilder.setCharacterRotation(focusingCharObj, tmpZRotDeg);

                                if (isTutorialMode)
                                {
                                    if (tutorialCurrentStep == TUTORIAL_STEP_DRAG_ANGLE)
                                        tutorialModeAdjustAngle = tmpZRotDeg;
                                }
                            }
                        }
                    }
                }
                
            } // end construction panel touch

        } // end touch count 1
    }

    void FixedUpdate()
    {
        // Only drives the tutorial finger animation, so its speed follows the fixed timestep
        // rather than the frame rate.
        tutorialFixedUpdate();
    }
    #endregion unity methods

    #region events
    /// <summary>
    /// A new character enters Focus with no backup, so Cancel deletes it instead of restoring it;
    /// the masses are refreshed at once so the top bar already includes it.
    /// </summary>
    private void addNewCharToCar(Vector2 worldPointPosition)
    {
        // add a new char
        focusingCharObj = cBuilder.addCharacterFace(selectedCharacterType, worldPointPosition, 0F);
        this.buildingState = BuildState.Focus;
        this.savedCharacterData = null;
        
        CharacterControl charControl = focusingCharObj.transform.FindChild("Character Control(Clone)").GetComponent<CharacterControl>();
        charControl.show(true);

        // update mass
        refreshTopBarMass();
        refreshSelectedCharacterMassAtTop();
    }

    private void selectCar(int newCarType)
    {
        // Callers check that the placed characters fit the new car before calling this.
        cBuilder.replaceCar(newCarType);
    }

    private void clickButtonOk()
    {
        // After a delete the focused object is already gone, so the tick only closes the edit;
        // otherwise the current transform is written back as the character's position and
        // rotation.
        if (justClickedDeleteButton) // already deleted previously, tick means nothing to do any more
        {
            justClickedDeleteButton = false;
        }
        else // confirm current edition: position, rotation.
        {
            cBuilder.setCharacterPosition(focusingCharObj, focusingCharObj.transform.position);
            cBuilder.setCharacterRotation(focusingCharObj, focusingCharObj.transform.rotation.eulerAngles.z);
        }

        if (focusingCharObj) // hide for older added character
        {
            CharacterControl charControl = focusingCharObj.transform.FindChild("Character Control(Clone)").GetComponent<CharacterControl>();
            charControl.show(false);
        }

        focusingCharObj = null;
        savedCharacterData = null;
        buildingState = BuildState.Idle;
        this.adjustState = AdjustState.Translate;       

        // update topbar mass
        refreshTopBarMass();
        refreshSelectedCharacterMassAtTop();
    }

    private void clickButtonCancel()
    {
        if (justClickedDeleteButton)
        {
            // set focusing obj
            focusingCharObj = cBuilder.addCharacterFace(savedCharacterData.characterType, savedCharacterData.position, savedCharacterData.rotationZ);
            justClickedDeleteButton = false;
        }

        // Restores the backup for an existing character, including one just re-added after a
        // delete; with no backup the character was new in this edit and is removed.
        if (savedCharacterData != null) // cancel edition: position, rotation.
        {
            cBuilder.setCharacterLocalPosition(focusingCharObj, savedCharacterData.position);
            cBuilder.setCharacterRotation(focusingCharObj, savedCharacterData.rotationZ);
        }
        else // newly added obj, remove it.
        {
            cBuilder.deleteCharacter(focusingCharObj);
            focusingCharObj = null;
        }

        if (focusingCharObj) // hide for older added character
        {
            CharacterControl charControl = focusingCharObj.transform.FindChild("Character Control(Clone)").GetComponent<CharacterControl>();
            charControl.show(false);
        }

        focusingCharObj = null;
        savedCharacterData = null;
        buildingState = BuildState.Idle;
        this.adjustState = AdjustState.Translate;

        // update topbar mass
        refreshTopBarMass();
        refreshSelectedCharacterMassAtTop();
    }

    /// <summary>
    /// Only changes which drag action Update applies and the control's colour; the position itself
    /// is not touched.
    /// </summary>
    private void clickButtonTranslate()
    {
        this.adjustState = AdjustState.Translate;
        CharacterControl charControl = focusingCharObj.transform.FindChild("Character Control(Clone)").GetComponent<CharacterControl>();
        charControl.setColorTranslocate();
        
    }

    private void clickButtonRotate()
    {
        this.adjustState = AdjustState.Rotate;
        CharacterControl charControl = focusingCharObj.transform.FindChild("Character Control(Clone)").GetComponent<CharacterControl>();
        charControl.setColorRotate();
    }

    private void clickButtonDelete()
    {
        // The backup is kept, so Cancel can still bring the character back; the translate and
        // rotate buttons hide while the flag is set.
        cBuilder.deleteCharacter(focusingCharObj);
        focusingCharObj = null;
        justClickedDeleteButton = true;

        // update topbar mass
        refreshTopBarMass();
        refreshSelectedCharacterMassAtTop();
    }

    private void quit()
    {
        // Blocks further input and drawing while the page hands off.
        hasDialog = true;

        // pass data
        PassDataToConstructionGUI passData = GameObject.Find("_Pass DataToConstruction").GetComponent<PassDataToConstructionGUI>();
        List<CharacterData> characters = cBuilder.mCharacterDatas; 
        CharacterSimpleData[] charSimpleDatas = new CharacterSimpleData[characters.Count];
        for (int i = 0; i < characters.Count; i++)
        {
            CharacterData cData = characters[i];
            // Positions are taken from the objects' local positions, which reflect moves made with
            // the builder; data and objects are matched by index, so the two lists must stay
            // parallel.
            cData.position = cBuilder.mCharacterGameObjects[i].transform.localPosition; // set new position since used sometimes re-translate them
            charSimpleDatas[i] = new CharacterSimpleData(cData.characterType, Singleton<OwnedItem>.Instance.getLevelOfOwnedCharacter(cData.characterType), CharacterData.isCar(cData.characterType), cData.position, cData.rotationZ);
        }
        // Replaces the edited construction in the owned list at the index it came from, keeping
        // its name and id.
        Singleton<OwnedItem>.Instance.constructionsOwned[passData.indexOfOwnedConstructions] = new Construction(passData.passingConstruction.constructionName, charSimpleDatas);
        Singleton<OwnedItem>.Instance.constructionsOwned[passData.indexOfOwnedConstructions].id = passData.passingConstruction.id;

        // to avoid being passed next time
        passData.passingConstruction = null;

        constructionPageQuit.updateDbAndQuit();
    }

    #endregion events

    #region helpers
    /// <summary>
    /// Searches from the last added object backwards, so where characters overlap the one added
    /// later is picked; only objects tagged p1 or p2 are tested.
    /// </summary>
    private GameObject checkTouchPointHitCharacterObj(Vector3 worldPoint)
    {
        int charCount = cBuilder.mCharacterGameObjects.Count;
        for (int i = charCount-1; i >= 0; i--)
        {
            GameObject charObj = cBuilder.mCharacterGameObjects[i];
            if (charObj.tag == "p1" || charObj.tag == "p2")
            {
                CharacterControl charControl = charObj.transform.FindChild("Character Control(Clone)").GetComponent<CharacterControl>();
                if (charControl != null && charControl.isPointOverlap(worldPoint))
                {
                    return charObj;
                }
            }
        }
        return null;
    }
    #endregion helpers

    #region GUI
    private void OnGUI()
    {
        // Sets the draw order before the dialog check, so this GUI keeps its depth relative to
        // popups.
        GUI.depth = GUI_DEPTH;

        if (hasDialog) return;

        GUI.skin = skin;

        drawLeftButtons();
        // The item panel is hidden while a character is being edited, leaving only the left
        // buttons active.
        if (buildingState == BuildState.Idle && !hideConstuctionPanel)
            drawRightPanel();

        drawSelectedCharacterMassAtTop(new Vector2(Screen.width*0.15F, Screen.height*0.02F), Screen.height*0.08F, selectedCharUsedNumber, massOfSelectedCharNeeded);

        tutorialOnGUI();
    }
    #endregion GUI

    #region GUI helpters
    private float getCurrentScrollPosition()
    {
        // Returns -1 for a tab outside 0 to 3; setCurrentScrollPosition ignores such tabs.
        float currentScrollPos = -1F;

        if (currentTab == 0)
        {
            currentScrollPos = scrollPosAttack;
        }
        else if (currentTab == 1)
        {
            currentScrollPos = scrollPosDefense;
        }
        else if (currentTab == 2)
        {
            currentScrollPos = scrollPosHero;
        }
        else if (currentTab == 3)
        {
            currentScrollPos = scrollPosCar;
        }

        return currentScrollPos;
    }

    private void setCurrentScrollPosition(float value)
    {
        if (currentTab == 0)
        {
            scrollPosAttack = value;
        }
        else if (currentTab == 1)
        {
            scrollPosDefense = value;
        }
        else if (currentTab == 2)
        {
            scrollPosHero = value;
        }
        else if (currentTab == 3)
        {
            scrollPosCar = value;
        }
    }

    private float trimScollPosition(float scrollValue)
    {
        // Clamps between 0 and a lower limit of half the item count times itemSize, plus one
        // itemSize; with 16 items and itemSize 100 the range is -700 to 0.
        scrollValue = Mathf.Min(0, scrollValue);
        scrollValue = Mathf.Max(-currentChar.Length * itemSize * 0.5f + itemSize, scrollValue);
        return scrollValue;
    }
        
    private void drawLeftButtons()
    {
        // Buttons sit in one column of slots, slot i at (btnSize + spacing) * i: tick 0, cross 1,
        // delete 2, translate 3, rotate 4. At height 1000, btnSize is 120 and the rotate slot
        // starts 520 px into the group, which starts at y 80.
        float btnSize = 0.12F * Screen.height;
        float spacing = 10F;
        GUI.BeginGroup(new Rect(spacing, 0.08F * Screen.height, btnSize, 1F * Screen.height));
        if (buildingState == BuildState.Focus)
        {
            if (GUI.Button(new Rect(0F, 0F, btnSize, btnSize), String.Empty, btnTick))
            {
                // In the tutorial, a blocked click ends the group before returning so BeginGroup
                // and EndGroup stay balanced.
                if (isTutorialMode)
                {
                    if (tutorialCurrentStep == TUTORIAL_STEP_TICK1 || tutorialCurrentStep == TUTORIAL_STEP_TICK2
                        || tutorialCurrentStep == TUTORIAL_STEP_TICK3 || tutorialCurrentStep == TUTORIAL_STEP_TICK4)
                    {
                        tutorialCurrentStep++;
                        tutorialHandle();
                    }
                    else
                        { GUI.EndGroup(); return; }
                }
                clickButtonOk();
            }
            if (GUI.Button(new Rect(0F, (btnSize + spacing) * 1, btnSize, btnSize), String.Empty, btnCross))
            {
                if (isTutorialMode)
                    { GUI.EndGroup(); return; }
                clickButtonCancel();
            }
            if (!justClickedDeleteButton)
            {
                if (savedCharacterData != null)
                {
                    // Delete appears only for existing characters, and not when either the focused
                    // character or the selected item is a core type.
                    if (!CharacterData.isCore(savedCharacterData.characterType) && !CharacterData.isCore(selectedCharacterType))
                    {
                        if (GUI.Button(new Rect(0F, (btnSize + spacing) * 2, btnSize, btnSize), String.Empty, btnDelete))
                        {
                            if (isTutorialMode)
                                { GUI.EndGroup(); return; }
                            clickButtonDelete();
                        }
                    }
                }
                GUIStyle translocateToUse = (adjustState == AdjustState.Translate) ? btnTranslocateClicked : btnTranslocate;
                if (savedCharacterData != null || savedCharacterData == null)
                {
                    if (GUI.Button(new Rect(0F, (btnSize + spacing) * 3, btnSize, btnSize), String.Empty, translocateToUse))
                    {
                        if (isTutorialMode)
                            { GUI.EndGroup(); return; }
                        clickButtonTranslate();
                    }
                }
                GUIStyle rotateToUse = (adjustState == AdjustState.Rotate) ? btnAngleClicked : btnAngle;
                // Rotate appears for existing characters whose data allows rotation, or for new
                // ones whose selected type allows it.
                if (   (savedCharacterData != null && savedCharacterData.canRotate())
                    || (savedCharacterData == null && CharacterData.checkIfCanRotate(selectedCharacterType)))
                {
                    if (GUI.Button(new Rect(0F, (btnSize + spacing) * 4, btnSize, btnSize), String.Empty, rotateToUse))
                    {
                        if (isTutorialMode)
                        {
                            if (tutorialCurrentStep == TUTORIAL_STEP_ADJUST_ANGLE)
                            {
                                tutorialCurrentStep++;
                                tutorialHandle();
                            }
                            else
                                { GUI.EndGroup(); return; }
                        }
                        clickButtonRotate();
                    }
                }
            }
        }
        // The back button is placed relative to the bottom of the screen and is drawn in both Idle
        // and Focus.
        if (GUI.Button(new Rect(0F, 0.9F * Screen.height - btnSize, btnSize, btnSize), String.Empty, btnBack))
        {
            if (isTutorialMode)
            {
                if (tutorialCurrentStep == TUTORIAL_STEP_BACK)
                {
                    tutorialCurrentStep++;
                    tutorialHandle();
                }
                else
                    { GUI.EndGroup(); return; }
            }
            quit();
        }
        GUI.EndGroup();
    }

    private void drawRightPanel()
    {
        GUI.BeginGroup(rectRightPanel);
        float toolbarLeftSpace = 12F;
        float toolbarWidth = rectRightPanel.width - toolbarLeftSpace*2;
        // The toolbar height is 15% of the panel width, and the content group starts 4 px above
        // its bottom edge so the two overlap.
        float toolbarHeight = rectRightPanel.width*0.15F;
        currentTab = GUI.Toolbar(new Rect(toolbarLeftSpace, 0, toolbarWidth, toolbarHeight), currentTab, new Texture2D[]{ tab1, tab2, tab3, tab4 }, toolbar);

        float panelWidth = rectRightPanel.width;
        float panelHeight = rectRightPanel.height - toolbarHeight;
        GUI.BeginGroup(new Rect(0, toolbarHeight-4, panelWidth, panelHeight));

        GUI.Box(new Rect(0, 0, panelWidth, panelHeight), String.Empty, constructionPanel);
        drawPanelContent(panelWidth, panelHeight);

        GUI.EndGroup();

        GUI.EndGroup();
    }

    private void drawPanelContent(float panelWidth, float panelHeight)
    {
        // The toolbar is drawn just before this, so a changed value means the tab switched; the
        // grid is rebuilt and the old slot selection cleared.
        if (GUI.changed)
        {
            selectedGridIndex = -1; // deselect selected item of previous tab
            refreshTabContent();
        }

        // draw mainContent of the selected tab
        float mainContentLeftSpace = 16;
        GUI.BeginGroup(new Rect(mainContentLeftSpace, mainContentLeftSpace, panelWidth-mainContentLeftSpace*2, panelHeight*0.568F));
        // Two columns split the inner width evenly; rows are rounded up, so 15 items make 8 rows
        // with one button in the last row.
        itemSize = (panelWidth-mainContentLeftSpace*2) * 0.5F;
        float visibleRectWidth;
        int evenItemCount = (currentChar.Length % 2 == 0) ? currentChar.Length : currentChar.Length+1;
        visibleRectWidth = itemSize * (evenItemCount) * 0.5F;
        float scrollLeftMargin = 0;
        // The tab's scroll offset, between 0 and a negative limit, shifts every row up by the same
        // amount.
        float scrollPosTop = (currentTab == 0) ? scrollPosAttack : (currentTab == 1) ? scrollPosDefense : (currentTab == 2) ? scrollPosHero : scrollPosCar;

        float gridSpacing = Screen.height*0.018f;
        float shownItemWidth = (itemSize - gridSpacing*0.5F);
        float shownItemHeight = (itemSize - gridSpacing*0.5F);
        int rowNumberInGrid = (currentChar.Length % 2 == 0) ? currentChar.Length / 2 : (currentChar.Length+1) / 2;
        int columnNumberInGrid = 2; // always 2
        for (int rowInGrid = 0; rowInGrid < rowNumberInGrid; rowInGrid++)
        {
            // each row
            for (int columnInGrid = 0; columnInGrid < columnNumberInGrid; columnInGrid++)
            {
                // each column
                int charIndex = rowInGrid*columnNumberInGrid + columnInGrid;
                if (charIndex < currentChar.Length)
                {
                    // A button counts as clicked only if no drag happened this frame; the
                    // highlight compares types, so it persists across tabs for the placeable item.
                    if (GUI.Button(new Rect(scrollLeftMargin + (shownItemWidth+gridSpacing) * columnInGrid, scrollPosTop + (shownItemHeight+gridSpacing) * rowInGrid, shownItemWidth, shownItemHeight), currentChar[charIndex],
                        (isThisAlreadySelectedGrid(charIndex))?gridSelected:currentGrid) && !isScrolling)
                    {
                        if (isTutorialMode)
                        {
                            if (tutorialCurrentStep == TUTORIAL_STEP_SELECT_WIZ1 && charIndex == 0)
                            {
                                tutorialCurrentStep++;
                                tutorialHandle();
                            }
                            else
                                { GUI.EndGroup(); return; }
                        }

                        {
                            // Any slot updates the description and the item used by info, buy and
                            // upgrade, but only Available items become the type placed by tapping
                            // the car.
                            selectedGridIndex = charIndex;
                            if (currentTab == 0) // attack
                            {
                                if (charAttackState[charIndex] == ItemState.Available)
                                {
                                    selectedCharacterType = charTypeAttackOrder[charIndex];      
                                                                      selectedCharTexture = charAttack[charIndex];

// refresh mass
refreshSelectedCharacterMassAtTop();
                                }
                                selectedItemType = charTypeAttackOrder[charIndex];
                                updateDescriptionAndLvIcon(selectedItemType);
                                clickedItemTexture = charAttack[charIndex];
                            }
                            else if (currentTab == 1) // defense
                            {
                                if (charDefenseAndBrickState[charIndex] == ItemState.Available)
                                {
                                    selectedCharacterType = charTypeDefenseAndBrickOrder[charIndex];
                                                                      selectedCharTexture = charDefenseAndBrick[charIndex];
                                    refreshSelectedCharacterMassAtTop();
                                }
                                selectedItemType = charTypeDefenseAndBrickOrder[charIndex];
                                updateDescriptionAndLvIcon(selectedItemType);
                                clickedItemTexture = charDefenseAndBrick[charIndex];
                            }
                            else if (currentTab == 2) // hero
                            {
                                if (charHeroState[charIndex] == ItemState.Available)
                                {
                                    selectedCharacterType = charTypeHeroOrder[charIndex];
                                                                      selectedCharTexture = charHero[charIndex];
                                    refreshSelectedCharacterMassAtTop();
                                }
                                selectedItemType = charTypeHeroOrder[charIndex];
                                updateDescriptionAndLvIcon(selectedItemType);
                                clickedItemTexture = charHero[charIndex];
                            }
                            else if (currentTab == 3) // car
                            {
                                // select car                                
                                if (charCarState[charIndex] == ItemState.Available)
                                {
                                    CharacterData tmpCharData = charDataDb.getCharacterData(charTypeCarOrder[charIndex], 0);
                                    // A car is swapped in only if the characters already placed
                                    // weigh no more than its capacity; otherwise a toast shows the
                                    // car's capacity.
                                    if (characterMass <= tmpCharData.mass) // characters are placed inside of an available car
                                    {
                                        selectCar(charTypeCarOrder[charIndex]);
                                    }
                                    else
                                    {
                                        string loadToastMessage = LocalizationText.GetText("car mass underload 1") + tmpCharData.mass + LocalizationText.GetText("car mass underload 2");
                                        loadToast(loadToastMessage, 2.5F);
                                    }
                                }

                                selectedItemType = charTypeCarOrder[charIndex];
                                updateDescriptionAndLvIcon(selectedItemType);
                                clickedItemTexture = charCar[charIndex];

                                // Recomputed after every car click, so the top bar shows the new
                                // capacity when the car was swapped.
                                refreshTopBarMass();
                            }
                        }
                    }

                } // end charIndex < currentChar.Length
            } // end column grid loop
        } // end row grid loop
        GUI.EndGroup();
        

        // draw description and buttons of the selected tab
        GUI.BeginGroup(new Rect(0, panelHeight*0.568F, panelWidth, panelHeight*0.432F));
        {
            // char name
            GUI.Label(new Rect(0, 0, panelWidth, panelHeight*0.073F), characterName, characterNameLabel);
            // char description
            GUI.BeginGroup(new Rect(panelWidth*0.04F, panelHeight*0.073F, panelWidth - panelWidth*0.04F*2, panelHeight*0.359F));
            {
                GUI.Label(new Rect(0, 0, panelWidth - panelWidth*0.04F*2, panelHeight*0.2F), characterDescription, decriptionLabel);
                // right-bottom buttons
                // info
                float rightButtonSize = panelHeight*0.12F;
                float rightButtonSpace = rightButtonSize*0.14F;
                GUI.BeginGroup(new Rect(0, panelHeight*0.2F + rightButtonSpace, panelWidth, rightButtonSize));
                {
                    // The info, buy or upgrade and price widgets only appear once a slot has been
                    // clicked on the current tab.
                    if (selectedGridIndex != -1 && selectedItemType != -1)
                    {
                        if (GUI.Button(new Rect(0, 0, rightButtonSize, rightButtonSize), String.Empty, btnInfo))
                        {
                            if (isTutorialMode)
                                { GUI.EndGroup(); GUI.EndGroup(); GUI.EndGroup(); return; } // closes the description's three groups
                            callInfoOrLvUpDialog(true, selectedItemType); // pop up info dialog
                        }
                        // upgrade or buy
                        bool itemLocked = (getItemState(selectedGridIndex) == ItemState.Locked);
                        bool itemCannotBuy = false;
                        if (selectedGridIndex != -1 && getItemState(selectedGridIndex) != ItemState.CannotBuy)
                        {
                            GUIStyle rtBtnToUse = (itemLocked) ? btnBuy : btnUpgrade;
                            if (currentTab != 3 || itemLocked)
                            {
                                if (GUI.Button(new Rect(rightButtonSize + rightButtonSpace, 0, rightButtonSize, rightButtonSize), String.Empty, rtBtnToUse))
                                {
                                    if (isTutorialMode)
                                        { GUI.EndGroup(); GUI.EndGroup(); GUI.EndGroup(); return; } // closes the description's three groups
                                    if (itemLocked) // pop up buy dialog
                                    {
                                        int buyPrice = CharacterBuy.getInstance().getBuyPrice(selectedItemType);
                                        GameObject dialogObj = (GameObject)Instantiate(Resources.Load("GUI/BasicDialog"));
                                        BasicDialog basicDialog = dialogObj.GetComponent<BasicDialog>();
                                        // The Yes choice is handled by DialogMaker, which reads
                                        // selectedItemType when clicked; hasDialog stays set until
                                        // that dialog's handlers clear it.
                                        basicDialog.startYesNoDialogWithText("Do you want to buy this item with " + buyPrice + " Gold?", new DialogMaker(this), coin);
                                        hasDialog = true;
                                    }
                                    else // pop up upgrade dialog
                                    {
                                        callInfoOrLvUpDialog(false, selectedItemType);
                                    }
                                }
                            }
                        }
                        else
                        {
                            itemCannotBuy = true;
                        }
                        // show gold needed
                        float iconSizeOfLvOrGold = rightButtonSize*0.5F;
                        float maxGoldIconSize = iconSizeOfLvOrGold*1.3F;
                        Rect levelIconRect = new Rect((rightButtonSize + rightButtonSpace)*2, rightButtonSize - iconSizeOfLvOrGold - 2, iconSizeOfLvOrGold, iconSizeOfLvOrGold);
                        // Unowned items show a coin with the buy price and the minimum level;
                        // owned non-car items show the level button and their level; owned cars
                        // show no icon and an empty label.
                        if (itemCannotBuy || itemLocked)
                        {
                            // draw gold icon
                            GUI.DrawTexture(levelIconRect, coin);
                        }
                        else if (currentTab != 3)
                        {
                            //card level
                            GUI.Button(levelIconRect, String.Empty, btnLv);
                        }
                        // write number of gold if icon is shown as gold icon
                        string iconValue = null;                        
                        if (itemCannotBuy || itemLocked)
                        {
                            int buyPrice = CharacterBuy.getInstance().getBuyPrice(selectedItemType);
                            iconValue = buyPrice.ToString();
                        }
                        else if (currentTab != 3)
                        {
                            iconValue = levelIconValue.ToString();
                        }
                        GUI.Label(new Rect((rightButtonSize + rightButtonSpace)*2 + iconSizeOfLvOrGold + 2, rightButtonSize - maxGoldIconSize, maxGoldIconSize, maxGoldIconSize), iconValue, bottomLabel);
                        // write min lv needed to buy
                        if (itemCannotBuy || itemLocked)
                        {
                            int minLvNeededToBuy = CharacterBuy.getInstance().getMinLvToBuy(selectedItemType);
                            string minLvNeededString = LocalizationText.GetText("Min.Lv needed: ") + minLvNeededToBuy;
                            GUI.Label(new Rect(levelIconRect.x, -10, maxGoldIconSize, maxGoldIconSize), minLvNeededString, bottomLabelGreen);
                        }
                    }
                }
                GUI.EndGroup();
            }
            GUI.EndGroup();
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// The toast blocks all touches for as long as it stays up, through the coroutine below.
    /// </summary>
    private void loadToast(string msg, float toastDuration)
    {
        GameObject toastObj = (GameObject)Instantiate(Resources.Load("GUI/Basic Toast"));
        BasicToast toastScript = toastObj.GetComponent<BasicToast>();
        toastScript.setMsg(msg).setSize(new Vector2(400, 250)).setDuration(toastDuration).commit();
        StartCoroutine(disableTouchWithinDuration(toastDuration));
    }

    private IEnumerator disableTouchWithinDuration(float duration)
    {
        canTouch = false;
        yield return new WaitForSeconds(duration);
        canTouch = true;
    }

    private void refreshTabContent()
    {
        // Each tab pairs its available, locked and gray textures with its states and grid colour;
        // the combined defense and brick arrays serve tab 1.
        if (currentTab == 0)
        {
            refreshCharGridDisplay(charAttack, charAttackLocked, charAttackGray, charAttackState);
            currentGrid = gridYellow;
        }
        if (currentTab == 1)
        {
            refreshCharGridDisplay(charDefenseAndBrick, charDefenseAndBrickLocked, charDefenseAndBrickGray, charDefenseAndBrickState);
            currentGrid = gridGreen;
        }
        if (currentTab == 2)
        {
            refreshCharGridDisplay(charHero, charHeroLocked, charHeroGray, charHeroState);
            currentGrid = gridPurple;
        }
        if (currentTab == 3)
        {
            refreshCharGridDisplay(charCar, charCarLocked, charCarGray, charCarState);
            currentGrid = gridBlue;
        }
    }

    /// <summary>
    /// Reads the state of a slot on the current tab; a tab outside 0 to 3 reports Available.
    /// </summary>
    private ItemState getItemState(int itemIndexInGrids)
    {
        ItemState itemState = ItemState.Available;
        if (currentTab == 0)
        {
            itemState = charAttackState[itemIndexInGrids];
        }
        else if (currentTab == 1)
        {
            itemState = charDefenseAndBrickState[itemIndexInGrids];
        }
        else if (currentTab == 2)
        {
            itemState = charHeroState[itemIndexInGrids];
        }
        else if (currentTab == 3)
        {
            itemState = charCarState[itemIndexInGrids];
        }
        return itemState;
    }

    /// <summary>
    /// Both dialogs share one prefab; passing this as callback lets the popup call
    /// onInfoDialogExit, and the level-up dialog also gets a delegate to refresh the page when an
    /// upgrade succeeds.
    /// </summary>
    private void callInfoOrLvUpDialog(bool isInfoDialog, int charType)
    {
        string path = "GUI/Info-and-level-popup";
            
        GameObject infoDialogObj = (GameObject)Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity);
        DialogCharacterInfo infoPopup = infoDialogObj.GetComponent<DialogCharacterInfo>();
        infoPopup.setCallBack(this);
        infoPopup.setDb(charDataDb, charDecriptionDb);
        if (isInfoDialog)
        {
            infoPopup.setCharacterInfoDialog(charType, Singleton<OwnedItem>.Instance.getLevelOfOwnedCharacter(charType), clickedItemTexture);
        }
        else
        {
            infoPopup.setCharacterLevelUpDialog(charType, Singleton<OwnedItem>.Instance.getLevelOfOwnedCharacter(charType), clickedItemTexture);
            infoPopup.upgradeSuccessDelegate = new UpgradeSuccessDelegate(infoDialogUpgradeSuccessEvent);
        }

        hasDialog = true;
    }

    /// <summary>
    /// After an upgrade, the shown level and the top bar values are refreshed from local data.
    /// </summary>
    private void infoDialogUpgradeSuccessEvent(int charType)
    {
        updateDescriptionAndLvIcon(charType);
        constructionPageStart.setTopBarValue();
    }

    /// <summary>
    /// Matches by character type rather than slot index, so the highlight follows the placeable
    /// item and is false for slots beyond the order array.
    /// </summary>
    private bool isThisAlreadySelectedGrid(int itemIndex)
    {
        bool isSelected = false;
        if (currentTab == 0)
        {
            if (itemIndex < charTypeAttackOrder.Length)
                isSelected = (selectedCharacterType == charTypeAttackOrder[itemIndex]);
        }
        else if (currentTab == 1)
        {
            if (itemIndex < charTypeDefenseAndBrickOrder.Length)
                isSelected = (selectedCharacterType == charTypeDefenseAndBrickOrder[itemIndex]);
        }
        else if (currentTab == 2)
        {
            if (itemIndex < charTypeHeroOrder.Length)
                isSelected = (selectedCharacterType == charTypeHeroOrder[itemIndex]);
        }
        else if (currentTab == 3)
        {
            if (itemIndex < charTypeCarOrder.Length)
                isSelected = (selectedCharacterType == charTypeCarOrder[itemIndex]);
        }
        return isSelected;
    }

    /// <summary>
    /// Handles the buy confirmation: with enough gold it debits the price and adds the character at
    /// level 1 locally, then sends both stores to the server behind a loading popup.
    /// </summary>
    private class DialogMaker : BasicDialog.OnClickListener
    {
        private ConstructionGUI caller;

        public DialogMaker(ConstructionGUI caller)
        {
            this.caller = caller;
        }

        public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog)
        {
            // The price is looked up again at click time from the caller's selectedItemType, the
            // same value used for the prompt text.
            int buyPrice = CharacterBuy.getInstance().getBuyPrice(caller.selectedItemType);
            if (OwnedMoney.getInstance().gold >= buyPrice)
            {
                // send request to server
                OwnedMoney.getInstance().gold -= buyPrice;
                            Singleton<OwnedItem>.Instance.addNewCharacter(caller.selectedItemType, 1);

                // pop up a loading dialog
                GameObject loadingDialogObj = (GameObject)GameObject.Instantiate(Resources.Load("GUI/Toast Loading"));
                ToastLoading loadingDialog = loadingDialogObj.GetComponent<ToastLoading>();
                loadingDialog.loadingMsg = LocalizationText.GetText("updating server...");

                // Set before the requests: an answer that comes at once clears it again.
                caller.hasDialog = true;

                // get return of update successful, and set data to local db, and update the whole status
                OwnedMoney.getInstance().updateToDb(new UpgradeUpdateDbCallBack(caller, loadingDialogObj, true));
                Singleton<OwnedItem>.Instance.updateToDb(new UpgradeUpdateDbCallBack(caller, loadingDialogObj, false));
                        }
                else
                        {
                GameObject dialogObj = (GameObject)Instantiate(Resources.Load("GUI/BasicDialog"));
                BasicDialog basicDialog = dialogObj.GetComponent<BasicDialog>();
                // The close listener clears the caller's hasDialog, which the buy prompt set when
                // it opened.
                basicDialog.startSingleButtonDialogWithText("Not enough gold.", new DialogCloseListener(caller), null);
            }
            // The yes/no dialog is removed whichever branch ran.
            Destroy(dialog);
        }

        private class DialogCloseListener : BasicDialog.OnClickListener
        {
            private ConstructionGUI caller;

            public DialogCloseListener(ConstructionGUI caller)
            {
                this.caller = caller;
            }

            public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog)
            {
                caller.hasDialog = false;
                Destroy(dialog);
            }

            public void onYesNoDialogNoClicked(int dialogId, GameObject dialog)
            {
            }
        }

        /// <summary>
        /// Declining only clears the flag so input and drawing resume.
        /// </summary>
        public void onYesNoDialogNoClicked(int dialogId, GameObject dialog)
        {
            caller.hasDialog = false;
        }
    }

    public void onInfoDialogExit(GameObject dialog)
    {
        hasDialog = false;
        Destroy(dialog.gameObject);
    }

    /// <summary>
    /// One instance per server request: the money store and the owned-item store each report here,
    /// and the flag records which one so a failure retries only that store.
    /// </summary>
    private class UpgradeUpdateDbCallBack : ResultCallBack
    {
        private ConstructionGUI caller;
        private GameObject loadingDialog;
        private bool isUpdateMoneyDb;

        public UpgradeUpdateDbCallBack(ConstructionGUI caller, GameObject loadingDialog, bool isUpdateMoneyDb)
        {
            this.caller = caller;
            this.loadingDialog = loadingDialog;
            this.isUpdateMoneyDb = isUpdateMoneyDb;
        }

        public void onResult(bool success, Exception ex, int appErrorCode)
        {
            if (success)
            {
                caller.countSuccess++;
                // Only when both requests have succeeded are item states reread at the current
                // level, the grid rebuilt and the top bar refreshed; then the count resets and
                // input resumes.
                if (caller.countSuccess == caller.serverNumberNeededForUpdate)
                {
                    caller.setItemStatesFromLocalDb(Singleton<BasicInfo>.Instance.level);
                    caller.refreshTabContent();
                    caller.constructionPageStart.setTopBarValue();

                    // reset success count
                    caller.countSuccess=0;

                    // destroy loading popup
                    Destroy(loadingDialog);
                    caller.hasDialog = false;
                }
            }
            else
            {
                // An app error code of 0 is reported as no connection; any other code is logged
                // and shown with the exception message. In both cases the loading popup is hidden,
                // not destroyed, so a retry can show it again.
                if (appErrorCode == 0)
                {
                    GameObject dialogObj = (GameObject)Instantiate(Resources.Load("GUI/BasicDialog"), Vector3.zero, Quaternion.identity);
                    BasicDialog basicDialog = dialogObj.GetComponent<BasicDialog>();
                    BasicDialog.OnClickListener dialogCloseListener = null;
                    if (isUpdateMoneyDb)
                    {
                        dialogCloseListener = new UpdateMoneyErrorDialog(loadingDialog, caller);
                    }
                    else
                    {
                        dialogCloseListener = new UpdateOwnedItemErrorDialog(loadingDialog, caller);
                    }
                    basicDialog.startSingleButtonDialogWithText("No Internet Connection", dialogCloseListener, null);
                    loadingDialog.SetActive(false);
                }
                else
                {
                    SendLog.getInstance().error("BattleSceneEndGame -> UpdateServerResultCallBack:" + ex.Message + " appErrorCode: " + appErrorCode + " acctId: " + Singleton<BasicInfo>.Instance.acctId);
                    String errorMsg = ex.Message + " " + appErrorCode;
                    GameObject dialogObj = (GameObject)Instantiate(Resources.Load("GUI/BasicDialog"), Vector3.zero, Quaternion.identity);
                    BasicDialog basicDialog = dialogObj.GetComponent<BasicDialog>();
                    BasicDialog.OnClickListener dialogCloseListener = null;
                    if (isUpdateMoneyDb)
                    {
                        dialogCloseListener = new UpdateMoneyErrorDialog(loadingDialog, caller);
                    }
                    else
                    {
                        dialogCloseListener = new UpdateOwnedItemErrorDialog(loadingDialog, caller);
                    }
                    basicDialog.startSingleButtonDialogWithText(errorMsg, dialogCloseListener, null);
                    loadingDialog.SetActive(false);
                }
            }
        }
    }

    private class UpdateMoneyErrorDialog : BasicDialog.OnClickListener
    {
        private GameObject loadingDialog;
        private ConstructionGUI caller;

        public UpdateMoneyErrorDialog(GameObject loadingDialog, ConstructionGUI caller)
        {
            this.loadingDialog = loadingDialog;
            this.caller = caller;
        }

        /// <summary>
        /// Retry re-sends only the money store with a new callback and shows the loading popup
        /// again; a success there still adds to the shared success count.
        /// </summary>
        public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog)
        {
            OwnedMoney.getInstance().updateToDb(new UpgradeUpdateDbCallBack(caller, loadingDialog, true));
            loadingDialog.SetActive(true);
            Destroy(dialog);
        }

        public void onYesNoDialogNoClicked(int dialogId, GameObject dialog)
        {
        }
    }

    private class UpdateOwnedItemErrorDialog : BasicDialog.OnClickListener
    {
        private GameObject loadingDialog;
        private ConstructionGUI caller;

        public UpdateOwnedItemErrorDialog(GameObject loadingDialog, ConstructionGUI caller)
        {
            this.loadingDialog = loadingDialog;
            this.caller = caller;
        }

        /// <summary>
        /// Retry for the owned-item store, mirroring the money retry.
        /// </summary>
        public void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog)
        {
            Singleton<OwnedItem>.Instance.updateToDb(new UpgradeUpdateDbCallBack(caller, loadingDialog, false));
            loadingDialog.SetActive(true);
            Destroy(dialog);
        }

        public void onYesNoDialogNoClicked(int dialogId, GameObject dialog)
        {
        }
    }
    #endregion GUI helpters

    #region refreshers
    // description    
    private void updateDescriptionAndLvIcon(int charType)
    {
        // Fills the name, short description and owned level used by the description area and the
        // level icon.
        CharacterDescription cDescription = charDecriptionDb.getCharacterDescription(charType);
        if (cDescription == null)
        {
            Debug.Log("cDescription is null: " + charType);
        }
        if (charDecriptionDb == null)
        {
            Debug.Log("charDecriptionDb is null : " + charType);
        }
        characterName = cDescription.name;
        characterDescription = cDescription.shortDescription;
        levelIconValue = Singleton<OwnedItem>.Instance.getLevelOfOwnedCharacter(charType);
    }

    // grid items
    private void refreshCharGridDisplay(Texture2D[] charsAvailable, Texture2D[] charsLocked, Texture2D[] charsCannotBuy, ItemState[] charStates)
    {
        // Rebuilds the grid textures slot by slot from the states: Available uses the normal
        // texture, Locked the locked one and CannotBuy the gray one, all at the same index.
        if (currentChar != null) // clear
        {
            for (int i = 0; i < currentChar.Length; i++)
            {
                currentChar[i] = null;
            }
            currentChar = null;
        }
        currentChar = new Texture2D[charStates.Length];
        for (int i = 0; i < currentChar.Length; i++)
        {
            if (charStates[i] == ItemState.Available)
            {
                currentChar[i] = charsAvailable[i];
            }
            else if (charStates[i] == ItemState.Locked)
            {
                currentChar[i] = charsLocked[i];
            }
            else if (charStates[i] == ItemState.CannotBuy)
            {
                currentChar[i] = charsCannotBuy[i];
            }
        }
    }
    #endregion refreshers

    #region rearrange item orders

    /// <summary>
    /// Each group's base type is passed with its arrays; rearrangeItemOrder uses the base both to
    /// turn types into indexes and to choose which fields receive the result.
    /// </summary>
    private void rearrangeItemOrders(int[] charTypeAttackOrder, int[] charTypeDefenseOrder, int[] charTypeBrickOrder, int[] charTypeHeroOrder, int[] charTypeCarOrder)
    {
        if (charTypeAttackOrder != null)
        {
            rearrangeItemOrder(charTypeAttackOrder, 101, charAttack, charAttackLocked, charAttackGray, charAttackState);
        }
        if (charTypeDefenseOrder != null)
        {
            rearrangeItemOrder(charTypeDefenseOrder, 201, charDefense, charDefenseLocked, charDefenseGray, charDefenseState);
        }
        if (charTypeBrickOrder != null)
        {
            rearrangeItemOrder(charTypeBrickOrder, 301, charBrick, charBrickLocked, charBrickGray, charBrickState);
        }
        if (charTypeHeroOrder != null)
        {
            rearrangeItemOrder(charTypeHeroOrder, 501, charHero, charHeroLocked, charHeroGray, charHeroState);
        }
        if (charTypeCarOrder != null)
        {
            rearrangeItemOrder(charTypeCarOrder, CarType.CAR1, charCar, charCarLocked, charCarGray, charCarState);
        }
    }

    private void rearrangeItemOrder(int[] charTypeInOrder, int firstCharTypeValue, Texture2D[] texsNormal, Texture2D[] texsLocked, Texture2D[] texsGray, ItemState[] itemStates)
    {
        // Each type minus the group's base is an index into the inspector arrays; for example, the
        // first attack entry 104 minus base 101 is 3, so slot 0 shows the inspector's fourth
        // attack texture.
        int[] charIndexInOrder = new int[charTypeInOrder!=null?charTypeInOrder.Length:0];
        for (int i = 0; i < charIndexInOrder.Length; i++)
        {
            charIndexInOrder[i] = charTypeInOrder[i]-firstCharTypeValue;
        }
        // The new arrays have the order array's length, so every type in the order must map to an
        // existing inspector index.
        Texture2D[] tmpTexsNormal = new Texture2D[charTypeInOrder.Length];
        Texture2D[] tmpTexsLocked = new Texture2D[charTypeInOrder.Length];
        Texture2D[] tmpTexsGray = new Texture2D[charTypeInOrder.Length];
        ItemState[] tmpItemStates = new ItemState[charTypeInOrder.Length];
        
        for (int i = 0; i < tmpTexsNormal.Length; i++)
        {
            int sortedIndex = charIndexInOrder[i];
            tmpTexsNormal[i] = texsNormal[sortedIndex];
            tmpTexsLocked[i] = texsLocked[sortedIndex];
            tmpTexsGray[i] = texsGray[sortedIndex];
            tmpItemStates[i] = itemStates[sortedIndex];
        }

        // The base value selects the fields to replace; the new arrays are assigned, not copied
        // into the old ones.
        if (firstCharTypeValue == 101) // attack
        {
            charAttack = tmpTexsNormal;
            charAttackLocked = tmpTexsLocked;
            charAttackGray = tmpTexsGray;
            charAttackState = tmpItemStates;
        }
        else if (firstCharTypeValue == 201) // defense
        {
            charDefense = tmpTexsNormal;
            charDefenseLocked = tmpTexsLocked;
            charDefenseGray = tmpTexsGray;
            charDefenseState = tmpItemStates;
        }
        else if (firstCharTypeValue == 301) // brick
        {
            charBrick = tmpTexsNormal;
            charBrickLocked = tmpTexsLocked;
            charBrickGray = tmpTexsGray;
            charBrickState = tmpItemStates;
        }
        else if (firstCharTypeValue == 501) // hero
        {
            charHero = tmpTexsNormal;
            charHeroLocked = tmpTexsLocked;
            charHeroGray = tmpTexsGray;
            charHeroState = tmpItemStates;
        }
        else if (firstCharTypeValue == CarType.CAR1)
        {
            charCar = tmpTexsNormal;
            charCarLocked = tmpTexsLocked;
            charCarGray = tmpTexsGray;
            charCarState = tmpItemStates;
        }
    }

    #endregion rearrange item orders

    #region tutorial
    // tutorial mode
    [HideInInspector] public bool isTutorialMode;
    /// <summary>
    /// Index into the step sequence below; each accepted tutorial action increments it and calls
    /// tutorialHandle to move the finger.
    /// </summary>
    public int tutorialCurrentStep = 0;

    // finger animation
    private float fingerAnimSizePlus;
    private bool fingerAnimSizeIsPositive;
    private Rect fingerRect;
    private Vector2 fingerPos = Vector2.zero;

    // finger horiontal swing
    private float tutorialModeAdjustAngle = 0f;
    private float tutroialModeAdjustAngleTarget = 0f;

    #region steps
    /// <summary>
    /// Steps run in order: select the first item, place it and confirm three times, place a fourth,
    /// open rotate, drag the angle, confirm, then press back.
    /// </summary>
    private int TUTORIAL_STEP_SELECT_WIZ1 = 0;
    private int TUTORIAL_STEP_PLACE_WIZ1 = 1;
    private int TUTORIAL_STEP_TICK1 = 2;
    private int TUTORIAL_STEP_PLACE_WIZ2 = 3;
    private int TUTORIAL_STEP_TICK2 = 4;
    private int TUTORIAL_STEP_PLACE_WIZ3 = 5;
    private int TUTORIAL_STEP_TICK3 = 6;
    private int TUTORIAL_STEP_PLACE_WIZ4 = 7;
    private int TUTORIAL_STEP_ADJUST_ANGLE = 8;
    private int TUTORIAL_STEP_DRAG_ANGLE = 9;
    private int TUTORIAL_STEP_TICK4 = 10;
    private int TUTORIAL_STEP_BACK = 11;
    
    #endregion steps

    /// <summary>
    /// Enabled in the drag-angle step and disabled in the following confirm step.
    /// </summary>
    private bool fingerShowHorizontalSwing; // for drag angle

    // indicating tip
    private Rect fingerTipRegion;

    // for drag angle
    private float fingerHorizontalSwingLength = 0;
    private float fingerHorizontalSwingCurAdd = 0;

    public void tutorialStart()
    {
        // The finger is sized from the item panel width, 25% wide and 1.3625 times that tall, so
        // this must run after Start has measured the panel.
        float iconWidthAndHeight = rectRightPanel.width * 0.25f;
        fingerRect = new Rect(0, 0, iconWidthAndHeight, iconWidthAndHeight * 1.3625f);
        if (isTutorialMode == true)
        {
            tutorialCurrentStep = 0;
            tutorialHandle();
        }
    }

    private void tutorialFixedUpdate()
    {
        // The size change itself swings between -4 and 4 in 0.5 steps and is added to width and
        // height every tick, so the finger grows and shrinks around its size rather than drifting.
        float max = 4f;
        float min = -4f;
        if (fingerAnimSizePlus >= max)
            fingerAnimSizeIsPositive = false;
        else if (fingerAnimSizePlus <= min)
            fingerAnimSizeIsPositive = true;
        if (fingerAnimSizeIsPositive)
            fingerAnimSizePlus += 0.5f;
        else
            fingerAnimSizePlus -= 0.5f;

        fingerRect.width += fingerAnimSizePlus;
        fingerRect.height += fingerAnimSizePlus;

        // for horizontal swing
        if (fingerShowHorizontalSwing)
        {
            // Slides the finger 4 px right per tick until it has moved the swing length, then
            // jumps back; with a 500 px panel the length is 200, so 50 ticks per sweep.
            if (fingerHorizontalSwingCurAdd < fingerHorizontalSwingLength)
            {
                fingerRect.x += 4;
                fingerHorizontalSwingCurAdd += 4;
            }
            else
            {
                fingerRect.x -= fingerHorizontalSwingCurAdd;
                fingerHorizontalSwingCurAdd = 0;
            }
        }
    }

    private void tutorialOnGUI()
    {
        if (isTutorialMode)
        {
            // During placement steps the target area is drawn as well; it is only on screen after
            // a missed tap, because a hit makes tutorialHandle move it off screen.
            if (tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ1 || tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ2
                || tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ3 || tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ4)
            {
                GUI.DrawTexture(fingerTipRegion, fingerTipIndicator);
            }
            GUI.DrawTexture(fingerRect, fingerIcon);
        }
    }

    private bool TutorialCanTouch(Vector2 touchPos)
    {
        // The target is a square of 7% of screen height with a 43 px minimum, shifted left by a
        // fifth of its size from the finger; at height 1000 it is 70 px, shifted 14 px. Outside
        // placement steps every car-panel tap is refused.
        float tmpGUISize = Mathf.Max(Screen.height * 0.07f, 43);
        float gapSize = tmpGUISize * 0.2f;
        float y_position = tmpGUISize * 0;
        if (tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ1 || tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ2
            || tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ3 || tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ4)
        {
            Rect fingerTipTmp = new Rect(fingerRect.x - gapSize, fingerRect.y - y_position, tmpGUISize, tmpGUISize);
            fingerTipRegion = fingerTipTmp;
            // Touch y counts from the bottom while the rect counts from the top, so it is flipped
            // before the test.
            touchPos.y = Screen.height - touchPos.y;
            if (fingerTipTmp.Contains(touchPos))
            {
                tutorialCurrentStep++;
                tutorialHandle();
                return true;
            }
        }
        return false;
    }

    private void tutorialHandle()
    {
        // Starts by moving the target area off screen with zero size; placement steps reposition
        // it only when TutorialCanTouch runs.
        fingerTipRegion = new Rect(Screen.width, Screen.height, 0, 0);
        if (tutorialCurrentStep == TUTORIAL_STEP_SELECT_WIZ1)
        {
            float x_position = rectRightPanel.x + rectRightPanel.width * 0.3f;
            float y_position = rectRightPanel.y + rectRightPanel.width * 0.64f - rectRightPanel.width * 0.28f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
        }
        else if (tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ1)
        {
            float x_position = rectConstructionPanel.x + rectConstructionPanel.width*0.35f;
            float y_position = rectConstructionPanel.y + rectConstructionPanel.height*0.44f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
        }
        else if (tutorialCurrentStep == TUTORIAL_STEP_TICK1)
        {
            // Button targets reuse drawLeftButtons' layout: slot n is at 0.08 of screen height
            // plus (btnSize + spacing) times n, with the finger offset 70% of a button into it.
            float btnSize = 0.12F * Screen.height;
            float spacing = 10F;
            float x_position = spacing + btnSize * 0.7f;
            float y_position = 0.08F * Screen.height + (btnSize + spacing) * 0 + btnSize*0.7f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
        }
        else if (tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ2)
        {
            float x_position = rectConstructionPanel.x + rectConstructionPanel.width*0.65f;
            float y_position = rectConstructionPanel.y + rectConstructionPanel.height*0.44f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
        }
        else if (tutorialCurrentStep == TUTORIAL_STEP_TICK2)
        {
            float btnSize = 0.12F * Screen.height;
            float spacing = 10F;
            float x_position = spacing + btnSize * 0.7f;
            float y_position = 0.08F * Screen.height + (btnSize + spacing) * 0 + btnSize*0.7f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
        }
        else if (tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ3)
        {
            float x_position = rectConstructionPanel.x + rectConstructionPanel.width*0.3f;
            float y_position = rectConstructionPanel.y + rectConstructionPanel.height*0.3f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
        }
        else if (tutorialCurrentStep == TUTORIAL_STEP_TICK3)
        {
            float btnSize = 0.12F * Screen.height;
            float spacing = 10F;
            float x_position = spacing + btnSize * 0.7f;
            float y_position = 0.08F * Screen.height + (btnSize + spacing) * 0 + btnSize*0.7f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
        }
        else if (tutorialCurrentStep == TUTORIAL_STEP_PLACE_WIZ4)
        {
            float x_position = rectConstructionPanel.x + rectConstructionPanel.width*0.4f;
            float y_position = rectConstructionPanel.y + rectConstructionPanel.height*0.68f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
        }
        else if (tutorialCurrentStep == TUTORIAL_STEP_ADJUST_ANGLE)
        {
            float btnSize = 0.12F * Screen.height;
            float spacing = 10F;
            float x_position = spacing + btnSize * 0.7f;
            // Slot 4 is the rotate button in drawLeftButtons.
            float y_position = 0.08F * Screen.height + (btnSize + spacing) * 4 + btnSize*0.7f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
        }
        else if (tutorialCurrentStep == TUTORIAL_STEP_DRAG_ANGLE)
        {
            float x_position = rectConstructionPanel.x + rectConstructionPanel.width*0.4f;
            float y_position = rectConstructionPanel.y + rectConstructionPanel.height*0.2f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
            fingerShowHorizontalSwing = true;
            fingerHorizontalSwingLength = rectConstructionPanel.width*0.4f;

            // Update advances past this step once a drag has set the recorded angle above 15
            // degrees; the recorded angle is reset here so only drags in this step count.
            tutroialModeAdjustAngleTarget = 15f;
            tutorialModeAdjustAngle = 0f;
        }
        else if (tutorialCurrentStep == TUTORIAL_STEP_TICK4)
        {
            fingerShowHorizontalSwing = false;
            float btnSize = 0.12F * Screen.height;
            float spacing = 10F;
            float x_position = spacing + btnSize * 0.7f;
            float y_position = 0.08F * Screen.height + (btnSize + spacing) * 0 + btnSize*0.7f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
        }
        else if (tutorialCurrentStep == TUTORIAL_STEP_BACK)
        {
            float btnSize = 0.12F * Screen.height;
            float spacing = 10F;
            float x_position = spacing + btnSize * 0.7f;
            float y_position = 0.08F * Screen.height + (btnSize + spacing) * 6 + btnSize*0.3f;
            fingerRect.x = x_position;
            fingerRect.y = y_position;
        }
    }

    #endregion tutorial
}
