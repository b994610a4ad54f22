/*
 * Runs a one-time PvE capture tutorial as a step machine. Update dispatches on tutorialCurrentStep
 * to one StepUpdate method. On first entry, each step adds a false entry to stepDone and shows the
 * next TUTORIAL_MESSAGES line, then marks the entry true once its goal is met. Update advances
 * when the current entry is true, while steps 2 and 3 advance themselves, and rewinds remove
 * entries so a step shows its message again. Steps 1 to 3 restart at step 0 if the player's hit
 * points reach zero, and FixedUpdate keeps a red arrow over the target during those steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePvETutorialController : MonoBehaviour {

	/// <summary>
	/// Keyed by step number: no entry means the step has not started, false means its message is
	/// shown and it is waiting, and true means it is finished.
	/// </summary>
	public Dictionary<int, bool> stepDone;

	public static GamePvETutorialController Instance;
	public int tutorialCurrentStep;
	/// <summary>
	/// Limits step 1's checks to one every 2 seconds; starting at -1 lets the first check run at
	/// once.
	/// </summary>
	private float recheckTimer = -1f;
	/// <summary>
	/// Index into TUTORIAL_MESSAGES. ShowMessage increments it (step 2 also when its message is not
	/// needed), so rewinding a step must decrement it once per message that step had passed.
	/// </summary>
	public int messageIdx = 0;

	public UIWidget tutorialWidget;
	public UILabel tutorialMessageLabel;

	private Texture2D greyscaleTextureHorizontal;

	public UITexture arrowUITexture;
	public UITexture arrowRedUITexture;
	public GameObject arrow;
	public GameObject arrowRed;
	public GameObject buttonFire;
	public GameObject buttonPetAttack;
	public UIButton buttonMenu;

	public ScrollQuickItemsEvents scrollQuickItems;


	/// <summary>
	/// Seconds left for the current timed message. It stays null until the first message, and
	/// Update only counts it down once it is set.
	/// </summary>
	private float? stepTimer = null;
    /// <summary>
    /// Unit the player must weaken and catch; step 1 picks the nearest living enemy unless
    /// ChangeTarget already set it.
    /// </summary>
    private GameUnitInfo targetUnitTutorial;

	public static bool onTrainingCatch = false;
	public static bool isStartedTutorial = false;

	public static string[] TUTORIAL_MESSAGES = new string[] {
		"Welcome to Pixel island! There are you can catch any pixelmon on this island",
		"To capture Pixelmon you need to weaken him at first, and then, attack!",
		"Choose pixelcube",
		"Pixelmon was weaked, now try to catch him - use pixelcube",
		"Pixelmon was catched",
		"Great! Training is completed! Good luck!"
	};

	void Awake(){
		// When the tutorial is already done, Instance is left unassigned so that Update returns at
		// once.
		if (Settings.isGamePvETutorialDone())
			return;
		Instance = this;
		stepDone = new Dictionary<int, bool>();
		isStartedTutorial = true;
	}

	void FixedUpdate(){
		if(tutorialCurrentStep == 1 || tutorialCurrentStep == 2 || tutorialCurrentStep == 3)
			UpdatePositionArrowRed ();
	}
	void Update () {
        if (Instance == null)
            return;
		switch (tutorialCurrentStep) {
		case 0:
			StepUpdate_00_WelcomeMessage();
			break;
		case 1:
			arrowRed.transform.eulerAngles = Vector3.zero;
			StepUpdate_01_AttackPixelmon ();
			break;
		case 2:
			StepUpdate_02_ChoosePixelcube ();
			break;
		case 3:
			StepUpdate_03_CatchPixelmon ();
			break;
		case 4:
			StepUpdate_04_PixelmonWasCatched ();
			break;
		case 5:
			StepUpdate_05_FinalMessage ();
			break;
		}
		if (stepTimer != null)
			stepTimer -= Time.deltaTime;
		// Step 5 is the last step: instead of advancing, it ends the tutorial and hides the
		// message.
		if (stepDone.ContainsKey (tutorialCurrentStep) && stepDone [tutorialCurrentStep]) {
			if (tutorialCurrentStep == 5) {
				isStartedTutorial = false;
				CloseWindow ();
			} else {
				tutorialCurrentStep++;
			}
		}
	}

    /// <summary>
    /// Restarts at step 1 around a new target, keeping only step 0 marked done and pointing
    /// messageIdx back at step 1's message. It is ignored from step 4 on or when no tutorial runs.
    /// recheckTimer is left as is, so the message reappears at step 1's next check.
    /// </summary>
    public void ChangeTarget(GameUnitInfo unitInfo)
    {
        if (!isStartedTutorial || tutorialCurrentStep >= 4)
            return;
        targetUnitTutorial = unitInfo;
        stepDone.Clear();
        stepDone.Add(0, true);
        messageIdx = 1;
        tutorialCurrentStep = 1;
    }


    public void StepUpdate_00_WelcomeMessage()
    {
        if (stepTimer != null && stepDone.ContainsKey(tutorialCurrentStep))
        {
            // The cast truncates toward zero, so with 6 set the step ends once under 1 second
            // remains, about 5 seconds in. The reset to 6 then times how long step 1 keeps this
            // message up.
            if ((int)stepTimer <= 0)
            {
                stepDone[tutorialCurrentStep] = true;
                stepTimer = 6f;
            }
        }
        // The welcome waits until the local player exists and is alive.
        if (GameController.ourGameUnitPlayer == null || GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints == 0)
            return;
        if (!stepDone.ContainsKey(tutorialCurrentStep))
        {
            stepDone.Add(tutorialCurrentStep, false);
            ShowMessage(TUTORIAL_MESSAGES[messageIdx], "Tutorial");
            stepTimer = 6f;
        }
    }

	public void StepUpdate_01_AttackPixelmon() {
		// Hides the previous message once its timer runs out.
		if (stepTimer != null) {
			if ((int)stepTimer <= 0) {
				tutorialWidget.gameObject.SetActive (false);
			}
		}
		if (recheckTimer > 0) {
			recheckTimer -= Time.deltaTime;
			return;
		}
		recheckTimer = 2;
		if (!stepDone.ContainsKey (tutorialCurrentStep)) {
			stepDone.Add (tutorialCurrentStep, false);
			ShowMessage (TUTORIAL_MESSAGES [messageIdx], "Tutorial");
            // Only enemies with hit points above zero and a squared distance under 1000000, that
            // is 1000 units, qualify; the nearest one wins.
            if (targetUnitTutorial == null)
            {
                float minDist = 1000000;
                for (int ix = 0; ix < GameController.enemyGameUnitPokemonList.Count; ix++)
                {
                    float sqrDist = (GameController.enemyGameUnitPokemonList[ix].gameObject.transform.position - GameController.ourGameUnitPlayer.gameObject.transform.position).sqrMagnitude;
                    if (sqrDist < minDist && GameController.enemyGameUnitPokemonList[ix].gameUnitInfo.hitPoints > 0)
                    {
                        minDist = sqrDist;
                        targetUnitTutorial = GameController.enemyGameUnitPokemonList[ix].gameUnitInfo;
                    }
                }
            }            
        }
        // Attacking some other unit makes that unit the tutorial target.
        if (GameController.ourGameUnitPlayer.characterMotor.lastAttackedTarget != null && targetUnitTutorial != null &&
            GameController.ourGameUnitPlayer.characterMotor.lastAttackedTarget != targetUnitTutorial)
        {
            ChangeTarget(GameController.ourGameUnitPlayer.characterMotor.lastAttackedTarget);
            return;
        }
        // Without a living target, the entry and message index are undone, so the next check
        // repeats the message.
        if (targetUnitTutorial == null || targetUnitTutorial.hitPoints == 0) {
			messageIdx--;
			stepDone.Remove (tutorialCurrentStep);
			arrowRed.SetActive (false);
			return;
		}
        // Weakened means at or below 20% of max hit points; with 50 max, that is 10 or fewer.
        float targetVal = targetUnitTutorial.maxHitPoints * 0.2f;
        if (targetUnitTutorial.hitPoints <= targetVal)
        {            
            stepDone[tutorialCurrentStep] = true;
			stepTimer = 6f;			
		}
        // Player death restarts the whole tutorial from the welcome message.
        if(GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints == 0)
        {
            stepDone.Clear();
            tutorialCurrentStep = 0;
            messageIdx = 0;
            arrowRed.SetActive(false);
            targetUnitTutorial = null;
            return;
        }
	}
	/// <summary>
	/// Projects a point 2.2 units above the target through the game camera to the screen, then into
	/// UI camera space. It hides the arrow when z is negative or there is no target, and leaves it
	/// as is when a camera is missing.
	/// </summary>
	private void UpdatePositionArrowRed(){
		if (targetUnitTutorial == null) {
			arrowRed.SetActive (false);
			return;
		}
		if(UICamera.mainCamera !=null && RPG_Camera.instance!= null){
			Vector3 targetPosition = RPG_Camera.instance.cam.WorldToScreenPoint (targetUnitTutorial.transform.position + Vector3.up * 2.2f);
			targetPosition = UICamera.mainCamera.ScreenToWorldPoint(targetPosition);
			if(targetPosition.z>=0){
				arrowRed.transform.position = new Vector3(targetPosition.x, targetPosition.y, 0);
				arrowRed.SetActive(true);
			}else{
				arrowRed.SetActive(false);
			}
		}
	}
	public void StepUpdate_02_ChoosePixelcube(){
		if (stepTimer != null) {
			if ((int)stepTimer <= 0) {
				tutorialWidget.gameObject.SetActive (false);
			}
		}
		if (!stepDone.ContainsKey (tutorialCurrentStep)) {
			stepDone.Add (tutorialCurrentStep, false);
			// With a pixelcube already selected, the message is skipped but messageIdx still
			// advances, so later two-step rewinds stay aligned.
			if (scrollQuickItems.CurrentItemType != QuickItemTypes.PixelCube) {
				ShowMessage (TUTORIAL_MESSAGES [messageIdx], "Tutorial");
				arrow.SetActive (true);
				arrow.transform.eulerAngles = new Vector3 (0, 0, 90);
				arrow.transform.position = scrollQuickItems.transform.position + new Vector3 (-0.2f, 0, 0);
			} else {
				messageIdx ++;
			}
			// Makes sure the player has at least one pixelcube: a count of 0 is saved as 1 and the
			// quick items are refreshed.
			if (ProtectedPrefs.LoadInt ( ShopPreloader.ShopCatInfo[(int)QuickItemTypes.PixelCube]+"Count") == 0) {
				ProtectedPrefs.SaveInt ( ShopPreloader.ShopCatInfo[(int)QuickItemTypes.PixelCube]+"Count", 1);
				scrollQuickItems.UpdateCount ();
			}
		}
		// The target died, so go back to step 1 with a fresh target. Both messages are undone, for
		// example messageIdx 3 becomes 1, so step 1 shows its own message again.
		if (targetUnitTutorial.hitPoints == 0) {
			stepDone.Remove (tutorialCurrentStep);
			messageIdx--;
			messageIdx--;
			tutorialCurrentStep--;
			stepDone.Remove (tutorialCurrentStep);
			targetUnitTutorial = null;
			arrowRed.SetActive (false);
			arrow.SetActive (false);
			stepTimer = 6;
			return;
		}
		if (GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints == 0)
		{
			stepDone.Clear();
			tutorialCurrentStep = 0;
			messageIdx = 0;
			arrowRed.SetActive(false);
			arrow.SetActive(false);
			targetUnitTutorial = null;
			return;
		}
		if (scrollQuickItems.CurrentItemType == QuickItemTypes.PixelCube) {
			stepDone [tutorialCurrentStep] = true;
		}
		// Advances here rather than in Update; Update then finds no entry for step 3 and does not
		// advance again.
		if (stepDone [tutorialCurrentStep]) {
			tutorialCurrentStep++;
			arrow.SetActive (false);
		}
	}

	public void StepUpdate_03_CatchPixelmon(){
		if (stepTimer != null) {
			if ((int)stepTimer <= 0) {
				tutorialWidget.gameObject.SetActive (false);
			}
		}
		if (!stepDone.ContainsKey (tutorialCurrentStep)) {
			stepTimer = 6;
			stepDone.Add (tutorialCurrentStep, false);
			ShowMessage (TUTORIAL_MESSAGES [messageIdx], "Tutorial");
		}
		// Deselecting the pixelcube rewinds to step 2; messageIdx 4 becomes 2, so "Choose
		// pixelcube" shows again.
		if (scrollQuickItems.CurrentItemType != QuickItemTypes.PixelCube) {
			stepDone.Remove (tutorialCurrentStep);
			messageIdx--;
			messageIdx--;
			tutorialCurrentStep--;
			stepDone.Remove (tutorialCurrentStep);
			stepTimer = 6;
			return;
		}
        if (GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints == 0)
        {
            stepDone.Clear();
            tutorialCurrentStep = 0;
            messageIdx = 0;
            arrowRed.SetActive(false);
            targetUnitTutorial = null;
            return;
        }
        if (onTrainingCatch) {
			stepDone [tutorialCurrentStep] = true;
		}
		if (stepDone [tutorialCurrentStep]) {
			tutorialCurrentStep++;
			arrowRed.SetActive (false);
            // The completion flag is saved at the catch, before the last two messages appear.
            ProtectedPrefs.SaveBool("IsGamePvETutotialDone", true);

        }
    }


	public void StepUpdate_04_PixelmonWasCatched(){
		// Finishes about 5 seconds after its message, and Update then moves on to step 5.
		if (stepTimer != null && stepDone.ContainsKey (tutorialCurrentStep)) {
			if ((int)stepTimer <= 0) {
				stepDone [tutorialCurrentStep] = true;
			}
		}
		if (!stepDone.ContainsKey (tutorialCurrentStep)) {
			stepDone.Add (tutorialCurrentStep, false);
			ShowMessage (TUTORIAL_MESSAGES [messageIdx], "Tutorial");
			stepTimer = 6;
		}
	}

	public void StepUpdate_05_FinalMessage(){
		if (stepTimer != null && stepDone.ContainsKey (tutorialCurrentStep)) {
			if ((int)stepTimer <= 0) {
				stepDone [tutorialCurrentStep] = true;
			}
		}
		// Keeps the menu button hidden on every frame of this step.
		buttonMenu.gameObject.SetActive(false);
		if (!stepDone.ContainsKey (tutorialCurrentStep)) {
			stepDone.Add (tutorialCurrentStep, false);
			ShowMessage (TUTORIAL_MESSAGES [messageIdx], "Tutorial");
			stepTimer = 6;
		}
	}

	/// <summary>
	/// Shows the text upper-cased and fades the widget in over 0.5 seconds; each call uses up one
	/// message index.
	/// </summary>
	private void ShowMessage(string text, string title){
		tutorialWidget.gameObject.SetActive(true);
		tutorialWidget.alpha = 0;
		tutorialMessageLabel.text = text.ToUpper ();
		StartCoroutine (ShowWindowsWithDelay (0.5f));
		messageIdx ++;
	}

	IEnumerator ShowWindowsWithDelay(float duration){
		float originalDuration = duration;
		while (duration> 0f)
		{
			duration -= Time.deltaTime;
			// Alpha rises linearly: with 0.5 seconds, it is 0.5 after 0.25 seconds. The assignment
			// after the loop makes it end at exactly 1.
			tutorialWidget.alpha = Mathf.Clamp01(1-duration/originalDuration);
			yield return null;
		}
		tutorialWidget.alpha = 1;
	}

	/// <summary>
	/// Marks the current step finished and hides the widget; Update calls this when step 5 is done.
	/// </summary>
	public void CloseWindow(){
		stepDone[tutorialCurrentStep] = true;
		tutorialWidget.gameObject.SetActive (false);
	}
}
