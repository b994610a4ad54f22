/*
 * Turns raw touches into presses for an on-screen game button while the top window is the one
 * named GameWindow. Start converts the button's half width into a screen-pixel radius. Update
 * caches the button's screen position once and passes the frame's touches to CheckFinger.
 * CheckFinger captures one finger, fires OnClickBtn, and releases the finger once it stops
 * touching.
 */
using UnityEngine;

public class BaseGameButton : MonoBehaviour {

	public bool IsContinuesClick;
    public bool IsBlockFinger = true;
    /// <summary>
    /// Shared by all buttons: false while the game window is on top, true otherwise.
    /// </summary>
    public static bool TouchesEnabled;
    public static bool AreTouchesEnabled;
 	public UISprite OuterSprite;
	int BtnFingerID;

	float btnFingerDelta;
	float btnFingerSqrDelta;

	Vector2 btnPosOnScreen;


	public virtual void OnClickBtn()
	{
	}

	void Start()
	{
		 float manualHeight = WindowManager.Instance.GetComponent<UIRoot>().manualHeight;
         // Half the sprite width in UI units, scaled to pixels: width 200 with manual height 640
         // on a 1280-pixel screen gives 100 × 1280 / 640 = 200 pixels.
         btnFingerDelta = OuterSprite.localSize.x * 0.5f * Screen.height / manualHeight;
		btnFingerSqrDelta = btnFingerDelta * btnFingerDelta;
		BtnFingerID = -1;
    }

    protected virtual void Update() {
        BaseWindow topWindow = WindowManager.Instance.GetTopWindow();
        if (topWindow == null) {
            return;
        }

        if (topWindow.gameObject.name == "GameWindow") {
            TouchesEnabled= false;
            // Read only while still zero, so a button that moves later keeps its first screen
            // point.
            if (btnPosOnScreen == Vector2.zero && UICamera.currentCamera!=null) {
                btnPosOnScreen = UICamera.currentCamera.WorldToScreenPoint(transform.position);
            }
            CheckTouches();
        } else {
            TouchesEnabled= true;
        }
	}

    void CheckTouches() {
        CheckFinger(Input.touches);
    }

    void CheckFinger(Touch[] t) {

        if (BtnFingerID < 0) {
            for (int i = 0; i < t.Length; i++) {
                if (t[i].phase == TouchPhase.Began) {
                    Vector2 offset = t[i].position - btnPosOnScreen;
                    if (offset.sqrMagnitude <= btnFingerSqrDelta) {
                        BtnFingerID = t[i].fingerId;
                        if (IsBlockFinger) {
                            GameWindow.AddFinger(BtnFingerID);
                        }
                        OnClickBtn();
                        return;
                    }
                }
            }
        } else {
            // A captured finger stays held while it is in Began, Moved or Stationary; if it ends,
            // cancels or is absent, the loop falls through and releases it.
            for (int i = 0; i < t.Length; i++) {
                if (t[i].phase == TouchPhase.Began || t[i].phase == TouchPhase.Moved ||
                    t[i].phase == TouchPhase.Stationary) {

                    if (t[i].fingerId == BtnFingerID) {

						if(IsContinuesClick){
							OnClickBtn();
						}
                        return;
                    }
                }
            }
            if (IsBlockFinger) {
                GameWindow.RemoveFinger(BtnFingerID);
            }
            BtnFingerID = -1;
        }



    }
}
