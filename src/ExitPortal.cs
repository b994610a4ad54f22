/*
 * Opens an exit once the tracked spawner's main unit is gone or has zero hit points, and ends the
 * game when the local player's living unit enters it. CheckActive recomputes _isOpen, LateUpdate
 * shows or hides the effect only when that value changes, and the trigger stops the game through
 * GameWindow. While the PvE tutorial is unfinished, the effect is hidden, the portal refuses entry
 * and the check repeats every 5 seconds.
 */
using UnityEngine;

public class ExitPortal : MonoBehaviour
{
    public MobSpawner mobSpawnerTrack;
    public GameObject effectObject;

    private bool _isOpen;
    private bool _wasOpen;
    private GameUnitInfo _goalInfo;
    private bool _isActive;
    private float _deltaActiveTime;

    void Start()
    {
        CheckActive();

        // LateUpdate only reacts to changes of _isOpen, so the initial effect state is set here.
        ChangeState();

        // Spawns a HUD marker that tracks this portal, drawn 4 units above it.
        GameObject objHUD = Instantiate(WorldHUD.instance.ExitPortalHUDPrefab) as GameObject;
        objHUD.GetComponent<ExitPortalHUD>().portalTransform = transform;
        objHUD.GetComponent<HUDcontrol>().target = transform;
        objHUD.GetComponent<HUDcontrol>().deltaPos = Vector3.up * 4.0f;
    }

    void OnEnable()
    {
        _isActive = effectObject.activeSelf;
        // Starting at the 5-second limit makes the first CheckActive after enabling run at once
        // rather than after a delay.
        _deltaActiveTime = 5.0f;
    }

    void LateUpdate()
    {
        CheckActive();

        if (_wasOpen != _isOpen)
        {
            _wasOpen = _isOpen;

            ChangeState();
        }
    }

    void CheckActive()
    {
        // The timer only runs while below 5; once the tutorial is done it is never reset, so the
        // check then runs every frame.
        if (_deltaActiveTime < 5.0f)
        {
            _deltaActiveTime += Time.deltaTime;
            return;
        }

        if (!Settings.isGamePvETutorialDone())
        {
            _deltaActiveTime = 0.0f;
            if (_isActive)
            {
                _isActive = false;
                effectObject.SetActive(false);
            }
            return;
        }

        if (!_isActive)
        {
            _isActive = true;
            effectObject.SetActive(_isOpen);
        }

        if (mobSpawnerTrack == null)
        {
            _isOpen = true;
            return;
        }

        // Cached on first success. A null _goalInfo also counts as open, so a spawner whose main
        // unit is absent leaves the portal open.
        if (_goalInfo == null && mobSpawnerTrack.mainGO != null)
        {
            _goalInfo = mobSpawnerTrack.mainGO.GetComponent<GameUnitInfo>();
        }

        _isOpen = (_goalInfo == null || _goalInfo.hitPoints == 0);
    }

    void ChangeState()
    {
        if (effectObject != null)
            effectObject.SetActive(_isOpen);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (!_isOpen || !Settings.isGamePvETutorialDone())
            return;

        if (GameController.ourGameUnitPlayer != null && collider.collider.gameObject == GameController.ourGameUnitPlayer.gameObject)
            if (GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints > 0)
        {
            ManagerFX.instance.PlayEffect(EffectTypes.Respawn, gameObject.transform.position, Vector3.zero, 0.0f, -1);

            StatisticsPlayers.Instance.StatisticsUpdate();

			GameWindow.Instance.StopGame();
        }
    }
}
