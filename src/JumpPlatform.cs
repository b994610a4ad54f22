/*
 * Launches a locally owned, non-bot character that enters the trigger along the platform's up
 * direction, scaled by jumpPower.
 */
using UnityEngine;

public class JumpPlatform : MonoBehaviour {
	public float jumpPower = 7;
    void OnTriggerEnter(Collider other)
    {
        CharacterMotor character = other.GetComponent<CharacterMotor>();
		if (character != null && character.photonView.isMine && !character.isBot)
        {
			// Up is converted into character space so that x and z become horizontal speed.
			// Example: up (0, 0.8, 0.6) for a character facing world +z with power 7 gives
			// jumpSpeed (0, 4.2) and vertical speed 5.6.
			Vector3 forward = character.transform.InverseTransformDirection(this.transform.up);
			character.jumpSpeed = new Vector2(forward.x, forward.z) * jumpPower;
			character.VerticalSpeed = this.transform.up.y * jumpPower;
			character.timeInAir = 0;
        }
    }
}
