/*
 * Receives animation events and forwards them: attack events go to a character motor, and step and
 * jump events play sounds through AudioPlayer.
 */
using UnityEngine;

	public class WaitForAnimation : MonoBehaviour
	{
		public CharacterMotor characterMotor;

		public AudioPlayer audioPlayer;

		private int stepNumber = 0;
	
		private void Attack()
		{
			characterMotor.ContinueFireAfterAnimation ();
		}
		
		private void StrikeFX()
		{
			characterMotor.StrikeFX ();
		}

		private void ThrowPixelCube()
		{
			// Always uses the local player's motor, not the assigned characterMotor.
			GameController.ourGameUnitPlayer.characterMotor.ThrowPixelCube ();
		}

		public void Step()
		{
			stepNumber ++;

			// Alternates between clips step1 and step2 on successive steps.
			if (stepNumber > 2)
				stepNumber = 1;

			audioPlayer.Play ("step" + stepNumber);
		}

		public void LandAfterJump()
		{
			audioPlayer.Play ("step1");
			audioPlayer.Play ("step2");
		}
		
		private void Jump()
		{
			audioPlayer.Play ("jump");
		}

		public void Pain ()
		{
		}
		
		private void Sword()
		{
		}
		
		private void Staff()
		{
		}
	}
