/*
 * Turns touches inside a screen rectangle into a two-button carousel over five quick items, and a
 * tap uses the item shown. Start measures the area from four corner transforms, caches one icon
 * per item from its stored grade and shows item 0. Update then feeds the tracked finger through
 * CheckFinger and PositionButtons, or eases a released button back. After a drag passes 30 units,
 * it slides both buttons 10 units per frame and moves currentItem one step through Next or Prev.
 * Next and Prev skip PvE-only items outside PvE mode, and LoadIcon puts the icon and the stored
 * count on the visible button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ScrollQuickItemsEvents : MonoBehaviour
{
	/// <summary>
	/// Set in Start; if several instances start, the last one is kept.
	/// </summary>
	public static ScrollQuickItemsEvents instance;
	
    public UIWidget OuterSprite;
    public UITexture[] Buttons;
	/// <summary>
	/// One count label per button, indexed by currentButton like Buttons.
	/// </summary>
	public UILabel[] labelCount;
    
    private static float swipeLimit = 51.0f;
	
	private int fingerId;
    private Vector2 areaSize;
	private Vector2 areaCenter;
	private Rect areaRect;
    
	private bool cameraReady;
	private float startTouchX;
	
	private bool isSwitching;
	private float lastTouchX;
	private int currentButton;
	private bool isDragged;
	/// <summary>
	/// Reset on each frame without a slide and set on the first sliding frame, so one switch moves
	/// currentItem exactly one step.
	/// </summary>
	private bool itemChanged;
	
	public static bool refreshIcons;
	
	public Transform center;
    public Transform TopLeft;
    public Transform TopRight;
    public Transform BottomLeft;
    public Transform BottomRight;
	
	public Vector3 screenTopLeft;
	public Vector3 screenTopRight;
	public Vector3 screenBottomLeft;
	public Vector3 screenBottomRight;
    /// <summary>
    /// Its "start" bool is raised for one frame when a tap uses an item.
    /// </summary>
    public Animator btnAttackAnimator;

    private bool switchStarted;
    private float direction = 1.0f;

    private Vector3 touchStartPosition = Vector3.zero;
    private int currentItem;
	private Dictionary<int, Texture> icons;

    /// <summary>
    /// Item index and enum value are the same number, as in Button_Click.
    /// </summary>
    public QuickItemTypes CurrentItemType
    {
        get
        {
            return (QuickItemTypes)currentItem;
        }
    }

    /// <summary>
    /// Waits one frame, then another by yielding the camera object, before projecting the corners
    /// to screen space.
    /// </summary>
    IEnumerator Start()
    {
        instance = this;
        // currentItem indexes ShopPreloader.ShopCatInfo, so its range is 0..4.
        currentItem = 0;
        icons = new Dictionary<int, Texture>();
        yield return null;
        yield return UICamera.mainCamera;
        
	    fingerId = -1;
	    if (UICamera.mainCamera != null) {

	    	cameraReady = true;
			screenTopLeft = UICamera.mainCamera.WorldToScreenPoint(TopLeft.position);
			screenTopRight = UICamera.mainCamera.WorldToScreenPoint(TopRight.position);
			screenBottomLeft = UICamera.mainCamera.WorldToScreenPoint(BottomLeft.position);
			screenBottomRight = UICamera.mainCamera.WorldToScreenPoint(BottomRight.position);
			
			// Width comes from the top corners and height from the right corners; the centre is
			// the midpoint of the top-left and bottom-right corners, with z dropped.
			areaSize = new Vector2(screenTopRight.x - screenTopLeft.x, screenTopRight.y - screenBottomRight.y);
			areaCenter = (screenTopLeft + screenBottomRight) * 0.5f;
			areaRect = new Rect(screenBottomLeft.x, screenBottomLeft.y, areaSize.x, areaSize.y);
	    }
        
        Buttons[0].transform.localPosition = Vector3.zero;
        Buttons[1].gameObject.SetActive(false);
        
        for (int i = 0; i < 2; i++)
        {
            ButtonScale(i);
        }
        
        // Loads each item's icon from the QuickItems category folder, named by item and stored
        // grade + 1, so a stored grade of 2 loads the name ending in 3. The cache is built only
        // here, so later grade changes do not reach it.
        for (int i = 0; i < 5; i++)
        {
            int grade = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[i] + "Grade");
            string path = "UI/" + BaseStoredItem.GetShopCategorySettings(ShopItemTypes.QuickItems).shopCategoryPrefabFullPath + "/" + ShopPreloader.ShopCatInfo[i] + (grade + 1);

            var texture = Resources.Load(path) as Texture;

            if (!icons.ContainsKey(i))
            {
                icons.Add(i, texture);
            }
        }

        // Shows item 0's icon and count on Buttons[0] once the cache is filled.
        LoadIcon();

    }

    private IEnumerator UpdateAreaNextFrame()
	{   
		yield return new WaitForEndOfFrame();
		areaSize = new Vector2(OuterSprite.width, OuterSprite.height);
		// Centres the rect on areaCenter: centre (500, 120) and size 200×100 give a rect from
		// (400, 70) to (600, 170).
		areaRect = new Rect(areaCenter - areaSize / 2.0f, areaSize);

	}

    /// <summary>
    /// Shows the current item's icon on the visible button and refreshes its count.
    /// </summary>
    void LoadIcon()
    {
        Texture texture;
        if (icons != null && icons.TryGetValue(currentItem, out texture))
        {
            Buttons[currentButton].mainTexture = texture;
        }
        // The count is refreshed even when no icon is cached for currentItem.
        UpdateCount();
    }

    /// <summary>
    /// Reads "&lt;item&gt;Count" from ProtectedPrefs for the current item and sets the label's font
    /// size to 36.
    /// </summary>
    public void UpdateCount()
    {
        labelCount[currentButton].text = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[currentItem] + "Count").ToString();
        labelCount[currentButton].fontSize = 36;
        // Turning the label's object off and on again runs its disable and enable callbacks.
        labelCount[currentButton].gameObject.SetActive(false);
        labelCount[currentButton].gameObject.SetActive(true);
    }

	
	void Update()
	{
		if (BaseGameButton.TouchesEnabled)
		{
			return;
		}
		
		// This LoadIcon never sets refreshIcons, so clearing the flag after the call cannot lose a
		// request made by it.
		if (refreshIcons)
		{
			LoadIcon();
			refreshIcons = false;
		}
		
		if(!cameraReady)
	    {
	    	if(UICamera.currentCamera != null)
	    	{
	    		cameraReady = true;
	    		// If the camera was not ready in Start, the centre is set here, from this object's
	    		// position, and the area size and rect a frame later, from the outer sprite.
	    		areaCenter = UICamera.currentCamera.WorldToScreenPoint(this.transform.position);
	    		StartCoroutine(UpdateAreaNextFrame());
	    		
	    	}
	    }
		if(!isSwitching)
		{
		
			 itemChanged = false;	
			
			CheckTouches();
			
			// Eases a released button back 1 unit per frame; one let go at x = -8 reaches 0 after
			// 8 frames.
			if(fingerId == -1 && isDragged)
			{
				
				if(Mathf.Abs(Buttons[currentButton].transform.localPosition.x) >= 1.0f)
				{
						if(Buttons[currentButton].transform.localPosition.x > 0.0f)
						{
							Buttons[currentButton].transform.localPosition += new Vector3(-1.0f, 0.0f, 0.0f);
						}
						else
						{
							Buttons[currentButton].transform.localPosition += new Vector3(1.0f, 0.0f, 0.0f);
						}
						ButtonScale(currentButton);
				}
				else
				{
					isDragged = false;
				}
			}
		}
		else
		{
			// An incoming button right of centre slides left and calls Next, which lowers
			// currentItem; one left of centre slides right and calls Prev, which raises it.
			if(Buttons[currentButton].transform.localPosition.x >= 1.0f)
			{
				Buttons[0].transform.localPosition += new Vector3(-10.0f, 0.0f, 0.0f);
				Buttons[1].transform.localPosition += new Vector3(-10.0f, 0.0f, 0.0f);
				if(!itemChanged)
				{
					itemChanged = true;
					Next();
				}
			}
			else
			{ 
				Buttons[0].transform.localPosition += new Vector3(10.0f, 0.0f, 0.0f);
				Buttons[1].transform.localPosition += new Vector3(10.0f, 0.0f, 0.0f);
				if(!itemChanged)
				{
					itemChanged = true;
					Prev();
				}
			}
			
			 ButtonScale(0);
           	 ButtonScale(1);
			
			// An incoming button at -65 passes -55, -45, -35, -25, -15 and -5, then snaps to 0
			// after six frames while the other button is hidden.
			if(Mathf.Abs(Buttons[currentButton].transform.localPosition.x)<10.0f)
			{
				isSwitching = false;
				int i = (currentButton == 0) ? 1 : 0;
				 Buttons[currentButton].transform.localPosition = Vector3.zero;
                 Buttons[i].gameObject.SetActive(false);
                 
			}
			
		}
    }
    
    /// <summary>
    /// Steps currentItem down with wrap-around (0 becomes 4) and recurses past items in
    /// ShopPreloader.pveOnlyItems unless the mode is PvE. From 1, with item 0 PvE-only in another
    /// mode, it lands on 4. LoadIcon runs only for the item it stops on.
    /// </summary>
    public void Next()
    {
        currentItem--;
        if (currentItem < 0)
            currentItem = 4;

        if (GameController.instance.gameMode != GameModes.PvE && ShopPreloader.pveOnlyItems.Contains(ShopPreloader.ShopCatInfo[currentItem]))
        {
            Next(); 
        }
        else
        {
            LoadIcon();
        }

    }
    
    /// <summary>
    /// Mirror of Next: steps up, 4 wraps to 0, and the same items are skipped.
    /// </summary>
    void Prev() 
    {
        currentItem++;
        if (currentItem >= 5)
            currentItem = 0;

        if (GameController.instance.gameMode != GameModes.PvE && ShopPreloader.pveOnlyItems.Contains(ShopPreloader.ShopCatInfo[currentItem]))
        {
            Prev();
        }
        else
        {
            LoadIcon();
        }


    }
    
    /// <summary>
    /// Drags the visible button by the finger's screen-pixel change. Past ±30 it places the other
    /// button 100 units beyond on the far side and makes it current, which starts the slide in
    /// Update.
    /// </summary>
    void PositionButtons(float pos)
    {
        var deltaX = pos-lastTouchX;
        lastTouchX = pos;
        
		
		if(!switchStarted)
		{

        int newId = (currentButton == 0) ? 1 : 0;
		 Buttons[currentButton].gameObject.transform.localPosition += new Vector3(deltaX, 0, 0);
		 
		 float currentPos  = Buttons[currentButton].gameObject.transform.localPosition.x;
		 
		if(!isDragged)
        {
	        	if (Mathf.Abs(Buttons[currentButton].transform.localPosition.x) > 2.0f) 
	        	{
					isDragged = true;
	        	}
		}
        if(!switchStarted)
		{  
			        if(currentPos < -30.0f)
			        {
			        	direction = -1.0f;
			        	Buttons[newId].gameObject.SetActive(true);
			            Buttons[newId].transform.localPosition = Buttons[currentButton].transform.localPosition + new Vector3(100.0f, 0.0f, 0.0f);
			           	currentButton = newId;
						isSwitching = true;
						switchStarted = true;
			        }
			        else if(currentPos > 30.0f)
			        {
			        	direction = 1.0f;
			        	isSwitching = true;
			        	Buttons[newId].gameObject.SetActive(true);
			            Buttons[newId].transform.localPosition = Buttons[currentButton].transform.localPosition + new Vector3(-100.0f, 0.0f, 0.0f);
			            currentButton = newId;
			            switchStarted = true;
			        }
		}
		
		ButtonScale(0);
        ButtonScale(1);
        
		
		}

    }
    
    /// <summary>
    /// scale = 1 - |x| / 200, so a button at x = 30 is drawn at 0.85 and one at x = 65 at 0.675.
    /// </summary>
    void ButtonScale(int indx)
    {
        float currentPos = Buttons[indx].gameObject.transform.localPosition.x;
        float newScale = 1.0f - Mathf.Abs(currentPos/200.0f);
        Buttons[indx].gameObject.transform.localScale = new Vector3(newScale, newScale, newScale);
    }
	
    /// <summary>
    /// A tap uses the current item and does not switch. Only when QuickItemsController.UseItem
    /// reports success is the animator's "start" bool raised, and WaitOneFrame lowers it at the end
    /// of the frame. The count label is not refreshed here.
    /// </summary>
    void Button_Click()
    {

        if (QuickItemsController.UseItem((QuickItemTypes)currentItem, true))
        {
            btnAttackAnimator.SetBool("start", true);
            StartCoroutine(WaitOneFrame());
        }
    }

    private void OnDisable()
    {
        // Stops any coroutine this behaviour is running, such as a pending WaitOneFrame or
        // UpdateAreaNextFrame.
        StopAllCoroutines();
    }

    private IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();
        btnAttackAnimator.SetBool("start", false);
    }

    void CheckTouches() 
	{
        Touch[] allFingers = Input.touches;
        CheckFinger(allFingers);
    }

    private void CheckFinger(Touch[] allFingers)
    {

        // With no finger tracked, adopts the first touch that began strictly inside the area and
        // registers it with GameWindow.AddFinger; later touches in the same frame are not
        // examined.
        if (fingerId < 0) 
        {
        switchStarted = false;
        for (int i = 0; i < allFingers.Length; i++) 
        {
                if (allFingers[i].phase == TouchPhase.Began) 
                {
                    var screen = allFingers[i].position;
                	
                    if (screen.x > areaCenter.x - areaSize.x / 2.0f && screen.x < areaCenter.x + areaSize.x / 2.0f && 
                        screen.y > areaCenter.y - areaSize.y / 2.0f && screen.y < areaCenter.y + areaSize.y / 2.0f)
                    {
                        	fingerId = allFingers[i].fingerId;
							GameWindow.AddFinger(fingerId);
							startTouchX = screen.x;
                           	lastTouchX = screen.x;
							
							if(areaRect.Contains(screen))
							{
								touchStartPosition = screen;
							}
							
							return;
                    }
                }
            }
        }
        else
        {

			// With a finger tracked, only touches carrying its id act; each path below that clears
			// fingerId first passes it to GameWindow.RemoveFinger.
			for (int i = 0; i < allFingers.Length; i++) 
			{
				
                    if (allFingers[i].phase == TouchPhase.Began || 
                        allFingers[i].phase == TouchPhase.Moved || 
                        allFingers[i].phase == TouchPhase.Stationary) 
                    {
                        	if (allFingers[i].fingerId == fingerId) 
                        	{
                        		var screen = allFingers[i].position;
                        		
                        		// Leaving the area, boundary included, drops the finger without
                        		// using the item.
                        		if (screen.x <= areaCenter.x - areaSize.x / 2.0f || 
	                                  screen.x >= areaCenter.x + areaSize.x / 2.0f ||
	                                  screen.y <= areaCenter.y - areaSize.y / 2.0f ||
	                                  screen.y >= areaCenter.y + areaSize.y / 2.0f)
								  {
								        GameWindow.RemoveFinger(fingerId);
								        fingerId = -1;
								        return;
								  }
								float pos = allFingers[i].position.x;
								
								PositionButtons(pos);
								return;
                        	}
                    }
                    
                    
                    
                    // The tracked finger reaches this only when Ended or Canceled, since its
                    // active phases returned above; !isDragged only lets other touches clear
                    // switchStarted.
                    if (allFingers[i].phase == TouchPhase.Ended || 
                        allFingers[i].phase == TouchPhase.Canceled || !isDragged) 
                    { 
                        if (allFingers[i].fingerId == fingerId) 
                        {
                            // A release whose squared distance from touchStartPosition is under
                            // 50, about 7.07 pixels, uses the item, even if the finger moved away
                            // and came back without starting a switch.
                            if ((allFingers[i].position - (Vector2)touchStartPosition).sqrMagnitude < 50f) 
                            {
                                touchStartPosition = allFingers[i].position;
                                Button_Click();
                            }
                            GameWindow.RemoveFinger(fingerId);
                            fingerId = -1;
							switchStarted = false;
                        }
                        switchStarted = false;
                    }
			
			}
	        // Reached when no active touch carries the tracked id, including after a release
	        // handled above; tracking is dropped either way.
	        GameWindow.RemoveFinger(fingerId);
			fingerId = -1;
        }
     }

}
