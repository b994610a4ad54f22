/*
 * Turns horizontal swipes in the start menu into pet platform changes through MainMenuController.
 * Start sets two stacked screen rectangles, each 60% wide and 35% tall. A swipe beginning in the
 * upper one moves the index in the finger's direction, and one beginning in the lower one moves it
 * the opposite way. Update acts only once both tutorials are done and while StartGameWindow is
 * shown, and it tracks one finger at a time. isMoved holds whether platform 0 was moving last
 * frame.
 */
using System;
using UnityEngine;

public class SwipeMenuPlatforms : MonoBehaviour {

    private Vector3 first;
    private Vector3 second;
    private Rect platformArea1;
    private Rect platformArea2;
    private bool isTouching;
    private bool isMoved;
    int touchIndex = -1;

    // Use this for initialization
    void Start() {
        // On a 1000x800 screen the first area spans x 200 to 800 and y 120 to 400, and the second
        // spans y 400 to 680. Touch y is flipped to count from the top so it matches these
        // rectangles.
        platformArea1 = new Rect(Screen.width * 0.2f, Screen.height * 0.15f, Screen.width * 0.6f, Screen.height * 0.35f);
        platformArea2 = platformArea1;
        platformArea2.y = platformArea1.y + platformArea1.height;
        isMoved = MainMenuController.instance.petPlatforms[0].isMoving;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Settings.isMenuTutorialDone() || !Settings.isGameTutorialDone()) return;

        if(StartGameWindow.instance == null || !StartGameWindow.instance.gameObject.activeSelf)
        {
            return;
        }

		UpdateTouch();
        // Sampled after UpdateTouch, so on the next frame a stopped platform can be told apart
        // from one that had just stopped.
        isMoved = MainMenuController.instance.petPlatforms[0].isMoving;
    }

    void UpdateMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            first = Input.mousePosition;
            first.y = Screen.height - first.y;
            isTouching = true;
        }

        if(isTouching && !Input.GetMouseButton(0))
        {
            isTouching = false;
        }

        if(!MainMenuController.instance.petPlatforms[0].isMoving && isMoved)
        {
            first = Input.mousePosition;
            first.y = Screen.height - first.y;
        }

        if (isTouching && !MainMenuController.instance.petPlatforms[0].isMoving)
        {
            second = Input.mousePosition;
            second.y = Screen.height - first.y;
            ChangePlatform(1);
        }
    }
		
	void ChangePlatform(int step)
	{
		// Swipes under 40 pixels of horizontal travel are ignored. For example, first.x 300 and
		// second.x 360 inside the upper area send +step.
		if (Math.Abs((second - first).x) > 40) {
			if(platformArea1.Contains(first))
			{
				MainMenuController.instance.ChangePetPlatformIndex((second - first).x > 0 ? step : -step);
			}
			else
			if(platformArea2.Contains(first))
			{
                MainMenuController.instance.ChangePetPlatformIndex((second - first).x > 0 ? -step : step);
			}
		}
	}

	void UpdateTouch()
	{
		var currentTouches = Input.touches;
		foreach(var touch in currentTouches) 
		{
            // touchIndex -1 means no finger is tracked, so only a new finger arriving while none
            // is tracked is adopted.
            if(touch.phase == TouchPhase.Began && touchIndex < 0)
            {
                touchIndex = touch.fingerId;
                first = touch.position;
                first.y = Screen.height - first.y;
                second = first;
                isTouching = true;
                break;
            }
            else
            if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touchIndex == touch.fingerId)
            {
                touchIndex = -1;
                second = touch.position;
                second.y = Screen.height - second.y;
                isTouching = false;
                break;
            }

            if (touchIndex == touch.fingerId)
            {
                // When platform 0 has just come to rest, the start point is reset, so the motion
                // before the stop is not counted again.
                if (!MainMenuController.instance.petPlatforms[0].isMoving && isMoved)
                {
                    first = Input.mousePosition;
                    first.y = Screen.height - first.y;
                }

                // Changes are sent only while platform 0 is at rest, comparing the current finger
                // position with the start point each frame.
                if (touchIndex == touch.fingerId && !MainMenuController.instance.petPlatforms[0].isMoving && isTouching)
                {
                    second = touch.position;
                    second.y = Screen.height - second.y;
                    ChangePlatform(1);
                    break;
                }
            }
        }  
	}
}
