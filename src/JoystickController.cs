/*
 * Implements an on-screen touch joystick. Each frame, CheckFinger claims a touch that begins near
 * the stick or releases it when it lifts. CheckTouches clamps that touch to radius R1 around
 * mCenter and stores the unit direction in Value. CheckInnerSprite shows, hides and places the
 * sprites.
 */
using UnityEngine;

public class JoystickController : MonoBehaviour {
	
	public static JoystickController		joystick;
	
	public UISprite	OuterSprite;
	public UISprite	InnerSprite;
	
	public Vector2		Value;
	
	public int			FingerId;
	
	float				R1;
	float				R1_sqr;
	
	Vector2			mCenter;
	Vector2			mTouchPos;

	// Use this for initialization
	void Start () {
	
		joystick = this;

		UIRoot uiRoot = WindowManager.Instance.GetComponent<UIRoot>();

		// Radius in screen pixels: half the outer width minus 0.84 of the inner width, scaled by
		// Screen.height / manualHeight. For outer 200, inner 50, height 1080 and manualHeight 720,
		// this gives (100 - 42) * 1.5 = 87.
		R1 = (OuterSprite.localSize.x * 0.5f - InnerSprite.localSize.x*0.84f) * Screen.height / uiRoot.manualHeight;
		R1_sqr = R1*R1;
		
		FingerId = -1;
	}
	
	// Update is called once per frame
	void Update () {
	
		CheckTouches();
		CheckInnerSprite();
		
	}

	void RecalculateJoystickPosition(){
		mCenter = UICamera.mainCamera.WorldToScreenPoint(OuterSprite.transform.position);
	}
	
	void CheckTouches(){
		Touch[] touches = Input.touches;
		
		CheckFinger( touches );
		
		if( FingerId >= 0 ){
			float r_sqr = (mTouchPos - mCenter).sqrMagnitude;
			
			if( r_sqr > R1_sqr ){
				Vector2 dir = (mTouchPos - mCenter).normalized;
				
				mTouchPos = mCenter + dir * R1;
				
			}
			
			// Value carries direction only, with magnitude 1 whenever the finger is away from the
			// center.
			Value = (mTouchPos - mCenter).normalized;
		}
		else Value = Vector2.zero;
	}
	
	
	void CheckInnerSprite(){
	
		if (FingerId<0 && InnerSprite.enabled){
			OuterSprite.enabled = false;
			InnerSprite.enabled = false;


			return;
		}
		if (FingerId>=0 && !InnerSprite.enabled){
			OuterSprite.enabled = true;
			InnerSprite.enabled = true;
		}
		CalcInnerSpritePosition();
	}
	
	void CalcInnerSpritePosition(){
		if (InnerSprite.enabled)
			InnerSprite.transform.position = UICamera.mainCamera.ScreenToWorldPoint(mTouchPos);
		
	}
	
	void CheckFinger( Touch[] touches )
	{
		
		if( FingerId < 0 )
		{
				for( int i=0; i<touches.Length; i++ ){
					if(touches[i].phase == TouchPhase.Began ||
	               touches[i].phase == TouchPhase.Stationary ||
	               touches[i].phase == TouchPhase.Moved){
					Vector2 pos = touches[i].position;
						
						// A touch in the lower-left third of the width and half of the height
						// first moves the joystick under it. The radius test below then measures
						// from that new center.
						if(pos.x < Screen.width * 0.33f && pos.y < Screen.height * 0.5f){
							transform.position = UICamera.mainCamera.ScreenToWorldPoint(pos);
							RecalculateJoystickPosition();
						}
						
						if( (pos - mCenter).sqrMagnitude <= R1_sqr 
						   && touches[i].phase == TouchPhase.Began
						   ){
							FingerId = touches[i].fingerId;
							mTouchPos = pos;
							
							if(touches[i].phase == TouchPhase.Began
							 && pos.x < Screen.width * 0.33f && pos.y < Screen.height * 0.5f
						   ){
								GameWindow.AddFinger(FingerId);
							}
							
							return;
						}
						
					}
				}
			
		}
		else
		{
			for( int i=0; i<touches.Length; i++ ){
				if(touches[i].phase == TouchPhase.Began ||
	               touches[i].phase == TouchPhase.Stationary ||
	               touches[i].phase == TouchPhase.Moved){
				
				
					if( touches[i].fingerId == FingerId ){
						mTouchPos = touches[i].position;
						return;
					}
				
				}
			}

			// No active touch with the tracked id remains, so the finger is released.
			GameWindow.RemoveFinger(FingerId);
			
			FingerId = -1;
		}
	}
}
