/*
 * Builds the pet roster once and spawns pets for characters. Awake turns every MON prefab that has
 * a motor into a PetInfo in listPetInfoAll, scaling its HP and mobility by a factor taken from its
 * first weapon's ability and its saved grade. UpdatePetInfos then copies the pets chosen in
 * Settings.pets into petInfos, matched by name plus "(Clone)", so StartSummon can address them by
 * slot. A summon plays an effect, waits half a second and creates the pet through the target
 * character, and SetSettingsTypePet then copies the stored stats onto the new object, found again
 * by its name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SettingsTypePet
{
public int HP = 100;
public float speedAttack = 1f;
public float mobility = 1f;
}

public class PetManager : MonoBehaviour
{
public const string pathToSummonParticlePrefab = "Prefabs/Particles/ParticleSummon";
public const string pathToDesummonParticlePrefab = "Prefabs/Particles/ParticleDesummon";

public static PetManager Instance;
public PetInfo petInfoCurrentPet;
public SettingsTypePet sCloseDD;
public SettingsTypePet sRangeDD;
public SettingsTypePet sTank;

public List<PetInfo> listPetInfoAll = new List<PetInfo>();

public int curPetInfoIdx;
public static int maxCountPets = 5;

/// <summary>
/// Slots are filled from the front with the selected pets, and only the first maxCountPets are
/// used.
/// </summary>
public PetInfo[] petInfos = new PetInfo[5];

int lastSelectIndex = -1;
int lastSelectSpriteIndex = -1;
int lastSelectColorIndex = -1;

private Vector3 summonPosition;

public void Awake()
{
if (Instance == null)
{
// A second instance keeps the first one in Instance but still rebuilds its own lists below.
Instance = this;
}

listPetInfoAll = new List<PetInfo>();
string tPath = BaseStoredItem.GetShopCategorySettings(ShopItemTypes.Pet).shopCategoryPrefabFullPath;

BaseStoredItem[] allPets = Resources.LoadAll<BaseStoredItem>(tPath);

GameUnitInfo[] gameUnitInfos = Resources.LoadAll<GameUnitInfo>("MOB/MON");
// Builds one PetInfo per MON prefab that has a motor; grade, stats and height come from the prefab, its shop item
// and saved grade.
for (int i = 0; i < gameUnitInfos.Length; i++)
{
PetInfo tPetInfo = new PetInfo();

BaseMOBMotor tBaseMOBMotor = gameUnitInfos[i].GetComponent<BaseMOBMotor>();
if (tBaseMOBMotor != null)
{
tPetInfo.pathToPet = tBaseMOBMotor.pathToPref + "/" + gameUnitInfos[i].gameObject.name;
tPetInfo.typePet = tBaseMOBMotor.typeMON;
tPetInfo.timeSummon = tBaseMOBMotor.timeDelayBeforeCreate;
}
else
{
// Without a motor the prefab is no pet: it has no weapon to scale by, and it is not listed.
continue;
}



string tpItemId = string.Empty;
// The first shop item whose prefabName equals the prefab's name supplies the id, and that id's
// saved "Grade" key gives the grade level.
for (int j = 0; j < allPets.Length; j++)
{
if (allPets[j].prefabName == gameUnitInfos[i].gameObject.name)
{
tpItemId = allPets[j].idItem;
break;
}
}

int gradeLevel = ProtectedPrefs.LoadInt(tpItemId + "Grade");
// The first weapon prefab is instantiated only to read its ability config and is destroyed again
// below. A weapon that sends projectiles takes its config from the projectile prefab instead.
Weapon tWeapon = (Instantiate(tBaseMOBMotor.weapons[0].weaponPref.gameObject) as GameObject).GetComponent<Weapon>();
float weaponKf = 1f;
if (tWeapon.howUse != HowUseWeapon.SendProjectile)
{
weaponKf = AbilityModification.GetValueKf(tWeapon.ability.arrConfigAbility[0], tBaseMOBMotor.startLevel, gradeLevel);
tPetInfo.gradeKf = tWeapon.ability.arrConfigAbility[0].damageGradeProgress;
}
else
{
weaponKf = AbilityModification.GetValueKf(tWeapon.weaponProjectilePref.ability.arrConfigAbility[0], tBaseMOBMotor.startLevel, gradeLevel);
tPetInfo.gradeKf = tWeapon.weaponProjectilePref.ability.arrConfigAbility[0].damageGradeProgress;
}
Destroy(tWeapon.gameObject);

tPetInfo.gradeLevel = gradeLevel;
tPetInfo.namePet = gameUnitInfos[i].gameObject.name + "(Clone)";
tPetInfo.unitName = gameUnitInfos[i].unitName;
if (tPetInfo.typePet == TypeMON.CloseDD)
{
// The prefab's own hitPoints is overwritten as well. With HP 100 and mobility 1 at a factor of
// 1.4, this gives 140 HP and a mobility of RoundToInt(1.4) = 1, because mobility is rounded to a
// whole number.
gameUnitInfos[i].hitPoints = Mathf.RoundToInt(sCloseDD.HP * weaponKf);
tPetInfo.maxHitPoints = Mathf.RoundToInt(sCloseDD.HP * weaponKf);
tPetInfo.mobility = Mathf.RoundToInt(sCloseDD.mobility * weaponKf);
tPetInfo.speedAttack = sCloseDD.speedAttack;
}
if (tPetInfo.typePet == TypeMON.RangeDD)
{
gameUnitInfos[i].hitPoints = Mathf.RoundToInt(sRangeDD.HP * weaponKf);
tPetInfo.maxHitPoints = Mathf.RoundToInt(sRangeDD.HP * weaponKf);
tPetInfo.mobility = Mathf.RoundToInt(sRangeDD.mobility * weaponKf);
tPetInfo.speedAttack = sRangeDD.speedAttack;
}
if (tPetInfo.typePet == TypeMON.Tank)
{
gameUnitInfos[i].hitPoints = Mathf.RoundToInt(sTank.HP * weaponKf);
tPetInfo.maxHitPoints = Mathf.RoundToInt(sTank.HP * weaponKf);
tPetInfo.mobility = Mathf.RoundToInt(sTank.mobility * weaponKf);
tPetInfo.speedAttack = sTank.speedAttack;
}
// For a role that matches none of the three branches, hitPoints keeps the prefab's value and
// maxHitPoints and mobility stay as PetInfo sets them.
tPetInfo.hitPoints = gameUnitInfos[i].hitPoints;
tPetInfo.armorPoints = gameUnitInfos[i].armorPoints;
// The world height of a child two levels below the animator object, floored at 1, is later passed
// as the size of the summon effect.
tPetInfo.height = Mathf.Max(1f, gameUnitInfos[i].mobAudio.animator.gameObject.transform.GetChild(0).GetChild(0).position.y);
listPetInfoAll.Add(tPetInfo);
}

UpdatePetInfos();
SetNewPet();
Resources.UnloadUnusedAssets();
}

public void UpdatePetInfos()
{
List<string> selectedPetIds = new List<string>();
for (int i = 0; i < Settings.pets.Length; i++)
{
// Empty slots are dropped, so Settings.pets of {"a", "", "b"} gives maxCountPets 2, with "a" in
// petInfos[0] and "b" in petInfos[1].
if (string.IsNullOrEmpty(Settings.pets[i]))
{
continue;
}
selectedPetIds.Add(Settings.pets[i]);
}

maxCountPets = selectedPetIds.Count;

BaseStoredItem[] allPets = ShopPreloader.GetItems(ShopItemTypes.Pet);
for (int i = 0; i < maxCountPets; i++)
{
string _namePet = string.Empty;
for (int j = 0; j < allPets.Length; j++)
{
if (allPets[j].idItem == selectedPetIds[i])
{
_namePet = allPets[j].prefabName + "(Clone)";
break;
}
}
// A slot whose id has no shop item, or whose name has no PetInfo, keeps whatever petInfos held
// there before.
if (string.IsNullOrEmpty(_namePet)) { continue; }
for (int j = 0; j < listPetInfoAll.Count; j++)
{
if (listPetInfoAll[j].namePet == _namePet)
{
petInfos[i] = listPetInfoAll[j];
petInfos[i].gradeLevel = ProtectedPrefs.LoadInt(selectedPetIds[i] + "Grade");
petInfos[i].Reset();
}
}
}
}

public void SetNewPet()
{
for (int i = 0; i < maxCountPets; i++)
{
petInfos[i].Reset();
}
}

private void OnDestroy()
{
if (Instance == this)
{
Instance = null;
}
}

private void Update()
{
if (GameController.ourGameUnitPlayer == null)
{
return;
}
}

public PetInfo GetPetInfoByPath(string petPath)
{
foreach (PetInfo p in listPetInfoAll)
{
if (p.pathToPet == petPath)
{
return p;
}
}
// Returns the first PetInfo with this path, or null if none matches; GetPetInfoByName does the
// same by name.
return null;
}

public PetInfo GetPetInfoByName(string _namePet)
{
foreach (PetInfo p in listPetInfoAll)
{
if (p.namePet == _namePet)
{
return p;
}
}
return null;
}

public void StartSummon(int _idx, CharacterMotor _targetCharacter)
{
// The stored index also picks the HP indicator and button background in the other overload, so
// calling that overload directly reuses the last index.
curPetInfoIdx = _idx;
StartSummon(petInfos[_idx], _targetCharacter);
}

public void StartSummon(PetInfo _petInfo, CharacterMotor _targetCharacter)
{
if(!_targetCharacter.isBot) {
    summonPosition = _targetCharacter.GetPetSummonPosition();

    petInfoCurrentPet = _petInfo;
    petInfoCurrentPet.indicatorHP = GameWindow.Instance.PetHPBacks[curPetInfoIdx];
    petInfoCurrentPet.petActiveSprite = GameWindow.Instance.PetButtonBg[curPetInfoIdx];
        // A dead pet with lives left is revived at full HP and spends one life, so lifeCount 1
        // becomes 0. With no lives left its HP stays 0 and nothing is summoned.
        if (petInfoCurrentPet.hitPoints == 0 && petInfoCurrentPet.lifeCount > 0)
        {
            petInfoCurrentPet.hitPoints = petInfoCurrentPet.maxHitPoints;
            petInfoCurrentPet.lifeCount--;
        }

        if (petInfoCurrentPet.hitPoints > 0)
        {
            // A zero summon position skips only the effect, and the pet is still created.
            if (summonPosition != Vector3.zero)
            {
                ManagerFX.instance.PlayEffect(EffectTypes.SummonPet, summonPosition, Vector3.zero, _petInfo.height, -1);
            }
            StartCoroutine(CreatePetAfterSummon(_petInfo, _targetCharacter, summonPosition));
        }
    }
    else {
        // A bot's pet skips the life check and the UI binding, and it does not change
        // petInfoCurrentPet.
        Vector3 summonPositionBot = _targetCharacter.GetPetSummonPosition();
        if (summonPositionBot != Vector3.zero)
        {
            ManagerFX.instance.PlayEffect(EffectTypes.SummonPet, summonPositionBot, Vector3.zero, _petInfo.height, -1);
        }
        StartCoroutine(CreatePetAfterSummon(_petInfo, _targetCharacter, summonPositionBot));
    }	
}

IEnumerator CreatePetAfterSummon(PetInfo _pet, CharacterMotor _targetCharacter, Vector3 _summonPosition)
{
if (_targetCharacter.gameUnitInfo.hitPoints != 0)
{
yield return new WaitForSeconds(0.5f);

// The target is checked again after the wait, so a target killed during the half second gets no
// pet.
if (_targetCharacter.gameUnitInfo.hitPoints == 0)
{
   yield break;
}

GameObject pet = _targetCharacter.CreateMON(_pet.pathToPet, _summonPosition);
SetSettingsTypePet(pet);
}
}

public void SetSettingsTypePet(GameObject _petGO)
{
// The lookup requires the spawned object's name to equal the namePet stored in Awake (prefab name
// plus "(Clone)"); otherwise curPet is null.
PetInfo curPet = GetPetInfoByName(_petGO.name);
_petGO.GetComponent<BaseMOBMotor>().gradeLevel = curPet.gradeLevel;
// The 0.05 is added to the base value, so a speedAttack of 1 gives 1.05 between attacks.
_petGO.GetComponent<BaseMOBMotor>().TimeBetweenAttacks = curPet.speedAttack + 0.05f;
_petGO.GetComponent<BaseMOBMotor>().NormalSpeed = curPet.mobility;
_petGO.GetComponent<NavMeshAgent>().speed = curPet.mobility;
// A spawned pet always starts at full HP, whatever hitPoints its PetInfo holds.
_petGO.GetComponent<GameUnitInfo>().hitPoints = curPet.maxHitPoints;
}
}
