/*
 * Creates the overhead HUD objects for units and exposes itself through a static instance that is
 * cleared on destroy. AddPlayerInfo builds a PlayerInfoHUD that HUDcontrol keeps on the unit's hp
 * bar anchor or root transform, and RemovePlayerInfo destroys one. AddPlayerFlyHUD spawns floating
 * text only for units within 40 units of the RPG camera, and only while fly GUI is enabled.
 */
using UnityEngine;

public class WorldHUD : MonoBehaviour
{
    public GameObject playerInfoPrefab;
    public GameObject playerFlyPrefab;

    private Camera cam;

    public static WorldHUD instance = null;
    public GameObject ExitPortalHUDPrefab;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        cam = RPG_Camera.instance.GetComponent<Camera>();
    }

    void OnDestroy()
    {
        instance = null;
    }

    public PlayerInfoHUD AddPlayerInfo(GameUnit unit)
    {
        // Falls back to the unit's own transform when no hp bar anchor is set.
        Transform target = unit.gameUnitInfo.hpbarPos;

        if (target == null)
        {
            target = unit.gameObject.transform;
        }

        GameObject hudObject = Instantiate(playerInfoPrefab) as GameObject;
        HUDcontrol hudControl = hudObject.GetComponent<HUDcontrol>();
        hudControl.target = target;
        hudObject.SetActive(true);

        PlayerInfoHUD playerInfo = hudObject.GetComponent<PlayerInfoHUD>();
        playerInfo.getUnit = unit;

        return playerInfo;
    }

    public void RemovePlayerInfo(PlayerInfoHUD playerInfoHUD)
    {
        Destroy(playerInfoHUD.gameObject);        
    }

    public void AddPlayerFlyHUD(GameUnit unit, string text, float time)
    {
        if(unit == null || unit.gameObject == null)
        {
            return;
        }

        // A squared distance under 1600 means closer than 40 units. Units farther away get no
        // popup.
        if ((RPG_Camera.instance.transform.position - unit.gameObject.transform.position).sqrMagnitude < 40 * 40)
        {
            if(unit == null || unit.gameUnitInfo == null || Settings.showFlyGUI == false)
            {
                return;
            }

            Transform target = unit.gameUnitInfo.hpbarPos;

            if (target == null)
            {
                target = unit.gameObject.transform;
            }

            GameObject hudObject = Instantiate(playerFlyPrefab) as GameObject;
            HUDcontrol hudControl = hudObject.GetComponent<HUDcontrol>();
            hudControl.target = target;
            hudObject.SetActive(true);

            PlayerFlyHUD flyHUD = hudObject.GetComponent<PlayerFlyHUD>();
            flyHUD.getUnit = unit;
            flyHUD.textLabel.text = text;
            // Set after SetActive. PlayerFlyHUD reads text, time and direction only after its
            // first one-frame wait.
            flyHUD.time = time;

            // Both player units get direction -1, so their text enters from the left and sinks
            // instead of rising.
            if (unit == GameController.ourGameUnitPlayer || unit == GameController.anotherGameUnitPlayer)
            {
                flyHUD.direction = -1f;
            }
        }
    }
}
