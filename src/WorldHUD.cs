using UnityEngine;

/// <summary>
/// Scene-wide singleton that spawns per-unit HUD prefabs; instance is cleared when it is destroyed.
/// </summary>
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
        // Anchors to the unit's health bar point, falling back to the unit's root transform.
        Transform target = unit.gameUnitInfo.hpbarPos;

        if (target == null)
        {
            target = unit.gameObject.transform;
        }

        GameObject o = Instantiate(playerInfoPrefab) as GameObject;
        HUDcontrol hc = o.GetComponent<HUDcontrol>();
        hc.target = target;
        o.SetActive(true);

        PlayerInfoHUD sb = o.GetComponent<PlayerInfoHUD>();
        sb.getUnit = unit;

        return sb;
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

        // Floating text spawns only within 40 units of the camera, cutting clutter and instancing
        // far away.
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

            GameObject o = Instantiate(playerFlyPrefab) as GameObject;
            HUDcontrol hc = o.GetComponent<HUDcontrol>();
            hc.target = target;
            o.SetActive(true);

            PlayerFlyHUD sb = o.GetComponent<PlayerFlyHUD>();
            sb.getUnit = unit;
            sb.textLabel.text = text;
            sb.time = time;

            // Text for the local player's units goes the other way, sideways and downward, so it
            // differs from text on other units.
            if (unit == GameController.ourGameUnitPlayer || unit == GameController.anotherGameUnitPlayer)
            {
                sb.direction = -1f;
            }
        }
    }
}
