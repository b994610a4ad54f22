/*
 * Keeps a unit's overhead display in step with the unit every frame: name label, health and armor
 * bars with their frames, and a target marker. WorldHUD creates it and sets getUnit, and Start
 * then waits for ChatController to supply the name and chat color. Update removes the display
 * through WorldHUD once the unit or its network owner is gone. It shows or hides the indicators by
 * the visibility TargetHUD reports, hides the bars beyond 40 units from the main camera, and
 * finally updates the marker.
 */
using System.Collections;
using UnityEngine;

public class PlayerInfoHUD : MonoBehaviour
{
    public UISprite healthBar;
    public UISprite armorBar;
    public UISprite frameHealth;
    public UISprite frameArmor;
    public UILabel playerName;
    public UILabel playerLevel;
    public UISprite targetMarker;
    public GameUnit getUnit;

    private UIFollowTarget followTarget;
    private TargetHUD targetHUD;

    void Awake ()
    {
        playerName.text = string.Empty;

        followTarget = GetComponent<UIFollowTarget>();
    }

    void Start()
    {
        // getUnit must already be set here, as WorldHUD.AddPlayerInfo does right after
        // instantiating. Pets are told apart by gameUnitType.
        StartCoroutine(
            SetPlayerNameAndColor(getUnit.gameUnitType == GameUnitType.Pokemon));
    }

    void Update()
    {
        if (Camera.main == null)
        {
            return;
        }

        // Outside offline mode, a unit without a photon owner counts as gone. The return keeps the
        // rest of the frame from touching a display that is being destroyed.
        if (getUnit == null || getUnit.gameObject == null || (getUnit.photonView.owner == null && !PhotonNetwork.offlineMode))
        {
            WorldHUD.instance.RemovePlayerInfo(this);
            return;
        }

        if (Settings.showPlayerName && getUnit.gameUnitInfo.isEnemy)
        {
            if (!playerName.enabled)
            {
                playerName.enabled = true;
            }
        }
        else
        {
            if(playerName.enabled)
            {
                playerName.enabled = false;
            }
        }

        if(followTarget != null)
        {
            if(followTarget.target != null && targetHUD == null)
            {
                // The lookup repeats each frame only until a TargetHUD is found, then it is
                // cached.
                targetHUD = followTarget.target.GetComponent<TargetHUD>();
            }

            if(targetHUD != null)
            {
                // Only enemies follow renderer visibility. For any other unit the indicators are
                // switched off.
                if(getUnit.gameUnitInfo.isEnemy)
                {
                    if(targetHUD.isVisible && !isActive)
                    {
                        SetActiveIndicators(true);
                    }

                    if(!targetHUD.isVisible && isActive)
                    {
                        SetActiveIndicators(false);
                    }
                }
                else if(isActive)
                {
                    SetActiveIndicators(false);
                }
            }            
        }

        // Squared distance avoids a square root: past 40 units, 1600 squared, every bar, frame and
        // the name are hidden.
        if ((Camera.main.transform.position - getUnit.gameObject.transform.position).sqrMagnitude > 40 * 40)
        {
            healthBar.gameObject.SetActive(false);
            armorBar.gameObject.SetActive(false);
            frameHealth.gameObject.SetActive(false);
            frameArmor.gameObject.SetActive(false);
            playerName.gameObject.SetActive(false);
        }
        else
        {
            playerName.gameObject.SetActive(true);

            var isFullHealth = getUnit.gameUnitInfo.hitPoints == getUnit.gameUnitInfo.maxHitPoints;
            var isFullArmor = getUnit.gameUnitInfo.armorPoints == getUnit.gameUnitInfo.maxArmorPoints;

            // Bars show only for enemies that have lost health or armor, and only when the setting
            // allows.
            if ((isFullHealth && isFullArmor) || !Settings.showBars || !getUnit.gameUnitInfo.isEnemy)
            {
                healthBar.gameObject.SetActive(false);
                armorBar.gameObject.SetActive(false);
                frameHealth.gameObject.SetActive(false);
                frameArmor.gameObject.SetActive(false);
            }
            else
            {
                healthBar.gameObject.SetActive(true);
                // The armor bar hides at 0 armor, and its frame shows only alongside it when the
                // unit has some max armor.
                armorBar.gameObject.SetActive(getUnit.gameUnitInfo.armorPoints > 0);
                frameArmor.gameObject.SetActive(armorBar.gameObject.activeSelf && getUnit.gameUnitInfo.maxArmorPoints > 0);
                frameHealth.gameObject.SetActive(true);

                healthBar.fillAmount = getUnit.gameUnitInfo.fractionHP;
                armorBar.fillAmount = getUnit.gameUnitInfo.fractionArmorHP;
            }
        }

        UpdateTargetMarker();
    }

    /// <summary>
    /// Active state is read from the name label's object, which both SetActiveIndicators and the
    /// distance check toggle.
    /// </summary>
    private bool isActive
    {
        get
        {
            return playerName.gameObject.activeSelf;
        }
    }

    private void SetActiveIndicators(bool active)
    {
        gameObject.GetComponent<UIWidget>().alpha = active ? 1 : 0;

        healthBar.gameObject.SetActive(active);
        armorBar.gameObject.SetActive(active);
        playerName.gameObject.SetActive(active);
        frameHealth.gameObject.SetActive(active);
        frameArmor.gameObject.SetActive(active);
    }

    IEnumerator SetPlayerNameAndColor(bool isPet)
    {
        // Waits three frames, then for ChatController to exist, before reading names.
        yield return null;
        yield return null;
        yield return null;

        while (ChatController.instance == null) yield return null;

        if (getUnit.photonView.owner == null && !PhotonNetwork.offlineMode)
        {
            yield break;
        }

        // Pets use the mob display name. Offline players use offlineName or fall back to
        // Settings.PlayerName, and online players use the photon owner's name.
        playerName.text =
            isPet ? 
                getUnit.baseMOBMotor.MobDisplayName() :
                    PhotonNetwork.offlineMode ?
                        (string.IsNullOrEmpty(getUnit.offlineName) ? Settings.PlayerName : getUnit.offlineName) : getUnit.photonView.owner.name;


        // A pet without a parent has no chat color to look up, so it keeps the default color.
        if (isPet && getUnit.baseMOBMotor.isWithoutParent)
            yield break;

        // Pets take their parent's color. The loop waits until ChatController holds a color for
        // that view ID.
        while (!ChatController.instance.playerChatColors.ContainsKey(
                isPet ? getUnit.parentGameUnit.photonView.viewID : getUnit.photonView.viewID))
        {
            yield return 0;
        }

        playerName.color =
            isPet ?
            ChatController.instance.GetColorRGB(getUnit.parentGameUnit.photonView.viewID) :
            ChatController.instance.GetColorRGB(getUnit.photonView.viewID);
    }

    public void UpdateTargetMarker()
    {
        if(targetMarker == null)
        {
            return;
        }

        // The marker shows only on the unit that anotherGameUnitPlayer's AI currently targets.
        // With no such player or target, it is hidden.
        if(GameController.anotherGameUnitPlayer != null && GameController.anotherGameUnitPlayer.baseMOBAI.myTarget != null)
        {
            targetMarker.gameObject.SetActive(getUnit.gameObject == GameController.anotherGameUnitPlayer.baseMOBAI.myTarget);
        }
        else
        {
            targetMarker.gameObject.SetActive(false);
        }        
    }
}
