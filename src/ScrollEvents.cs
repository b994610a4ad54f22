/*
 * Turns touches inside a screen rectangle into a two-button carousel that changes the player's
 * weapon category. Start measures the rectangle from four corner transforms and caches three
 * category icons. Update then does one of three things. It feeds the tracked finger through
 * CheckFinger and PositionButtons, or it eases a released button back to the centre. Once a drag
 * passes 30 units or a tap starts a switch, it instead slides both buttons 10 units per frame and
 * calls Next or Prev once. Buttons[0] and Buttons[1] trade roles through currentButton, and
 * fingerId is -1 while no finger is tracked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ScrollEvents : MonoBehaviour
{
	/// <summary>
	/// Set in Start; if several instances start, the last one is kept.
	/// </summary>
	public static ScrollEvents instance;
	
    public UIWidget OuterSprite;
    /// <summary>
    /// Two textures indexed 0 and 1; currentButton names the visible one and the other index is the
    /// hidden or incoming one.
    /// </summary>
    public UITexture[] Buttons;
    
    private static float swipeLimit = 51.0f;
	
	/// <summary>
	/// Unity id of the one tracked touch, or -1 when none is tracked.
	/// </summary>
	private int fingerId;
    /// <summary>
    /// Hit-test area in screen pixels: a touch is picked up only when it lies strictly within
    /// areaCenter ± areaSize / 2.
    /// </summary>
    private Vector2 areaSize;
	private Vector2 areaCenter;
	/// <summary>
	/// Same area as a Rect anchored at its bottom-left corner; its centre decides the tap direction
	/// in Button_Click.
	/// </summary>
	private Rect areaRect;
    
	private bool cameraReady;
	private float startTouchX;
	
	/// <summary>
	/// True while both buttons slide; touches are not read during that time.
	/// </summary>
	private bool isSwitching;
	/// <summary>
	/// Screen x of the finger at the previous call; PositionButtons moves the button by the
	/// difference.
	/// </summary>
	private float lastTouchX;
	private int currentButton;
	/// <summary>
	/// Set once the button is more than 2 units off centre; tells Update to ease it back after
	/// release.
	/// </summary>
	private bool isDragged;
	private bool isLocked;
	
	/// <summary>
	/// Static flag read by Update; setting it asks for LoadIcon on the next frame that is not
	/// skipped.
	/// </summary>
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
    /// Stops the same drag from starting a second switch; cleared when a new touch is sought or the
    /// finger is released.
    /// </summary>
    private bool switchStarted;
    private float direction = 1.0f;

    private Vector3 touchStartPosition = Vector3.zero;
	/// <summary>
	/// Category icons keyed by the int value of the shop item type.
	/// </summary>
	private Dictionary<int, Texture> icons;

    /// <summary>
    /// Runs as a coroutine: it waits one frame, then another by yielding the camera object, so
    /// UICamera.mainCamera has a chance to exist before the corners are projected.
    /// </summary>
    IEnumerator Start()
    {
        instance = this;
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
			
			// Width comes from the top corners and height from the right corners; corners at x
			// 100..300 and y 50..150 give size 200×100, centre (200, 100) and a rect starting at
			// (100, 50).
			areaSize = new Vector2(screenTopRight.x - screenTopLeft.x, screenTopRight.y - screenBottomRight.y);
			areaCenter =(screenTopLeft + screenBottomRight) * 0.5f;
			areaRect = new Rect(screenBottomLeft.x, screenBottomLeft.y, areaSize.x, areaSize.y);
	    }
        
        // Buttons[0] starts centred and visible; Buttons[1] is shown only while a switch slides it
        // in.
        Buttons[0].transform.localPosition = Vector3.zero;
        Buttons[1].gameObject.SetActive(false);
        
        for (int i = 0; i < 2; i++)
        {
            ButtonScale(i);
        }
        
        // Loads an icon for each of the first three ShopItemTypes values under keys 0..2;
        // Resources.Load gives null when no asset exists, the cast gives null for a non-texture,
        // and either null is still stored.
        for (int i = 0; i < 3; i++)
        {
            // Loading Icons
            string path = "UI/" + BaseStoredItem.GetShopCategorySettings((ShopItemTypes)i).shopCategoryPrefabFullPath + "/" + Settings.CategoryIconNames[i];

            var texture = Resources.Load( path ) as Texture;
                        
            if(!icons.ContainsKey(i))
            {
                icons.Add(i, texture);
            }
        }        
    }
    
	private IEnumerator UpdateAreaNextFrame()
	{   
		// Takes the area size from the outer widget at the end of the frame; areaCenter and
		// areaRect are left unchanged.
		yield return new WaitForEndOfFrame();
		areaSize = new Vector2(OuterSprite.width, OuterSprite.height);
	}

	/// <summary>
	/// Same steps as ScrollQuickItemsEvents.Update: touches while idle, the ease-back after a drag
	/// that did not switch, and the 10-unit-per-frame slide that switches the weapon category once.
	/// </summary>
	void Update()
	{
		// While BaseGameButton.TouchesEnabled is true, Update returns first, so icon refresh,
		// touch reading and any slide in progress all pause.
		if (BaseGameButton.TouchesEnabled)
		{
			return;
		}
		
		if (refreshIcons)
		{
			// Cleared before LoadIcon so that LoadIcon can set it again when no icon matches,
			// which retries the lookup every frame.
			refreshIcons = false;
			LoadIcon();
		}
		
		if(!cameraReady)
	    {
	    	// Fallback for a camera that was missing in Start: only the centre is taken, from this
	    	// object's position, and areaSize and areaRect keep what Start left.
	    	if(UICamera.currentCamera != null)
	    	{
	    		cameraReady = true;
	    		areaCenter = UICamera.currentCamera.WorldToScreenPoint(this.transform.position);
	    	}
	    }
		if(!isSwitching)
		{
			// isLocked lets the next slide switch the category exactly once.
			isLocked = false;
			
			CheckTouches();
			
			// Eases a button released without a switch back by 1 unit per frame. A button let go
			// at x = 12 needs 12 frames. One let go at 12.5 stops at 0.5, because the step ends
			// below 1 and does not snap to 0.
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
			// An incoming button right of centre (x ≥ 1) slides left and calls Next; one left of
			// centre slides right and calls Prev.
			if(Buttons[currentButton].transform.localPosition.x >= 1.0f)
			{
				Buttons[0].transform.localPosition += new Vector3(-10.0f, 0.0f, 0.0f);
				Buttons[1].transform.localPosition += new Vector3(-10.0f, 0.0f, 0.0f);
				if(!isLocked)
				{
					isLocked = true;
					// currentButton already names the incoming button, so the icon set by LoadIcon
					// lands on it.
					Next();
				}
			}
			else
			{ 
				Buttons[0].transform.localPosition += new Vector3(10.0f, 0.0f, 0.0f);
				Buttons[1].transform.localPosition += new Vector3(10.0f, 0.0f, 0.0f);
				if(!isLocked)
				{
					isLocked = true;
					Prev();
				}
			}
			
			ButtonScale(0);
			ButtonScale(1);
			
			// Ends when the incoming button is within 10 of the centre, then snaps it to 0 and
			// hides the other. From 65 it moves to 55, 45, 35, 25, 15 and 5, and stops after six
			// frames.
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
	/// Shows the icon of the weapon category in the player's hand on the visible button; while the
	/// icons are not loaded yet, the refresh is asked for again.
	/// </summary>
	void LoadIcon()
	{
		Texture texture;
		// Only types whose int value is 0..2 find one of the icons Start loaded; any other value
		// keeps the refresh pending.
		if (icons != null && icons.TryGetValue((int)WeaponPlayer.GetLastShopItemType(), out texture))
		{
			Buttons[currentButton].mainTexture = texture;
		}
		else
		{
			refreshIcons = true;
		}
	}
    
    public void Next()
    {
		
        // With no player, nothing changes, not even the icon, although the slide still runs.
        if (WeaponManager.sharedManager.ourPlayer != null)
        {
            WeaponManager.sharedManager.ourPlayer.SetNextGameWeapon(3);
            LoadIcon();
        }
    }
    
    void Prev() 
    {
        if (WeaponManager.sharedManager.ourPlayer != null)
        {
            WeaponManager.sharedManager.ourPlayer.SetPreviousGameWeapon(3);
            LoadIcon();
        }
    }
    
    /// <summary>
    /// Adds the finger's screen-pixel change since the last call directly to the button's local x.
    /// lastTouchX is updated even after a switch has started, so the finger's movement during the
    /// slide is not added to a later drag.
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
			        // Past ±30 a switch starts. A button dragged to -35 puts the other at 65 and
			        // makes it current, and Update then calls Next. A button dragged to 35 puts
			        // the other at -65, which leads to Prev.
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
    /// Shrinks a button linearly with its distance from centre: scale = 1 - |x| / 200, so x = 0
    /// gives 1, x = 65 gives 0.675 and x = 100 gives 0.5.
    /// </summary>
    void ButtonScale(int indx)
    {
        float currentPos = Buttons[indx].gameObject.transform.localPosition.x;
        float newScale = 1.0f - Mathf.Abs(currentPos/200.0f);
        Buttons[indx].gameObject.transform.localScale = new Vector3(newScale, newScale, newScale);
    }
	
    /// <summary>
    /// A tap starts a switch without a drag. A tap right of the area's centre puts the incoming
    /// button at -100, which slides right and calls Prev; a tap left of centre gives +100 and Next.
    /// From -100 the slide takes ten frames.
    /// </summary>
    void Button_Click()
    {
		
		int newId = (currentButton == 0) ? 1 : 0;
		
		isSwitching = true;
		Buttons[newId].gameObject.SetActive(true);
		int dir = (touchStartPosition.x > areaRect.center.x) ? -1 : 1;
		Buttons[newId].transform.localPosition = Buttons[currentButton].transform.localPosition + new Vector3(100.0f * dir, 0.0f, 0.0f);
        currentButton = newId;
    }
	
	void CheckTouches() 
	{
        Touch[] allFingers = Input.touches;
        CheckFinger(allFingers);
    }

    private void CheckFinger(Touch[] allFingers)
    {
        // With no finger tracked, adopts the first touch that began strictly inside the area and
        // registers it with GameWindow.AddFinger; touches that began outside are ignored even if
        // they move in later.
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
							
							// touchStartPosition keeps its previous value when the point is within
							// the centre-based bounds but outside areaRect.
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
                        		
                        		// Leaving the area, boundary included, drops the finger without a
                        		// tap; Update then eases back a dragged button.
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
                            // 50, about 7.07 pixels, counts as a tap.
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
