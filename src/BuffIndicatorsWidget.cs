/*
 * Shows the local player's active modifiers as a centred row of icons, each with a dark overlay
 * whose fill comes from the modifier controller. Each frame, Update removes icons whose modifier
 * is gone, adds icons for new modifiers while the player is alive, and repositions them all. Once
 * hit points reach zero it clears the row. AddIcon and RemoveIcon keep the icons list and the
 * spawned GameObjects in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuffIndicatorsWidget : MonoBehaviour
{
	public static BuffIndicatorsWidget instance;

	public GameObject iconPrefab;

	public UIAtlas atlas;

	private UIWidget widget;

	private Vector2 iconSize;

	private float padding;

	private List<BuffIndicatorsWidget.BuffIcon> icons = new List<BuffIndicatorsWidget.BuffIcon>();

	/// <summary>
	/// Sprite names keyed by modifier type name plus icon level; a pair missing here makes the
	/// lookup in AddIcon throw. Every DecreaseDamage level shares one sprite.
	/// </summary>
	private Dictionary<string, string> resource = new Dictionary<string, string>
	{
		{
			"IncreaseDamage1",
			"DoubleDamagePve1"
		},
		{
			"Invisibility1",
			"InvisibilityPve1"
		},
		{
			"DecreaseDamage1",
			"ChikoritaRoots"
		},
		{
			"IncreaseDamage2",
			"DoubleDamagePve2"
		},
		{
			"Invisibility2",
			"InvisibilityPve2"
		},
		{
			"DecreaseDamage2",
			"ChikoritaRoots"
		},
		{
			"IncreaseDamage3",
			"DoubleDamagePve3"
		},
		{
			"Invisibility3",
			"InvisibilityPve3"
		},
		{
			"DecreaseDamage3",
			"ChikoritaRoots"
		}
	};

	private void Awake()
	{
		BuffIndicatorsWidget.instance = this;
	}

	private void Start()
	{
		this.widget = base.gameObject.GetComponent<UIWidget>();
		this.iconSize = this.iconPrefab.GetComponent<UISprite>().localSize;
		this.padding = this.iconSize.x * 0.1f;
	}

	private void Update()
	{
		if (GameController.ourGameUnitPlayer != null && GameController.ourGameUnitPlayer.gameUnitInfo.modificatorController._modificatorStateList != null)
		{
			for (int i = this.icons.Count - 1; i >= 0; i--)
			{
				if (GameController.ourGameUnitPlayer.gameUnitInfo.modificatorController._modificatorStateList.Find((ModificatorState item) => item.modificatorType == this.icons[i].modificatorType) == null)
				{
					this.RemoveIcon(this.icons[i].modificatorType);
				}
			}
			for (int j = 0; j < GameController.ourGameUnitPlayer.gameUnitInfo.modificatorController._modificatorStateList.Count; j++)
			{
				// An icon is added only while hit points are above zero and only for a type that
				// has no icon yet.
				if (GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints > 0 && this.icons.Find((BuffIndicatorsWidget.BuffIcon item) => item.modificatorType == GameController.ourGameUnitPlayer.gameUnitInfo.modificatorController._modificatorStateList[j].modificatorType) == null)
				{
					this.AddIcon(GameController.ourGameUnitPlayer.gameUnitInfo.modificatorController._modificatorStateList[j]);
				}
			}
		}
		// Centres the row: 2 icons 40 wide with padding 4 start at -(40 + 2) + 20 = -22, and the
		// next is at 22.
		float iconX = -(this.icons.Count * 0.5f * this.iconSize.x + (this.icons.Count - 1) * 0.5f * this.padding) + this.iconSize.x * 0.5f;
		for (int k = 0; k < this.icons.Count; k++)
		{
			this.icons[k].icon.transform.localPosition = new Vector3(iconX, 0f, 0f);
			iconX += this.iconSize.x + this.padding;
			this.icons[k].overlay.fillAmount = GameController.ourGameUnitPlayer.gameUnitInfo.modificatorController.GetVisibilityPercent(this.icons[k].modificatorType);
		}
		// When dead, each icon whose modifier is still listed is removed, so the row empties
		// without waiting for modifiers to expire.
		if (GameController.ourGameUnitPlayer != null && GameController.ourGameUnitPlayer.gameUnitInfo.modificatorController._modificatorStateList != null && GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints <= 0)
		{
			for (int l = this.icons.Count - 1; l >= 0; l--)
			{
				if (GameController.ourGameUnitPlayer.gameUnitInfo.modificatorController._modificatorStateList.Find((ModificatorState item) => item.modificatorType == this.icons[l].modificatorType) != null)
				{
					this.RemoveIcon(this.icons[l].modificatorType);
				}
			}
		}
	}

	public void AddIcon(ModificatorState modificatorState)
	{
		BuffIndicatorsWidget.BuffIcon buffIcon = new BuffIndicatorsWidget.BuffIcon();
		buffIcon.modificatorType = modificatorState.modificatorType;
		// State levels start at 0 and the sprite table at 1, so IncreaseDamage at level 0 reads
		// key "IncreaseDamage1".
		buffIcon.level = modificatorState.level + 1;
		buffIcon.icon = (UnityEngine.Object.Instantiate(this.iconPrefab) as GameObject);
		buffIcon.icon.transform.SetParent(this.widget.transform);
		buffIcon.iconSprite = buffIcon.icon.GetComponent<UISprite>();
		buffIcon.iconSprite.spriteName = this.resource[buffIcon.modificatorType.ToString() + buffIcon.level.ToString()];
		// SetParent keeps world scale by default, so the local scale is reset to 1 under the
		// widget.
		buffIcon.icon.transform.localScale = new Vector3(1f, 1f, 1f);
		// The overlay is the prefab's first child: the same sprite, black at half alpha, with its
		// fillAmount set by Update.
		buffIcon.overlay = buffIcon.icon.transform.GetChild(0).GetComponent<UISprite>();
		buffIcon.overlay.spriteName = this.resource[buffIcon.modificatorType.ToString() + buffIcon.level.ToString()];
		buffIcon.overlay.color = Color.black;
		buffIcon.overlay.alpha = 0.5f;
		this.icons.Add(buffIcon);
	}

	public void RemoveIcon(ModificatorTypes type)
	{
		ModificatorTypes modType = type;
		// Destroys objects of every entry of this type but removes only the first match from the
		// list; Update adds an icon only when none of its type exists.
		for (int i = 0; i < this.icons.Count; i++)
		{
			if (this.icons[i].modificatorType == modType)
			{
				UnityEngine.Object.Destroy(this.icons[i].icon);
				UnityEngine.Object.Destroy(this.icons[i].iconsub);
			}
		}
		this.icons.Remove(this.icons.Find((BuffIndicatorsWidget.BuffIcon item) => item.modificatorType == modType));
	}

	private class BuffIcon
	{
		public ModificatorTypes modificatorType;

		public GameObject icon;

		public UISprite iconSprite;

		public GameObject iconsub;

		public UISprite overlay;

		public int level;
	}
}
