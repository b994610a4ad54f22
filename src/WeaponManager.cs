using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour
{
    // реализация паттерна Singleton (Одиночка) для упрощенного доступа к конкретному объекту
    public static WeaponManager sharedManager;

    /// <summary>
    /// Наш текущий игрок
    /// </summary>
    public WeaponPlayer ourPlayer;

    void Awake()
    {
        sharedManager = this;        
    }

    /// <summary>
    /// Иницилизовать при старте игры.
    /// </summary>
    IEnumerator Start()
    {
        // In the menu one frame is enough; in a match we wait until GameController exists, since
        // Init reads the player from it.
        if (MainMenuController.instance != null)
        {
            yield return null;
        }
        else
        {
            while (GameController.ourGameUnitPlayer == null)
            {
                yield return null;
            }
        }
        Init();
    }

    // Находим нашего игрока.
    void Init()
    {
        if (MainMenuController.instance != null)
        {
             ourPlayer = MainMenuController.instance.ourPlayer.GetComponent<WeaponPlayer>();
        }
        else
        {
            ourPlayer = GameController.ourGameUnitPlayer.gameObject.GetComponent<WeaponPlayer>();
        }
    }

    // gets destroyed when the scene changes or wherever
    void OnDestroy()
    {
        // Clears the static reference so callers do not reach a destroyed manager.
        sharedManager = null;
    }

    /// <summary>
    /// Берет следующий пистолет
    /// </summary>
    public void NextOurGameWeapon()
    {
        // Switches only among ranged weapons.
        if (ourPlayer != null) ourPlayer.SetNextGameWeapon((int)TypeMaleBot.MaleRange);
    }

    /// <summary>
    /// Берет следующий пистолет
    /// </summary>
    public void NextOurWeapon()
    {
        if (ourPlayer != null) ourPlayer.SetNextWeapon();
    }

    /// <summary>
    /// Берет предыдущий пистолет
    /// </summary>
    public void PreviousOurWeapon()
    {
        if (ourPlayer != null) ourPlayer.SetPreviousWeapon();
    }

    /// <summary>
    /// Создает оружее у нашего игрока.
    /// </summary>
    /// <returns>The weapon.</returns>
    /// <param name="PathPrefabWeapon">Path prefab weapon.</param>
    /// <param name="parObj">Par object.</param>
    public Weapon CreateWeapon(string PathPrefabWeapon, GameObject parObj)
    {
        // Загружаем префаб оружия по пути
        GameObject TempWeaponObj = Resources.Load(PathPrefabWeapon) as GameObject;
        if (TempWeaponObj == null)
        {
            return null;
        }
        
        Weapon TempWeapon = TempWeaponObj.GetComponent<Weapon>();
        if (TempWeapon != null)
        {
            // создаем его для данного оружия
            return CreateWeapon(TempWeapon, parObj);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Создает оружие для игрока.
    /// </summary>
    /// <returns>The weapon.</returns>
    /// <param name="CurrentWeapon">Weapon prefab.</param>
    /// <param name="parObj">Par object.</param>
    public Weapon CreateWeapon(Weapon CurrentWeapon, GameObject parObj)
    {
        // Without a parent there is nothing to attach to, so no weapon is created.
        if (parObj == null) return null;
        Weapon theWeapons = null;
        // Local instantiation is used in offline mode, in the main menu, or while the pause
        // preview window is active; only the remaining case goes through the networked spawn
        // below.
        if (PhotonNetwork.offlineMode || MainMenuController.instance != null || (PausePvEWindow.instance != null && PausePvEWindow.instance.gameObject.activeSelf))
        {
            GameObject weap = GameObject.Instantiate(CurrentWeapon.gameObject) as GameObject;
            theWeapons = weap.GetComponent<Weapon>();
            theWeapons.AddAsChildToParentObj(parObj); // и получаем в руку
            // The preview copy is moved to the pause preview layer so it is drawn in the pause
            // window.
            if (PausePvEWindow.instance != null && PausePvEWindow.instance.gameObject.activeSelf) ProductItem.ChangeLayer(theWeapons.gameObject, GameLayer.PausePreview_Layer);
        }
        else
        {
            PhotonView player = parObj.GetComponent<PhotonView>();
                                                                                                                                                            
            // Only the owner of the PhotonView spawns, so each weapon is created once instead of
            // once per client. Without an owned PhotonView nothing is created and null is
            // returned.
            if (player != null && player.isMine) // если нашли фотоны и это ваш компонент, то подбираем оружие и спавним его у всех.
            {
                string PathToSpawn = "";
                string typeAnimWeapon;
                switch (CurrentWeapon.typeMaleBot)
                {
                    case TypeMaleBot.MaleMelee: typeAnimWeapon = "Melee"; break;
                    case TypeMaleBot.MaleRange: typeAnimWeapon = "Range"; break;
                    default: typeAnimWeapon = "Pet"; break;
                }
                if (string.IsNullOrEmpty(typeAnimWeapon)) Debug.LogError("Prefabs/Weapons/" + typeAnimWeapon + "/" + CurrentWeapon.gameObject.name);

                PathToSpawn = "Prefabs/Weapons/" + typeAnimWeapon + "/" + CurrentWeapon.gameObject.name;
                // The networked path is built as "Prefabs/Weapons/" + Melee|Range|Pet + "/" +
                // prefab name, so a MaleRange weapon named "Pistol" loads
                // "Prefabs/Weapons/Range/Pistol" from Resources. It spawns at y = -1000 and is
                // reparented by the RPC that follows.
                theWeapons = PhotonNetwork.Instantiate(PathToSpawn, new Vector3(0, -1000, 0), Quaternion.identity,0).GetComponent<Weapon>();
                // AllBuffered makes players who join later also receive the attach call, so they
                // see the weapon in its owner's hand.
                theWeapons.photonView.RPC("AddAsChildToParentWithID", PhotonTargets.AllBuffered, player.viewID);
            }
        }
        return theWeapons;
    }
}
