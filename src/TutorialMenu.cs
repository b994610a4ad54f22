/*
 * Runs the main menu tutorial as a numbered series of steps. Each step moves an invisible anchor
 * widget onto a menu control, places an arrow at it, and may show a hint text and a highlight
 * behind it. Update reads the saved TutorialMenuStatus, picks a start step when none is set, and
 * starts WaitFrame whenever the static NumberCurentStep differs from NumberSavedStep; ChangeStep
 * then calls the matching Step method. Step_2_1, Step_3_1, Step_4_2 and Step_Final_menu save
 * statuses 1 to 4, so a restart resumes at the start of the last begun part, and status 4 switches
 * the tutorial off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialMenu : MonoBehaviour
{

    public GameObject Container;
    /// <summary>
    /// Each step sets this widget's size and position to the target control; the arrow and the
    /// highlight take their place from it.
    /// </summary>
    public UIWidget CenterPositionary;
    public UISprite BtnPet;
    public UISprite BtnShop;
    public UISprite ButtonSet;
    public UISprite BtnMelee;
    public UISprite BtnBuy;
    public UISprite AnchorLeftBottom_BtnBack;
    public UISprite SpriteArrowL;
    public UIScrollView ScrollViewItem;
    public UIWidget BtnStartGame;
    public UILabel LabelName;
    public GameObject ContainerArrow;
    public GameObject ContainerMessage;
    public GameObject ContainerSingleBattle;
    public GameObject ContainerPVEBattle;
    public UITexture CurrentHighlightedButtonBack;
    /// <summary>
    /// Steps show entries 0 to 4 by index, so the order of the list matters.
    /// </summary>
    private List<string> messages = new List<string>()
        {
            //1
            "First, visit Pets shop to find yourself a new pet",
            //2
            "Congrats! You find your new Pet friend! Now pick a perfect weapon",
            //3
            "Enter your name here",
            //4
            "Well done!  You got all you need to fight in a battle",
            //5
            "Push “battle” to go online multiplayer, push “Single” to go offline battle or Push ”adventure” to go Pve mode",
            //6
            "Here you can choose an arena to fight. Just click Go!"
        };



    public static TutorialMenu instance;

    //Для работы открытия окон
    public static int NumberCurentStep = 0;
    //Переменая для запоминовонания крайнего шага
    public static int NumberSavedStep = 0;

    /// <summary>
    /// Named integer ids. Values repeat (BtnPet and BtnBack are 3, ItemActive and btnBuy are 8), so
    /// one value can stand for more than one name.
    /// </summary>
    public static class buttonTutorialIds
    {
        public const int BtnPet = 3;
        public const int BtnBack = 3;
        public const int WindowInfo = 4;
        public const int BtnMelle = 5;
        public const int Items_0 = 6;
        public const int ItemActive = 8;
        public const int btnBuy = 8;
        public const int btnSet = 9;
        public const int BtnShop = 10;
        public const int WepInfo = 11;
        public const int LabelName = 12;
        public const int Multiplayer = 13;

    }
    /// <summary>
    /// Its productItemlist supplies the first shop item, whose icon steps 2 and 7 point at.
    /// </summary>
    public ItemLoader GridItem;
    public UILabel TextInfo;


	public UISprite BattleButtonsBackSprite;

    /// <summary>
    /// Registers the static instance and hides the highlight until a step turns it on.
    /// </summary>
    void Start()
    {
        instance = this;

        SetupHighlitiedButtonBack(false);
    }



    //Функция выполняющая действия. Шагом раньше
    void ChangeStep()
    {

        // Recording the step here as well keeps Update from seeing a pending change once the step
        // has run, whoever called ChangeStep.
        NumberSavedStep = NumberCurentStep;

        // Steps 1 to 4 cover the pet part, 5 to 9 the weapon part, 10 the name, 11 the battle
        // choice and 12 the end; any other number does nothing.
        switch (NumberCurentStep)
        {
            case 1: Step_1_1();
                break;
            case 2: Step_1_2();
                break;
            case 3: Step_1_3();
                break;
            case 4: Step_1_4();
                break;
            case 5: Step_2_1();
                break;
            case 6: Step_2_2();
                break;
            case 7: Step_2_3();
                break;
            case 8: Step_2_4();
                break;
            case 9: Step_2_5();
                break;
            case 10: Step_3_1();
                break;
            case 11: Step_4_1();
                break;
            case 12: Step_Final_menu();
                break;
        }

    }

    public void Step_1_1()
    {
        // Tops coins up to 230 only when the saved count is lower; a larger balance is kept.
        if (ProtectedPrefs.LoadInt("CoinsCount_") < 230)
        {
            Debug.Log(ProtectedPrefs.LoadInt("CoinsCount_"));
            Settings.CoinsCount = 230;
        }

        IndicatorsMoneyWindow.Instance.UpdateLabelCoinsAndCrystal();
        ContainerSingleBattle.SetActive(false);
        ContainerPVEBattle.SetActive(false);

		BattleButtonsBackSprite.gameObject.SetActive(false);
        
        // The containers are already hidden when this early return happens.
        if (BtnPet == null)
        {
            Debug.LogError("BtnPet==null");
            return;
        }

        // Stores false under PetGolem_1 and empties the first pet slot holding it, both in
        // Settings.pets and in the saved PetSlotNumber key for that slot.
        string namePet = "PetGolem_1";
        ProtectedPrefs.SaveBool(namePet, false);
        for (int i = 0; i < Settings.pets.Length; i++)
        {
            if (Settings.pets[i] == namePet)
            {
                Settings.pets[i] = string.Empty;
                ProtectedPrefs.SaveString("PetSlotNumber" + i, string.Empty);
                break;
            }
        }


        // Integer division rounds the size down to a multiple of 10: a 137 by 64 button gives a
        // 130 by 60 anchor.
        CenterPositionary.width = (BtnPet.width / 10) * 10;
        CenterPositionary.height = (BtnPet.height / 10) * 10;
        CenterPositionary.transform.position = BtnPet.transform.position;

        // With no rotation, the arrow is moved up by half the anchor height in local units, toward
        // the target's top edge.
        ContainerArrow.transform.eulerAngles = Vector3.zero;
        ContainerArrow.transform.position = CenterPositionary.transform.position;
        ContainerArrow.transform.localPosition += new Vector3(0, CenterPositionary.height / 2, 0);

        //Контейнер c сообщением 
        ContainerMessage.SetActive(true);
        TextInfo.gameObject.SetActive(true);
        TextInfo.text = messages[0];
		
		// The highlight is set up last so it copies the anchor's new position and size.
		SetupHighlitiedButtonBack(true);
    }



    public void Step_1_2()
    {
        // Scrolling is off while the arrow points at the first item, and Step_1_3 turns it back
        // on.
        ScrollViewItem.enabled = false;
        //Контейнер c сообщением 
        ContainerMessage.SetActive(false);
        TextInfo.gameObject.SetActive(false);

        ProductItem item0 = GridItem.productItemlist[0];
        if (item0 == null)
        {
            Debug.LogError("GridItem.productItemlist[0]== null");
            return;
        }

        UITexture icon = item0.itemIcon;
        if (icon == null)
        {
            Debug.LogError("itemIcon==null");
            return;
        }

        // Unlike Step_2_3, this step hides the but object of every listed item.
        foreach (ProductItem productItem in GridItem.productItemlist)
        {
            productItem.but.SetActive(false);
        }


        Vector2 size = new Vector2(icon.width, icon.height);
        // The float quotient is cast to int, which also truncates: 137 gives 130.
        CenterPositionary.width = (int)(size.x / 10) * 10;
        CenterPositionary.height = (int)(size.y / 10) * 10;

        CenterPositionary.transform.position = icon.transform.position;


        ContainerArrow.transform.eulerAngles = Vector3.zero;
        ContainerArrow.transform.position = CenterPositionary.transform.position;
        ContainerArrow.transform.localPosition += new Vector3(0, CenterPositionary.height / 2, 0);
		

        SetupHighlitiedButtonBack(false);
    }

    /// <summary>
    /// Runs a step after two end-of-frame waits; meanwhile the arrow is hidden and the anchor sits
    /// at world position (0, -1.5, 0). ChangeStep then applies NumberCurentStep as it is at that
    /// moment.
    /// </summary>
    IEnumerator WaitFrame()
    {


        yield return new WaitForEndOfFrame();
        ContainerArrow.gameObject.SetActive(false);
        CenterPositionary.transform.position = new Vector3(0, -1.5f, 0);
        yield return new WaitForEndOfFrame();
        ContainerArrow.gameObject.SetActive(true);
        ChangeStep();

    }

    public void Step_1_3()
    {
        ScrollViewItem.enabled = true;
        //Контейнер c сообщением 
        ContainerMessage.SetActive(false);
        TextInfo.gameObject.SetActive(false);
        if (ButtonSet == null)
        {
            Debug.LogError("ButtonSet==null");
            return;
        }

        CenterPositionary.width = (ButtonSet.width / 10) * 10;
        CenterPositionary.height = (ButtonSet.height / 10) * 10;

        CenterPositionary.transform.position = ButtonSet.transform.position;

        // Turned 270 degrees, the arrow is shifted by half the anchor width to the target's right
        // side.
        ContainerArrow.transform.eulerAngles = new Vector3(0, 0, 270);
        ContainerArrow.transform.position = CenterPositionary.transform.position;
        ContainerArrow.transform.localPosition += new Vector3(CenterPositionary.width / 2, 0, 0);
		
        SetupHighlitiedButtonBack(false);
    }

    public void Step_1_4()
    {
        if (SpriteArrowL == null)
        {
            Debug.LogError("SpriteArrowL==null");
            return;
        }

        // Same placement as Step_1_3, aimed at SpriteArrowL.
        CenterPositionary.width = (SpriteArrowL.width / 10) * 10;
        CenterPositionary.height = (SpriteArrowL.height / 10) * 10;

        CenterPositionary.transform.position = SpriteArrowL.transform.position;

        ContainerArrow.transform.eulerAngles = new Vector3(0, 0, 270);
        ContainerArrow.transform.position = CenterPositionary.transform.position;
        ContainerArrow.transform.localPosition += new Vector3(CenterPositionary.width / 2, 0, 0);

        //Контейнер c сообщением 
        ContainerMessage.SetActive(false);
        TextInfo.gameObject.SetActive(false);
		
        SetupHighlitiedButtonBack(false);
    }

    public void Step_2_1()
    {
        // Same top-up as Step_1_1, with a floor of 130 coins.
        if (ProtectedPrefs.LoadInt("CoinsCount_") < 130)
        {
            Debug.Log(ProtectedPrefs.LoadInt("CoinsCount_"));
            Settings.CoinsCount = 130;
        }
        IndicatorsMoneyWindow.Instance.UpdateLabelCoinsAndCrystal();
        // Status 1 makes a later start resume at step 5, this step.
        ProtectedPrefs.SaveInt("TutorialMenuStatus", 1);
        ContainerSingleBattle.SetActive(false);
        ContainerPVEBattle.SetActive(false);
        BattleButtonsBackSprite.gameObject.SetActive(false);
        //Disabled Item
        string nameItem = "WeaponMeleeKirka";
        // Stores false under WeaponMeleeKirka and empties the first equipped slot holding it;
        // unlike the pet slot in Step_1_1, no slot key is saved.
        ProtectedPrefs.SaveBool(nameItem, false);
        for (int i = 0; i < Settings.equippedItems.Length; i++)
        {
            if (Settings.equippedItems[i] == nameItem)
            {
                Settings.equippedItems[i] = string.Empty;
                break;
            }
        }


        if (BtnShop == null)
        {
            Debug.LogError("BtnShop==null");
            return;
        }

        CenterPositionary.width = (BtnShop.width / 10) * 10;
        CenterPositionary.height = (BtnShop.height / 10) * 10;
        CenterPositionary.transform.position = BtnShop.transform.position;

        ContainerArrow.transform.eulerAngles = Vector3.zero;
        ContainerArrow.transform.position = CenterPositionary.transform.position;
        ContainerArrow.transform.localPosition += new Vector3(0, CenterPositionary.height / 2, 0);

        //Контейнер c сообщением 
        ContainerMessage.SetActive(true);
        TextInfo.gameObject.SetActive(true);
        TextInfo.text = messages[1];

		
		SetupHighlitiedButtonBack(true);
    }

    public void Step_2_2()
    {
        //Контейнер c сообщением 
        ContainerMessage.SetActive(false);
        TextInfo.gameObject.SetActive(false);

        if (BtnMelee == null)
        {
            Debug.LogError("BtnMelee==null");
            return;
        }
        CenterPositionary.width = (BtnMelee.width / 10) * 10;
        CenterPositionary.height = (BtnMelee.height / 10) * 10;
        CenterPositionary.transform.position = BtnMelee.transform.position;

        ContainerArrow.transform.eulerAngles = Vector3.zero;
        ContainerArrow.transform.position = CenterPositionary.transform.position;
        ContainerArrow.transform.localPosition += new Vector3(0, CenterPositionary.height / 2, 0);
		
        SetupHighlitiedButtonBack(false);
    }

    public void Step_2_3()
    {
        // Reuses the first grid item but, unlike Step_1_2, leaves the item buttons and the message
        // container as they are.
        ScrollViewItem.enabled = false;
        //Контейнер c сообщением 
        TextInfo.gameObject.SetActive(false);

        ProductItem item0 = GridItem.productItemlist[0];
        if (item0 == null)
        {
            Debug.LogError("GridItem.productItemlist[0]== null");
            return;
        }

        UITexture icon = item0.itemIcon;
        if (icon == null)
        {
            Debug.LogError("itemIcon==null");
            return;
        }

        Vector2 size = new Vector2(icon.width, icon.height);
        CenterPositionary.width = (int)(size.x / 10) * 10;
        Debug.Log((int)(size.x / 10));
        CenterPositionary.height = (int)(size.y / 10) * 10;

        CenterPositionary.transform.position = icon.transform.position;


        ContainerArrow.transform.eulerAngles = Vector3.zero;
        ContainerArrow.transform.position = CenterPositionary.transform.position;
        ContainerArrow.transform.localPosition += new Vector3(0, CenterPositionary.height / 2, 0);
		
        SetupHighlitiedButtonBack(false);
    }

    public void Step_2_4()
    {
        ScrollViewItem.enabled = true;

        if (BtnBuy == null)
        {
            Debug.LogError("BtnBuy==null");
            return;
        }


        // RoundToInt receives an int already divided by integer division, so this is the same
        // truncation: 137 gives 130. The arrow, turned 90 degrees, sits half a width to the left.
        CenterPositionary.width = (Mathf.RoundToInt(BtnBuy.width / 10)) * 10;
        CenterPositionary.height = (Mathf.RoundToInt(BtnBuy.height / 10)) * 10;

        CenterPositionary.transform.position = BtnBuy.transform.position;
        ContainerArrow.transform.eulerAngles = new Vector3(0, 0, 90);
        ContainerArrow.transform.position = CenterPositionary.transform.position;
        ContainerArrow.transform.localPosition += new Vector3(-(CenterPositionary.width / 2), 0, 0);

        //Контейнер c сообщением 
        ContainerMessage.SetActive(false);
        TextInfo.gameObject.SetActive(false);
		
        SetupHighlitiedButtonBack(false);
    }

    public void Step_2_5()
    {


        if (AnchorLeftBottom_BtnBack == null)
        {
            Debug.LogError("AnchorLeftBottom_BtnBack==null");
            return;
        }

        // Same sizing as Step_2_4; the arrow is turned 270 degrees and moved to the back button's
        // right edge.
        CenterPositionary.width = (Mathf.RoundToInt(AnchorLeftBottom_BtnBack.width / 10)) * 10;
        CenterPositionary.height = (Mathf.RoundToInt(AnchorLeftBottom_BtnBack.height / 10)) * 10;

        CenterPositionary.transform.position = AnchorLeftBottom_BtnBack.transform.position;

        ContainerArrow.transform.eulerAngles = new Vector3(0, 0, 270);
        ContainerArrow.transform.position = CenterPositionary.transform.position;
        ContainerArrow.transform.localPosition += new Vector3(CenterPositionary.width / 2, 0, 0);
        //Контейнер c сообщением 
        ContainerMessage.SetActive(false);
        TextInfo.gameObject.SetActive(false);
		
        SetupHighlitiedButtonBack(false);
    }

    public void Step_3_1()
    {
        // Status 2 makes a later start resume at step 10, this step.
        ProtectedPrefs.SaveInt("TutorialMenuStatus", 2);
        ContainerSingleBattle.SetActive(false);
        ContainerPVEBattle.SetActive(false);
		
		BattleButtonsBackSprite.gameObject.SetActive(false);
        if (LabelName == null)
        {
            Debug.LogError("LabelName==null");
            return;
        }
        // Resets the label text, then sizes from its BoxCollider, whose float size is rounded to
        // the nearest 10: 137.4 gives 140, 134.9 gives 130.
        LabelName.text = "Your Name";
        BoxCollider box = LabelName.gameObject.GetComponent<BoxCollider>();
        CenterPositionary.width = Mathf.RoundToInt(box.size.x / 10) * 10;
        CenterPositionary.height = Mathf.RoundToInt(box.size.y / 10) * 10;
        CenterPositionary.transform.position = LabelName.transform.position;

        // At 130 degrees, the arrow is moved half a width left and half a height down, toward the
        // label's lower left corner.
        ContainerArrow.transform.eulerAngles = new Vector3(0, 0, 130); ;
        ContainerArrow.transform.position = CenterPositionary.transform.position;
        ContainerArrow.transform.localPosition += new Vector3(-(CenterPositionary.width / 2), -(CenterPositionary.height / 2), 0);
        Debug.Log((CenterPositionary.width / 2));
        //Контейнер c сообщением 
        ContainerMessage.SetActive(true);
        TextInfo.gameObject.SetActive(true);
        TextInfo.text = messages[2];
        SetupHighlitiedButtonBack(false);
    }

    public void Step_4_1()
    {

        // The anchor goes to local (-2000, -768) and the arrow is hidden, so the message shows
        // without a pointer for these 5 seconds.
        CenterPositionary.transform.localPosition = new Vector3(-2000, -768, 0);

        ContainerArrow.gameObject.SetActive(false);
        ContainerSingleBattle.SetActive(false);
        ContainerPVEBattle.SetActive(false);
        ContainerMessage.SetActive(true);
        TextInfo.gameObject.SetActive(true);
        TextInfo.text = messages[3];
        // Step_4_2 runs after 5 seconds. Update does not restart step 11 meanwhile, because
        // NumberSavedStep already equals it.
        StartCoroutine(WaitTime(5));

    }

    /// <summary>
    /// Calls Step_4_2 directly, not through NumberCurentStep, so both counters stay at 11.
    /// </summary>
    IEnumerator WaitTime(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        Step_4_2();

    }

    public void Step_4_2()
    {
        // Status 3 makes a later start resume at step 11, which repeats the 5 second message
        // before this step.
        ProtectedPrefs.SaveInt("TutorialMenuStatus", 3);
        ContainerSingleBattle.SetActive(true);
        ContainerPVEBattle.SetActive(true);
        ContainerArrow.gameObject.SetActive(false);
        if (BtnStartGame == null)
        {
            Debug.LogError("BtnStartGame==null");
            return;
        }
        // The size comes from BtnStartGame but the position from BattleButtonsBackSprite, set just
        // before the highlight copies both; the arrow stays hidden.
        CenterPositionary.width = (BtnStartGame.width / 10) * 10;
        CenterPositionary.height = (BtnStartGame.height / 10) * 10;
        ContainerArrow.transform.eulerAngles = Vector3.zero; ;
        //Контейнер c сообщением 
        ContainerMessage.SetActive(true);
        TextInfo.gameObject.SetActive(true);
        TextInfo.text = messages[4];
        
		CenterPositionary.transform.position = BattleButtonsBackSprite.transform.position;
		
		SetupHighlitiedButtonBack(true);
    }

    /// <summary>
    /// Ends the tutorial at once, without going through the step counters.
    /// </summary>
    public void TutorFinished()
    {
        Step_Final_menu();
    }

    public void Step_Final_menu()
    {

        // Status 4 stops the tutorial: Update deactivates this object whenever it later reads 4 or
        // more.
        ProtectedPrefs.SaveInt("TutorialMenuStatus", 4);
        //Выключаем за ненадобностью
        TextInfo.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        SetupHighlitiedButtonBack(false);
    }

    /// <summary>
    /// Reset on every enable; Update does nothing unless Settings.isGameTutorialDone() returned
    /// true at that time.
    /// </summary>
    bool isTutorialEnabled = false;
    void OnEnable()
    {
        isTutorialEnabled = false;
        if (Settings.isGameTutorialDone())
        {
            isTutorialEnabled = true;
        }
    }

    void Update()
    {
        if (!isTutorialEnabled)
        {
            return;
        }

        // The saved status is read every frame.
        int curTutorialMenuStatus = ProtectedPrefs.LoadInt("TutorialMenuStatus");
        if (curTutorialMenuStatus < 4)
        {
            // A start step is chosen only while NumberCurentStep is 0; as a static field, a
            // nonzero value from an earlier instance is kept. Status 0 starts at step 1, 1 at 5, 2
            // at 10 and 3 at 11.
            if (NumberCurentStep == 0)
            {

                Container.SetActive(true);
                if (curTutorialMenuStatus == 0)
                {
                    NumberCurentStep = 1;
                }
                else
                {
                    if (curTutorialMenuStatus == 1)
                    {
                        NumberCurentStep = 5;
                    }
                    if (curTutorialMenuStatus == 2)
                    {
                        NumberCurentStep = 10;
                    }
                    if (curTutorialMenuStatus == 3)
                    {
                        NumberCurentStep = 11;
                    }

                }
            }
            // A step change made elsewhere through NumberCurentStep is picked up here.
            // It is recorded at once, so the next frames do not start it again while WaitFrame runs.
            if (NumberSavedStep != NumberCurentStep)
            {
                NumberSavedStep = NumberCurentStep;
                StartCoroutine(WaitFrame());


            }
        }
        else
        {
            // Status 4 or higher turns this object off, which also stops these checks.
            this.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Copies the anchor's current position and local size, so each caller must place
    /// CenterPositionary first; the factor 1 leaves the size unchanged.
    /// </summary>
    void SetupHighlitiedButtonBack(bool isEnable)
    {
        CurrentHighlightedButtonBack.gameObject.SetActive(isEnable);
        CurrentHighlightedButtonBack.transform.position = CenterPositionary.transform.position;
        CurrentHighlightedButtonBack.SetDimensions((int)(CenterPositionary.localSize.x * 1), (int)(CenterPositionary.localSize.y * 1));
    }
}
