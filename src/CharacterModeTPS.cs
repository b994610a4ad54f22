/*
 * Third-person control mode. Update moves the character controller along the joystick relative to
 * the character's facing, and UpdateVertical applies vertical speed. LateUpdate casts a ray
 * through the on-screen aim sprite to pick the aimed target. CalcTargetForAim picks the nearest
 * eligible hit and may turn the character toward it. AddDeltaRotation turns finger drag into the
 * camera's control vector, and Activate points the shared camera at this motor's pivot and shows
 * the full body.
 */
using UnityEngine;

public class CharacterModeTPS : CharacterModeBase
{
    public CharacterModeTPS(CharacterMotor mot, CharacterAnimation ca) : base(mot, ca)
    {
        if (RPG_Camera.instance != null)
            RPG_Camera.instance.isDragging = true;
    }
    public override void Update()
    {

        base.Update();
        Vector3 moveVector;
        // A stick deflection under about 0.32 (squared 0.1) counts as no input, and walking is
        // blocked while BaseGameButton touches are enabled.
        if (motor.HorizontalMove.sqrMagnitude > 0.1f && !BaseGameButton.TouchesEnabled)
        {
            // Stick x and y map to local x and z, so pushing up moves along the character's
            // forward. The multiplier below scales only the actual move, not the reported
            // CurrentSpeed.
            moveVector = motor.transform.TransformDirection(new Vector3(motor.HorizontalMove.x, 0, motor.HorizontalMove.y)) * motor.Speed * motor.factorMobility * Time.deltaTime;
                        
            motor.CharacterController.Move(moveVector * motor.movementSpeedMultiplier);
            motor.CurrentSpeed = moveVector.magnitude;

        }
        else
        {
            motor.CurrentSpeed = 0;
        }
        

    }

    public override void UpdateVertical()
    {

        base.UpdateVertical();
        if (Mathf.Abs(motor.VerticalSpeed) > 0.1f)
        {
            // Vertical speed is tripled and scaled by the same multiplier; values within 0.1 of
            // zero are ignored.
            motor.CharacterController.Move(new Vector3(0, motor.VerticalSpeed * Time.deltaTime * 3 * motor.movementSpeedMultiplier, 0));
        }
    }
    public override void LateUpdate()
    {

        if (UICamera.mainCamera == null)
        {
            return;
        }

        // The aim sprite's screen point comes from the UI camera, but the ray is cast from the
        // game camera.
        Vector3 aimScreenPos = UICamera.mainCamera.WorldToScreenPoint(GameWindow.Instance.aimSprite.transform.position);
        Ray ray = RPG_Camera.instance.cam.ScreenPointToRay(aimScreenPos);
        rayCrosshair = ray;
        

        GameObject aimedObject = CalcTargetForAim(ray, 36f, true);
        if (aimedObject != null)
        {

            GameUnitInfo unit = aimedObject.GetComponent<GameUnitInfo>();
            // Hits without GameUnitInfo are kept as targets; units must be live enemies. If
            // nothing is hit, the previous target stays.
            if (unit == null || (unit.isEnemy && unit.hitPoints > 0))
            {
                motor.targetFromAim = aimedObject;
            }
            else
            {
                motor.targetFromAim = null;
            }

        }
    }
    public GameObject CalcTargetForAim(Ray r, float dist, bool damping)
    {
        RaycastHit[] hits = Physics.RaycastAll(r);
        if (hits.Length == 0)
        {
            return null;
        }

        RaycastHit hit = new RaycastHit();

        float minDist = 1000000f;

        int transparentLayer = LayerMask.NameToLayer("TransparentFX");
        for (int i = 0; i < hits.Length; i++)
        {
            // Ignores both players, projectiles and the TransparentFX layer, then keeps the hit
            // nearest the camera by squared distance.
            if (hits[i].collider.gameObject == GameController.ourGameUnitPlayer.gameObject || (GameController.anotherGameUnitPlayer != null && hits[i].collider.gameObject == GameController.anotherGameUnitPlayer.gameObject) || hits[i].collider.gameObject.CompareTag("Projectile") || hits[i].collider.gameObject.layer == transparentLayer)
            {
                continue;
            }
            float sqrDist = (RPG_Camera.instance.transform.position - hits[i].point).sqrMagnitude;

            if (sqrDist < minDist)
            {
                minDist = sqrDist;
                hit = hits[i];
            }
        }

        float lookAhead;
        if (!damping)
            lookAhead = 1f;
        else
            lookAhead = dist - Mathf.Clamp((hit.point - motor.transform.position).sqrMagnitude, 0, dist);

        if (minDist < 10000000f && hit.collider != null)
        {
            // The body turns toward the aim point only while moving or shooting, and the shooting
            // flag is cleared.
            if (!motor.isStand || motor.isShoot)
            {
                if (damping)
                    motor.LookAt(hit.point + r.direction * lookAhead);
                motor.isShoot = false;

            }

            return hit.collider.gameObject;
        }
        return null;
    }
    public override void AddDeltaRotation(Vector2 distVector)
    {
        float flip;
        if (Settings.flipCamera)
            flip = -1; else flip = 1;
        float deadZonePower = flip;
        if (BaseGameButton.TouchesEnabled)
            deadZonePower = 0;

        // Sensitivity 0 gives factor 0.5 and sensitivity 1 gives 1; a drag of (10,0) at
        // sensitivity 1, unflipped, yields (-2,0), and enabled touches give zero.
        RPG_Camera.instance.controlVector = -distVector * 0.2f * (0.5f + Settings.sensitivity / 2f) * deadZonePower;
    }

    public override void Activate()
    {
        base.Activate();
        RPG_Camera.instance.gameObject.SetActive(true);
        RPG_Camera.instance.StandartMode = true;
        RPG_Camera.instance.cameraPivot = motor.TPSCameraPivot;
        characterAnimation.FullBody.SetActive(true);
    }
}
