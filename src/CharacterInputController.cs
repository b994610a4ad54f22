using UnityEngine;

public class CharacterInputController : Photon.MonoBehaviour {

    public CharacterMotor motor;

    //For the first touch:

    private int mouseFingerId = -1;//ID of finger that controls camera

    private Vector2 firstTouchPos;//First touch position

    private Vector2 lastTouchPos;

    private int sameDeltaCounter = 0;

    // Use this for initialization
    void Start () {
        if (!GameState.multiplayer) { Destroy(this); return; }
    }

    // Update is called once per frame
    void Update () {
        if (!GameState.multiplayer)
            return;
        UpdateTouches();
        CheckChangeCamera();
        if (JoystickController.joystick != null)
        {
            // Adds the motor's jumpSpeed to the joystick value before it is used as the move
            // vector.
            motor.HorizontalMove = JoystickController.joystick.Value + motor.jumpSpeed;
        }
        if (Input.GetKeyDown(KeyCode.Space))
            Jump();


        // Camera turn is the finger movement since last frame scaled by 0.3; with no controlling
        // finger both positions match and the turn is zero.
        motor.DeltaRotation = (lastTouchPos - firstTouchPos) * 0.3f;

        if (mouseFingerId >= 0)
        {//We have some finger that controll a mouse              
            if (lastTouchPos == firstTouchPos)
                sameDeltaCounter++;//Check if this is first frame with this pos delta
            else
                sameDeltaCounter = 0;//Reset counter

            // Runs on exactly the third frame in a row with no movement, so a still finger sends
            // the pet to attack once, not every frame.
            if (sameDeltaCounter == 3)//Third time with same delta - set target for attack
            {
                Ray ray = RPG_Camera.instance.cam.ScreenPointToRay(firstTouchPos);
                motor.SendPetToAttackByTap(ray);
            }
        }
        else
        {
            sameDeltaCounter = 0;
        }
    }

    void CheckChangeCamera()
    {

        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            GameController.ourGameUnitPlayer.characterMotor.CreateMON(-1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            GameController.ourGameUnitPlayer.characterMotor.SetMONDefensiveMode();
        }
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            // Key 8 goes to offensive mode only while there are active monmons, otherwise it falls
            // back to defensive.
            if (GameController.enemyGameUnitPokemonList.Count > 0)
            {
                GameController.ourGameUnitPlayer.characterMotor.SetMONOffensiveMode(null);
            }
            else
                GameController.ourGameUnitPlayer.characterMotor.SetMONDefensiveMode();
        }
    }

    public void Fire()
    {
        motor.Fire();
    }

    void UpdateTouches()
    {

        if (GameWindow.Instance == null || !GameWindow.Instance.gameObject.activeSelf)
            return;

        Touch[] touches = Input.touches;

        // Copy the previous frame's finger position first, so that after CheckFinger the
        // difference between the two is this frame's movement only.
        lastTouchPos = firstTouchPos;

        CheckFinger(touches);
    }
    void CheckFinger(Touch[] touches)
    {

        // Takes the first free touch that is down, so one finger drives the camera while fingers
        // busy with the game window are skipped.
        if (mouseFingerId < 0)
        {//First we should check new fingers

            for (int i = 0; i < touches.Length; i++)
            {
                if (touches[i].phase == TouchPhase.Began || touches[i].phase == TouchPhase.Moved || touches[i].phase == TouchPhase.Stationary)
                {
                    if (!GameWindow.IsFingerBusy(touches[i].fingerId))
                    {
                        mouseFingerId = touches[i].fingerId;
                        firstTouchPos = touches[i].position;
                        lastTouchPos = firstTouchPos;
                        break;
                    }
                }
            }
        }
        else
        {//We have some finger
            for (int i = 0; i < touches.Length; i++)
            {
                if (touches[i].phase == TouchPhase.Began || touches[i].phase == TouchPhase.Moved || touches[i].phase == TouchPhase.Stationary)
                {
                    if (touches[i].fingerId == mouseFingerId && !GameWindow.IsFingerBusy(mouseFingerId))
                    {
                        firstTouchPos = touches[i].position;//Update position for active finger                          
                        return;
                    }
                }
            }
            // Reached only when the tracked finger was lifted or became busy; letting go allows a
            // new finger to be picked next frame.
            mouseFingerId = -1;//We dont find active finger, so loose it
        }
    }


    public void Jump()
    {
        motor.Jump();
    }

}
