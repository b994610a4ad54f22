/*
 * Shows one pet-target button per enemy and tints each one with that enemy's chat color. SetCount
 * shows only the first count buttons and starts a delayed coloring pass, which retries until the
 * enemy list and chat colors exist. Each button handler orders the local player's pets to attack
 * the enemy at the same list index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetTargetWidget : MonoBehaviour
{
public static PetTargetWidget instance;
public UIButton[] buttons;
public UISprite[] sprites;
/// <summary>
/// Per slot, the photon view ID whose color was last applied, so a pass skips slots already colored
/// for the same enemy.
/// </summary>
int[] lastUserColorIds;
int lastCount = -1;

void Start()
{
instance = this;
lastUserColorIds = new int[buttons.Length];
}

public void SetCount(int _count)
{
// Repeating the same count neither toggles the buttons nor starts another coloring pass.
if (lastCount == _count)
{
return;
}
lastCount = _count;
for (int i = 0; i < buttons.Length; i++)
{
buttons[i].gameObject.SetActive(i < lastCount);
}
UpdateColor();
}

void UpdateColor()
{
StartCoroutine(UpdateColorWithDelay());
}

IEnumerator UpdateColorWithDelay()
{
yield return new WaitForSeconds(2f);

if (GameController.enemyGameUnitPlayerList == null || ChatController.instance == null || ChatController.instance.playerChatColors == null)
{
// The 1 second wait plus the 2 second wait of the new coroutine makes each retry 3 seconds apart.
yield return new WaitForSeconds(1);
UpdateColor();
yield break;
}

// Assumes enemyGameUnitPlayerList has no more entries than buttons and sprites.
for (int i = 0; i < GameController.enemyGameUnitPlayerList.Count; i++)
{
if (GameController.enemyGameUnitPlayerList[i].photonView != null && lastUserColorIds[i] == GameController.enemyGameUnitPlayerList[i].photonView.viewID)
{
continue;
}

string hexColor = "FFFFFF";

// The sprite is tinted only when a chat color is found. Otherwise its color is left unchanged and
// the slot is tried again on the next pass.
if (GameController.enemyGameUnitPlayerList[i].photonView != null && ChatController.instance.playerChatColors.TryGetValue(GameController.enemyGameUnitPlayerList[i].photonView.viewID, out hexColor))
{
lastUserColorIds[i] = GameController.enemyGameUnitPlayerList[i].photonView.viewID;
sprites[i].color = HexToColor(hexColor);
}
}


}

private Color HexToColor(string hex)
{
// The first six characters are read as red, green and blue pairs with full alpha, so "FF8000"
// gives (255, 128, 0).
byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
return new Color32(r,g,b, 255);
}


public void OnBtnPetAttackEnemy1()
{
PetAttackEnemy(0);
}

public void OnBtnPetAttackEnemy2()
{
PetAttackEnemy(1);
}

public void OnBtnPetAttackEnemy3()
{
PetAttackEnemy(2);
}

public void OnBtnPetAttackEnemy4()
{
PetAttackEnemy(3);
}

void PetAttackEnemy(int _idx)
{
if (GameController.ourGameUnitPlayer == null || GameController.anotherGameUnitPlayer == null || GameController.anotherGameUnitPlayer.baseMOBAI == null)
{
return;
}
// The index selects an entry in enemyGameUnitPlayerList, matching the button order.
GameController.ourGameUnitPlayer.characterMotor.SetMONOffensiveMode(GameController.enemyGameUnitPlayerList[_idx]);
}

}
