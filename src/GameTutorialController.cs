/*
 * Runs a scripted tutorial as a step machine driven from Update: tutorialCurrentStep picks one
 * step method per frame, each step runs its setup once, and it advances when its stepDone entry
 * turns true. Steps end in one of these ways: a timer, the tutorial bot being destroyed, a flag or
 * a call from outside such as DestinationPointDone or CloseWindow, or the pet unit appearing in
 * GameController. ShowMessage consumes one messageIdx per call, so messages must be shown in array
 * order. myBot, stepTimer, arrow and finger are reused across steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameTutorialController : MonoBehaviour {

	/// <summary>
	/// The key being present means the step's one-time setup has already run. The value then says
	/// whether the step is finished.
	/// </summary>
	public Dictionary<int, bool> stepDone;

	public static GameTutorialController Instance = null;

	public int tutorialCurrentStep;

	/// <summary>
	/// This is the index into message of the next text to show. ShowMessage advances it, and the
	/// pet attack step moves it back by two when it restarts the step before it.
	/// </summary>
	public int messageIdx;

	public UIWidget tutorialWidget;
	public UILabel tutorialMessageLabel;

	public GameObject botPrefab;

	public GameObject prefabDestinationPoint;

	/// <summary>
	/// Holds either a checkpoint marker or the enemy bot, depending on the step. Steps test it
	/// against null to detect that the object was destroyed.
	/// </summary>
	GameObject myBot;

	/// <summary>
	/// Used as a countdown by the timed steps, and as an accumulating animation phase by MoveFinger
	/// and RotateFinger.
	/// </summary>
	float stepTimer;
	float arrowAnimateTimer;

	public DestinationPointCollider[] destinationPoints;

	public bool isWeaponSwipe;

	public bool isPetAggro;

	public UIButton buttonMenu;

	public GameObject petChangeWidget;

	public GameObject buttonJump;
	public GameObject buttonFire;
	public GameObject buttonPetAttack;
	public GameObject scrollWeapon;

	public GameObject labelKillCount;

	public GameObject joystickController;

	/// <summary>
	/// Read in order through messageIdx. Its ten entries match the ten steps that call ShowMessage,
	/// so a new message step needs an entry at the matching position.
	/// </summary>
	public static string[] message = {
		"Welcome to the training camp. Let's go!",
		"Pull the controller to the side you want to go",
		"Move camera with your right thumb. Run to another checkpoint",
		"Hop on the platform to look over the area! Push “Jump” to do this!",
		"Push this button to attack your enemy",
		"Wonderful! You gained your first frag! You should get max frag points to win the arena battle",
		"You can use multiple kinds of weapons! Swipe here",
		"Now try to summon your pet - just push this button",
		"Aim at your enemy and send your pet to fight",
		"Great! Training is completed! Now you can try yourself on a battlefield!"
	};

	Texture2D arrowTextureClean;
	Texture2D arrowTexture;

	public UITexture arrowUITexture;
	public UITexture arrowRedUITexture;
	public UITexture fingerUITexture;

	public GameObject arrow;
	public GameObject arrowRed;
	public GameObject finger;
	public GameObject chatButton;

	/// <summary>
	/// Starts the coroutine that hides the weapon scroll once the player exists.
	/// </summary>
	void Awake () {
		Instance = this;
		stepDone = new Dictionary<int, bool>();
		StartCoroutine(SetPlayerWeapon());
	}

	void Update () {
		if (Instance == null) {
			return;
		}

		switch (tutorialCurrentStep) {
		case 0:
			StepUpdate_00_WelcomeMessage();
			break;
		case 1:
			StepUpdate_01_SpawnCheckPoint();
			break;
		case 2:
			StepUpdate_02_MoveToCheckPointMessage();
			break;
		case 3:
			StepUpdate_04_AnotherCheckpointMessage();
			break;
		case 4:
			StepUpdate_06_JumpCheckpointMessage();
			break;
		case 5:
			StepUpdate_08_AimToEnemyMessage();
			break;
		case 6:
			StepUpdate_10_KillPointMessage();
			break;
		case 7:
			StepUpdate_11_WeaponSwipeMessage();
			break;
		case 8:
			StepUpdate_14_SummonPetMessage();
			break;
		case 9:
			StepUpdate_16_OrderToAttackMessage();
			break;
		case 10:
			StepUpdate_18_FinalMessage();
			break;
		case 11:
			StepUpdate_19_Exit();
			break;
		}
	}

	/// <summary>
	/// Step 0 shows the first message and advances after two seconds.
	/// </summary>
	public void StepUpdate_00_WelcomeMessage(){
		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);
			
			ShowMessage(message[messageIdx], "Tutorial");
			stepTimer = 2f;
		}
		stepTimer -= Time.deltaTime;
		if (stepTimer <= 0) {	
			stepDone [tutorialCurrentStep] = true;			
		}
		if (stepDone [tutorialCurrentStep]) {	
			tutorialCurrentStep++;
		}
	}

	/// <summary>
	/// Step 1 shows no message. It places a marker on the first checkpoint and advances after one
	/// second.
	/// </summary>
	public void StepUpdate_01_SpawnCheckPoint(){
		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);

			myBot = Instantiate(prefabDestinationPoint, destinationPoints[0].transform.position, Quaternion.identity) as GameObject;
			destinationPoints[0].gameObject.SetActive(true);
			stepTimer = 1f;
		}
		stepTimer -= Time.deltaTime;
		if (stepTimer <= 0) {	
			stepDone [tutorialCurrentStep] = true;			
		}
		if (stepDone [tutorialCurrentStep]) {	
			tutorialCurrentStep++;
		}
	}

	/// <summary>
	/// Step 2 has no timer of its own: it ends only when its stepDone entry is set from outside,
	/// for example by DestinationPointDone or CloseWindow.
	/// </summary>
	public void StepUpdate_02_MoveToCheckPointMessage(){
		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);
			ShowMessage(message[messageIdx], "Tutorial");

			finger.SetActive(true);

			arrowAnimateTimer = 2f;

			// MoveFinger reuses stepTimer as its animation phase, so the phase starts here from
			// zero.
			stepTimer = 0;
		}

		if(arrowAnimateTimer > 0){
			arrowAnimateTimer -= Time.deltaTime;
			MoveFinger();
		} else {
			finger.SetActive(false);
		}

		if (stepDone [tutorialCurrentStep]) {	
			finger.SetActive(false);
			tutorialCurrentStep++;
		}
	}

	/// <summary>
	/// Loops the finger every 1.5 seconds around the joystick: up for 0.5 s, then left, then right,
	/// with each offset growing at one unit per second. At stepTimer 0.7 the finger sits 0.2 units
	/// left of the joystick. Past 1.5 the phase wraps by subtracting 1.5, and the finger stays put
	/// for that frame.
	/// </summary>
	void MoveFinger(){

		stepTimer += Time.deltaTime;
		
		float time = 0.5f;
		if(stepTimer < time){
			finger.transform.position = joystickController.transform.position + Vector3.up * stepTimer;
		} else if(stepTimer < time * 2){
			finger.transform.position = joystickController.transform.position + Vector3.left * (stepTimer - time);
		} else if(stepTimer < time * 3){
			finger.transform.position = joystickController.transform.position + Vector3.right * (stepTimer - time * 2);
		} else {
			stepTimer -= time * 3;
		}
	}

	/// <summary>
	/// Step 3 places the second checkpoint marker and animates the finger for two seconds. Like
	/// step 2, it ends when its stepDone entry is set from outside.
	/// </summary>
	public void StepUpdate_04_AnotherCheckpointMessage(){

		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);

			myBot = Instantiate(prefabDestinationPoint, destinationPoints[1].transform.position, Quaternion.identity) as GameObject;
			destinationPoints[1].gameObject.SetActive(true);

			finger.SetActive(true);

			arrowAnimateTimer = 2f;

			ShowMessage(message[messageIdx], "Tutorial");
		}

		if(arrowAnimateTimer > 0){
			arrowAnimateTimer -= Time.deltaTime;
			RotateFinger();
			
		} else {
			finger.SetActive(false);
		}

		if (stepDone[tutorialCurrentStep]) {	
			finger.SetActive(false);
			tutorialCurrentStep++;
		}
	}

	/// <summary>
	/// Circles the finger at 300 degrees per second on a radius of 0.1 around (0.9, -0.4). At a
	/// phase of 90 degrees, x is (1+9)*0.1 = 1.0 and y is (0-4)*0.1 = -0.4. The phase continues
	/// from whatever stepTimer held before.
	/// </summary>
	void RotateFinger(){
		stepTimer += Time.deltaTime * 300f;
		
		finger.transform.position = new UnityEngine.Vector3(
			Mathf.Sin(stepTimer * Mathf.Deg2Rad)+9,
			Mathf.Cos(stepTimer * Mathf.Deg2Rad)-4,
			0
			)*0.1f;
	}

	/// <summary>
	/// Step 4 places the third checkpoint marker and tilts an arrow 45 degrees toward the jump
	/// button. It ends from outside, like steps 2 and 3.
	/// </summary>
	public void StepUpdate_06_JumpCheckpointMessage(){
		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);

			myBot = Instantiate(prefabDestinationPoint, destinationPoints[2].transform.position, Quaternion.identity) as GameObject;

			destinationPoints[2].gameObject.SetActive(true);

			arrow.SetActive(true);
			arrow.transform.eulerAngles = new Vector3(0,0,45);
			arrow.transform.position = buttonJump.transform.position + new Vector3(-0.1f, 0.1f,0);

			ShowMessage(message[messageIdx], "Tutorial");
		}

		if (stepDone[tutorialCurrentStep]) {	
			arrow.SetActive(false);
			tutorialCurrentStep++;
		}
	}

	/// <summary>
	/// Step 5 spawns an enemy and reveals the fire button. It finishes once the enemy object is
	/// destroyed, and until then the red arrow follows the enemy on screen.
	/// </summary>
	public void StepUpdate_08_AimToEnemyMessage(){
		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);
			CreateTutorialBot();
			buttonFire.SetActive(true);

			arrow.SetActive(true);
			arrow.transform.eulerAngles = new Vector3(0,0,45);
			arrow.transform.position = buttonFire.transform.position + new Vector3(-0.1f, 0.1f,0);
			
			arrowRed.transform.eulerAngles = new Vector3(0,0,0);
			
			ShowMessage(message[messageIdx], "Tutorial");
		}

		if(myBot == null){
			stepDone [tutorialCurrentStep] = true;
		} else {
			if(UICamera.mainCamera != null){
				if(RPG_Camera.instance != null){
					// Projects a point 2.2 units above the bot through the game camera to the
					// screen. It then converts that point into the UI camera's world space so the
					// arrow can sit on the UI.
					Vector3 pos = RPG_Camera.instance.cam.WorldToScreenPoint(myBot.transform.position + Vector3.up * 2.2f);
					
					pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
					
					if(pos.z >= 0){
						arrowRed.transform.position = new Vector3(pos.x, pos.y, 0);
						
						arrowRed.SetActive(true);
					} else {		
						arrowRed.SetActive(false);
					}
				}
			}
		}

		if (stepDone [tutorialCurrentStep]) {	
			arrowRed.SetActive(false);
			arrow.SetActive(false);
			tutorialCurrentStep++;			
		}
	}

	/// <summary>
	/// The enemy spawns at the fourth destination point, loses its input controller and gets bot
	/// level 1. Storing it in myBot lets steps 5 and 9 detect its destruction.
	/// </summary>
	void CreateTutorialBot(){
		GameObject enemy = Instantiate(botPrefab, destinationPoints[3].transform.position, Quaternion.identity) as GameObject;
		
		Destroy(enemy.GetComponent<CharacterInputController>());
		enemy.GetComponent<CharacterMotor>().isTutorialBot = true;

		enemy.GetComponent<GameUnitInfo> ().botLevel = 1;

		myBot = enemy;

	}

	public void StepUpdate_10_KillPointMessage(){
		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);

			ShowMessage(message[messageIdx], "Tutorial");
			arrow.SetActive(true);
			arrow.transform.eulerAngles = new Vector3(0,0,180);
			arrow.transform.position = labelKillCount.transform.position + new Vector3(0, -0.1f,0);

			stepTimer = 4f;
		}

		stepTimer -= Time.deltaTime;
		if (stepTimer <= 0) {	
			arrow.SetActive(false);
			stepDone [tutorialCurrentStep] = true;			
		}
		if (stepDone [tutorialCurrentStep]) {	
			arrow.SetActive(false);

			tutorialCurrentStep++;
		}
	}

	/// <summary>
	/// Step 7 clears isWeaponSwipe and shows the weapon scroll. It waits until that flag is set
	/// from outside.
	/// </summary>
	public void StepUpdate_11_WeaponSwipeMessage(){
		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);

			scrollWeapon.SetActive(true);
			isWeaponSwipe = false;

			ShowMessage(message[messageIdx], "Tutorial");

			arrow.SetActive(true);
			arrow.transform.eulerAngles = new Vector3(0,0,90);
			arrow.transform.position = scrollWeapon.transform.position + new Vector3(-0.2f, 0,0);
		}
		
		if (isWeaponSwipe) {
			stepDone [tutorialCurrentStep] = true;			
		}
		if (stepDone [tutorialCurrentStep]) {	
			arrow.SetActive(false);
			
			tutorialCurrentStep++;
		}
	}
	
	
	public void StepUpdate_13_GreatJobMessage(){
		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);
			ShowMessage(message[messageIdx], "Tutorial");
			stepTimer = 3f;
		}
		stepTimer -= Time.deltaTime;
		if (stepTimer <= 0) {	
			stepDone [tutorialCurrentStep] = true;	
			arrow.SetActive(false);
		}
		if (stepDone [tutorialCurrentStep]) {	
			tutorialCurrentStep++;
		}
	}
	
	/// <summary>
	/// Step 8 advances as soon as GameController holds another game unit player with a photon view.
	/// </summary>
	public void StepUpdate_14_SummonPetMessage(){
		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);
			petChangeWidget.SetActive(true);

			arrow.SetActive(true);
			arrow.transform.eulerAngles = new Vector3(0,0,0);
			arrow.transform.position = new Vector3(0,-0.7f, 0);
			arrow.transform.localScale = new Vector3(.8f,.8f,.8f);
				

			ShowMessage(message[messageIdx], "Tutorial");
		}

		if (GameController.anotherGameUnitPlayer != null && GameController.anotherGameUnitPlayer.photonView != null) {
			stepDone[tutorialCurrentStep] = true;
		}
		if (stepDone [tutorialCurrentStep]) {	
			arrow.SetActive(false);
			tutorialCurrentStep++;
		}
	}

	public void StepUpdate_16_OrderToAttackMessage(){
		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);
			buttonPetAttack.SetActive(true);
			
			CreateTutorialBot();

			ShowMessage(message[messageIdx], "Tutorial");
			
			arrow.SetActive(true);
			arrow.transform.eulerAngles = new Vector3(0,0,90);
			arrow.transform.position = buttonPetAttack.transform.position + new Vector3(-0.15f, 0,0);
			
			arrowRed.transform.eulerAngles = new Vector3(0,0,0);
			
			isPetAggro = false;
		}

		// When the enemy dies without isPetAggro set, the tutorial goes back to step 8. Both
		// stepDone entries are removed so their setup runs again, and messageIdx drops from 9 to
		// 7. Step 8 then shows entry 7 again and step 9 shows entry 8 again.
		if(myBot == null){
			if(isPetAggro){
				stepDone[tutorialCurrentStep] = true;			
			} else{
				stepDone.Remove(tutorialCurrentStep);
				messageIdx--;
				messageIdx--;
				tutorialCurrentStep--;
				stepDone.Remove(tutorialCurrentStep);
				// Returning here skips the lookup below, which would throw on the key that was
				// just removed.
				return;
			}
		} else {
			if(UICamera.mainCamera != null && RPG_Camera.instance != null){
				Vector3 pos = RPG_Camera.instance.cam.WorldToScreenPoint(myBot.transform.position + Vector3.up * 2.2f);
				
				pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
				
				if(pos.z >= 0){
					arrowRed.transform.position = new Vector3(pos.x, pos.y, 0);
					
					arrowRed.SetActive(true);
				} else {		
					arrowRed.SetActive(false);
				}
			}
		}

		if (stepDone [tutorialCurrentStep]) {	
			arrowRed.SetActive(false);
			arrow.SetActive(false);
			tutorialCurrentStep++;			
		}
	}

	/// <summary>
	/// Step 10 enables the menu button's collider and advances after five seconds.
	/// </summary>
	public void StepUpdate_18_FinalMessage(){
		buttonMenu.GetComponent<BoxCollider>().enabled = true;

		if (!stepDone.ContainsKey(tutorialCurrentStep)) {
			stepDone.Add(tutorialCurrentStep, false);

			ShowMessage(message[messageIdx], "Tutorial");
			stepTimer = 5f;
		}
		stepTimer -= Time.deltaTime;
		if (stepTimer <= 0) {	
			stepDone [tutorialCurrentStep] = true;			
		}
		if (stepDone [tutorialCurrentStep]) {	
			tutorialCurrentStep++;
		}
	}
	
	/// <summary>
	/// Step 11 records the tutorial as done in Settings and in ProtectedPrefs. It then turns off
	/// Photon offline mode and loads level 1.
	/// </summary>
	public void StepUpdate_19_Exit(){
		Settings.IsAgainTutorial = true;

		ProtectedPrefs.SaveBool ("IsGameTutotialDone", true);

		PhotonNetwork.offlineMode = false;

		LevelLoader.LoadLevel(1, false);
	}
	
	/// <summary>
	/// Called when a checkpoint is reached. It finishes the current step, destroys the marker in
	/// myBot and hides every destination point.
	/// </summary>
	public void DestinationPointDone(){
		stepDone [tutorialCurrentStep] = true;			
		
		if(myBot!=null){
			Destroy(myBot);
		}
		
		for(int i = 0; i < destinationPoints.Length; i++){
			destinationPoints[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Waits for our player unit, then three frames, then the weapon manager's player, then two
	/// more frames. Only after that does it hide the weapon scroll, which step 7 shows again.
	/// </summary>
	private IEnumerator SetPlayerWeapon(){
		while(GameController.ourGameUnitPlayer == null){
			yield return null;
		}
		yield return null;
		yield return null;
		yield return null;
		while (WeaponManager.sharedManager.ourPlayer == null) {
			yield return null;
		}
		yield return null;
		yield return null;

		scrollWeapon.SetActive(false);
	}

	/// <summary>
	/// Starts the widget fully transparent and shows the text in upper case. Every call advances
	/// messageIdx by one.
	/// </summary>
	void ShowMessage(string text, string caption){
		tutorialWidget.gameObject.SetActive(true);
		tutorialWidget.alpha = 0f;
		tutorialMessageLabel.text = text.ToUpper();
		StartCoroutine(ShowWindowsWithDelay(0.5f));
		messageIdx++;
	}

	/// <summary>
	/// Fades alpha linearly from 0 to 1 over delay seconds. With a delay of 0.5, alpha is 1 -
	/// 0.25/0.5 = 0.5 after 0.25 s. The final assignment covers a last frame that overshoots.
	/// </summary>
	IEnumerator ShowWindowsWithDelay(float delay){
		float duration = delay;
		while(delay > 0){
			delay -= Time.deltaTime;
			tutorialWidget.alpha = Mathf.Clamp01(1f - delay / duration);
			yield return null;
		}
		tutorialWidget.alpha = 1f;
	}

	public void CloseWindow(){
		stepDone [tutorialCurrentStep] = true;
		tutorialWidget.gameObject.SetActive(false);
	}
}
