/*
 * Uses a quick item from the player's stock by type. UseItem records the item's index in a static
 * field and optionally checks the stored count. It then dispatches to one handler per item type
 * and decrements and saves the count only when that handler reports success. The handlers read the
 * item's grade from protected prefs using the same static index, so they are meant to run only
 * through UseItem.
 */
using UnityEngine;

public class QuickItemsController {

    #region Variables

    private static int currentItemTypeIndex;

    #endregion

    #region Constructors

    public QuickItemsController() {

    }

    #endregion

    #region Methods

    public static bool UseItem(QuickItemTypes itemType, bool checkCount) {
        // Every handler builds its grade key from this index, so it must be set before the switch.
        currentItemTypeIndex = (int)itemType;

        int count = 0;
        if (checkCount) {
            // The count is stored per item under the shop category name plus "Count"; with
            // checkCount false it is neither read nor written.
            count = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[currentItemTypeIndex] + "Count");
            if (count <= 0) {
                return false;
            }
        }


        bool result = false;

        switch (itemType) {
            case QuickItemTypes.IncreaseDamage:
                result = UseIncreaseDamage();
                break;
            case QuickItemTypes.Invisibility:
                result = UseInvisibility();
                break;
            case QuickItemTypes.Healing:
                result = UseHealing();
                break;
            case QuickItemTypes.Portal:
                result = UsePortal();
                break;
            case QuickItemTypes.PixelCube:
                result = UsePixelCube();

                // During the tutorial the pixel cube counts as used whatever the handler returned,
                // and the tutorial is told a catch happened.
                if (GamePvETutorialController.isStartedTutorial) {
                    result = true;
                    GamePvETutorialController.onTrainingCatch = true;
                }
                break;
        }

        // A failed use costs nothing: a stock of 3 stays 3 when healing at full health returns
        // false.
        if (checkCount && result == true) {
            count--;
            ProtectedPrefs.SaveInt(ShopPreloader.ShopCatInfo[currentItemTypeIndex] + "Count", count);

            if (ScrollQuickItemsEvents.instance != null) {
                ScrollQuickItemsEvents.instance.UpdateCount();
            }
        }
        return result;
    }


    static bool isPlayerAlive() {
        return GameController.ourGameUnitPlayer != null && GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints > 0;
    }


    static bool UseIncreaseDamage() {
        if (!CheckForUse()) {
            return false;
        }

        if (isPlayerAlive()) {
            int itemGrade = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[currentItemTypeIndex] + "Grade");

            // The values grow with grade: grade 2 passes 10 and 3 + 2 = 5.
            GameController.ourGameUnitPlayer.gameUnitInfo.modificatorController.AddModificator(ModificatorTypes.IncreaseDamage, 10f, 3f + itemGrade, itemGrade);
            return true;
        }
        return false;
    }

    static bool UseInvisibility() {
        if (!CheckForUse()) {
            return false;
        }

        if (isPlayerAlive()) {
            int itemGrade = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[currentItemTypeIndex] + "Grade");

            // Grade 1 gives 8 + 2 × 1 = 10 for the second argument and 0 for the third.
            GameController.ourGameUnitPlayer.gameUnitInfo.modificatorController.AddModificator(ModificatorTypes.Invisibility, 8f + 2f * itemGrade, 0f, itemGrade);
            return true;
        }
        return false;
    }

    static bool UseHealing() {
        if (!CheckForUse()) {
            return false;
        }

        // Refused at full health, so no item is spent; grade 1 heals 0.5 + 0.25 = 0.75 of max hit
        // points, 150 of 200, rounded to an int.
        if (isPlayerAlive() && GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints < GameController.ourGameUnitPlayer.gameUnitInfo.maxHitPoints) {
            int itemGrade = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[currentItemTypeIndex] + "Grade");
            float percent = 0.5f + 0.25f * itemGrade;
            GameController.ourGameUnitPlayer.damageReciver.Heal(Mathf.RoundToInt(percent * GameController.ourGameUnitPlayer.gameUnitInfo.maxHitPoints), GameController.ourGameUnitPlayer.photonView.viewID);
            return true;
        }
        return false;
    }

    static bool UsePortal() {
        // The portal is unavailable until the PvE tutorial is finished.
        if (!CheckForUse() || !Settings.isGamePvETutorialDone()) {
            return false;
        }

        if (isPlayerAlive()) {
            ManagerFX.instance.PlayEffect(EffectTypes.Respawn, GameController.ourGameUnitPlayer.gameObject.transform.position, Vector3.zero, 0f, -1);
            StatisticsPlayers.Instance.StatisticsUpdate();

            // After the respawn effect and a statistics update, the portal ends the current game.
            GameWindow.Instance.StopGame();
            return true;
        }
        return false;
    }

    static bool UsePixelCube() {
        if (!CheckForUse()) {
            return false;
        }

        if (GameController.enemyGameUnitPokemonList == null || GameController.enemyGameUnitPokemonList.Count == 0) {
            return false;
        }

        //Проверка, есть ли вообще мобы, которые стоят на месте.
        bool isZeroStunned = true;
        for (int i = 0; i < GameController.enemyGameUnitPokemonList.Count; i++) {
            if (GameController.enemyGameUnitPokemonList[i].baseMOBAI.isStuned()) {
                isZeroStunned = false;
                break;
            }
        }
        if (isZeroStunned) {
            return false;
        }

        bool isPixelCubeActive = false;
        for (int i = 0; i < GameController.enemyGameUnitPokemonList.Count; i++) {
            // Skips enemies that are dead, not stunned, attached to a parent unit or already
            // captured; only the first remaining one within 20 units (squared distance 400) is
            // tried, even if more are in range.
            if (GameController.enemyGameUnitPokemonList[i].gameUnitInfo.hitPoints == 0 || !GameController.enemyGameUnitPokemonList[i].baseMOBAI.isStuned() || GameController.enemyGameUnitPokemonList[i].parentGameUnit != null || GameController.enemyGameUnitPokemonList[i].baseMOBAI.isCaptured()) {
                continue;
            }
            if ((GameController.ourGameUnitPlayer.gameObject.transform.position - GameController.enemyGameUnitPokemonList[i].gameObject.transform.position).sqrMagnitude <= 20 * 20) {
                
                //-10% к шансу пикселкуба за каждые 5 лвл моба
                int levelMult = (GameController.enemyGameUnitPokemonList[i].baseMOBMotor.startLevel - 1) / 5;

                int rndResult = Random.Range(0, 100);

                if (GamePvETutorialController.isStartedTutorial) {
                    // A zero roll passes while the threshold is not negative, so tutorial throws
                    // succeed for start levels up to 25 (levelMult 4, threshold 0).
                    rndResult = 0;
                }


                isPixelCubeActive = false;
                if (rndResult <= 40 - 10 * levelMult) {
                    // The loot id is the prefab key whose name plus "(Clone)" equals the enemy's
                    // object name; if none match, no loot is added but the capture still goes
                    // ahead.
                    foreach (var pair in ShopPreloader.PrefabNames) {
                        if (pair.Value + "(Clone)" == GameController.enemyGameUnitPokemonList[i].gameObject.name) {
                            GameController.ourGameUnitPlayer.lootController.AddPetIdItem(pair.Key, 1, GameController.enemyGameUnitPokemonList[i].baseMOBMotor.gradeLevel);
                            break;
                        }
                    }

                    isPixelCubeActive = true;
                    GameController.ourGameUnitPlayer.characterMotor.ThrowPixelCubeStart(GameController.enemyGameUnitPokemonList[i]);
                    GameController.enemyGameUnitPokemonList[i].baseMOBAI.CaptureByPixelcube();
                }
                else {
                    // On a failed roll the throw animation still starts, with no target.
                    GameController.ourGameUnitPlayer.characterMotor.ThrowPixelCubeStart(null);
                }
                break;
            }
        }
        // When nothing was captured, an open loot widget has its pixel cube state reset.
        if (!isPixelCubeActive && LootWidget.inst.gameObject.activeSelf) {
            LootWidget.inst.SetPixelCubeState(false, string.Empty);
        }
        isPixelCubeActive = true;

        return isPixelCubeActive;
    }


    static bool CheckForUse() {
        return true;
    }

    #endregion
}
