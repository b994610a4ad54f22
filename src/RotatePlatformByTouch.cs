/*
 * Turns a platform about Y as a finger drags sideways inside this widget's screen rectangle. When
 * no drag is in progress, the last turned platform eases back to 0. Start computes the rectangle
 * once, one frame after startup. lastPosition equal to zero means no drag: any frame without a
 * valid drag resets it, and Update then runs the easing. Rotate picks the platform by
 * rotateObjectType.
 */
using UnityEngine;
using System.Collections;

public class RotatePlatformByTouch : MonoBehaviour 
{
	public RotateObjectTypes rotateObjectType;
	
	private UIWidget widgetPlane;
	
	private float XMin;
	private float YMin;
	private float XMax;
	private float YMax;
	
	private Vector2 lastPosition;
	
	private Vector3 lastEulerAngles;

	private Transform foundTransform;
	
	private IEnumerator Start()
	{
		lastPosition = Vector2.zero;

		// The rectangle is computed once, after one frame; later moves or resizes of the widget
		// are not reflected.
		yield return null;

		widgetPlane = GetComponent<UIWidget>();
		
		Vector3 currentPosition = UICamera.mainCamera.WorldToScreenPoint(transform.position);
		
		// Widget size is used as screen pixels: a centre of (400,300) with a 200x100 widget gives
		// x 300..500 and y 250..350.
		XMin = currentPosition.x - (widgetPlane.width * 0.5f);
		YMin = currentPosition.y - (widgetPlane.height * 0.5f);
		
		XMax = currentPosition.x + (widgetPlane.width * 0.5f);
		YMax = currentPosition.y + (widgetPlane.height * 0.5f);
	}

	private void Update()
	{
		UpdateTouches();

		// Vector2.zero is the no-drag marker, so a touch exactly at the screen origin reads as no
		// drag too.
		if(lastPosition == Vector2.zero)
			UpdateToZeroPosition();
	}

	private void UpdateToZeroPosition()
	{
		if(foundTransform == null)
			return;

		// LerpAngle takes the short way across 360. At 60 fps it closes about a sixth of the
		// remaining angle each frame.
		float angleY = Mathf.LerpAngle(foundTransform.eulerAngles.y, 0f, 10f * Time.deltaTime);
		foundTransform.eulerAngles = new Vector3(foundTransform.eulerAngles.x, angleY, foundTransform.eulerAngles.z);
	}
	
	private void UpdateMouse()
	{
		if(!Input.GetMouseButton(0))
		{
			lastPosition = Vector2.zero;
			return;
		}
		
		if(!(Input.mousePosition.x >= XMin && Input.mousePosition.x <= XMax && Input.mousePosition.y >= YMin && Input.mousePosition.y <= YMax))
		{
			lastPosition = Vector2.zero;
			return;
		}
		
		
		if(lastPosition == Vector2.zero)
			lastPosition = Input.mousePosition;
		
		float deltaX = Input.mousePosition.x - lastPosition.x;
		lastPosition = Input.mousePosition;
		
		
		// Each dragged pixel turns -2 degrees, so a 10 px drag to the right turns -20 degrees.
		Rotate(deltaX * -2f);
	}
	
	
	private void UpdateTouches()
	{

		if(Input.touchCount == 0)
		{
			lastPosition = Vector2.zero;
			return;
		}
		
		// Only the first touch counts, and leaving the rectangle ends the drag.
		if(!(Input.touches[0].position.x >= XMin && Input.touches[0].position.x <= XMax && Input.touches[0].position.y >= YMin && Input.touches[0].position.y <= YMax))
		{
			lastPosition = Vector2.zero;
			return;
		}

		
		switch (Input.touches[0].phase) 
		{
			// Only Began and Moved act, so Ended keeps lastPosition until a frame with no touches.
			case TouchPhase.Began:
				lastPosition = Input.touches[0].position;
				break;
				
			case TouchPhase.Moved:
				if(lastPosition == Vector2.zero)
					lastPosition = Input.touches[0].position;
				
				float deltaX = Input.touches[0].position.x - lastPosition.x;
				
				
				lastPosition = Input.touches[0].position;
				
				Rotate(deltaX * -2f);
				break;
		}
	}

	void Rotate(float value)
	{
		switch (rotateObjectType)
		{
			case RotateObjectTypes.PetPlatform:
		{
			for(int i=0;i<MainMenuController.instance.petPlatforms.Length;i++)
				if(MainMenuController.instance.petPlatforms[i].index == 0)
			{
					MainMenuController.instance.petPlatforms[i].transform.eulerAngles += new Vector3(0,value,0);
					foundTransform = MainMenuController.instance.petPlatforms[i].transform;
					break;
			}
			
			break;
		}				
			case RotateObjectTypes.PlayerPlatform:
		{
			if(MainMenuController.instance != null)
			{
				MainMenuController.instance.playerPlatform.transform.eulerAngles += new Vector3(0,value,0);
				foundTransform = MainMenuController.instance.playerPlatform.transform;
			}

			// If both controllers exist, both platforms turn, and GameController's becomes the one
			// that eases back.
			if(GameController.instance != null)
			{
				GameController.instance.playerPlatform.transform.eulerAngles += new Vector3(0,value,0);
				foundTransform = GameController.instance.playerPlatform.transform;
			}
	
			break;
		}				
			case RotateObjectTypes.WeaponPlatform:
		{
			PlatformWeapon.instance.transform.eulerAngles += new Vector3(0,value,0);
			foundTransform = PlatformWeapon.instance.transform;
			break;
		}					
		}
	}
}
