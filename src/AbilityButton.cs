/*
 * Shows one hero ability (a spell, mount or equipment item) on a tk2d UI button and dims or hides
 * it depending on whether the hero can use it now. Each Set*Data method stores the hero and
 * whether data was supplied, then passes that data to the AbilityInterface. It then clears the
 * selection, and because ToggleSelection always calls RefreshData, every data change ends in a
 * visibility and cost check. Hover events from the required tk2dUIItem are raised again with this
 * button as the argument.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dUIItem))]
public class AbilityButton : BanditsBehaviour
{
	public delegate void AbilityButtonDelegate(AbilityButton abilityButton);

	public AbilityInterface abilityInterface;

	public tk2dSprite background;

	private tk2dUIItem uiItem;

	public bool Selected { get; private set; }

	public BaseButton BaseButton { get; private set; }

	public bool Available { get; set; }

	public bool Enable { get; set; }

	public Hero Hero { get; private set; }

	public event AbilityButtonDelegate OnHoverOver;

	public event AbilityButtonDelegate OnHoverOut;

	private void Awake()
	{
		uiItem = GetComponent<tk2dUIItem>();
		BaseButton = base.gameObject.GetSafeComponent<BaseButton>();
		uiItem.OnHoverOver += HandleHoverOver;
		uiItem.OnHoverOut += HandleHoverOut;
	}

	/// <summary>
	/// Removes the two handlers added in Awake.
	/// </summary>
	private void OnDestroy()
	{
		uiItem.OnHoverOver -= HandleHoverOver;
		uiItem.OnHoverOut -= HandleHoverOut;
	}

	public void SetData(Hero hero, CharacterDataManager.SpellData spellData)
	{
		// A null hero leaves every field unchanged, including an earlier Hero and Available.
		if (!(hero == null))
		{
			Hero = hero;
			Available = spellData != null;
			abilityInterface.SetData(spellData, Hero);
			ToggleSelection(selected: false);
		}
	}

	public void SetMountData(Hero hero, MountDataManager.MountData mountData)
	{
		if (!(hero == null))
		{
			Hero = hero;
			Available = mountData != null;
			abilityInterface.SetData(mountData, Hero);
			ToggleSelection(selected: false);
		}
	}

	public void SetEquipData(Hero hero, EquipmentDataManager.EquipmentItemData equipData)
	{
		if (!(hero == null))
		{
			Hero = hero;
			Available = equipData != null;
			abilityInterface.SetData(equipData, Hero);
			ToggleSelection(selected: false);
		}
	}

	public void RefreshData()
	{
		if (Hero == null)
		{
			return;
		}
		if (Available)
		{
			base.gameObject.SetActive(value: true);
			// Usable when the cost fits in team energy, energy is above zero and the hero is not
			// silenced; passive spells are always usable. For example, a cost of 0 with 0 energy
			// still disables the button.
			if ((Hero.SpellCost(abilityInterface.Spell) <= Hero.CurrentTeam.Energy && Hero.CurrentTeam.Energy > 0 && !Hero.IsSilence()) || abilityInterface.Spell.IsPassive)
			{
				GeneralUtils.SetMaterialFloat(base.gameObject, "_Sat", 1f, true);
				Enable = true;
			}
			else
			{
				// Disabled buttons stay visible, with the _Sat material value lowered from 1 to
				// 0.1.
				GeneralUtils.SetMaterialFloat(base.gameObject, "_Sat", 0.1f, true);
				Enable = false;
			}
			abilityInterface.RefreshData();
		}
		else
		{
			// Unavailable buttons are hidden outright and skip the cost check and interface
			// refresh.
			base.gameObject.SetActive(value: false);
		}
	}

	public void ToggleSelection()
	{
		ToggleSelection(!Selected);
	}

	public void ToggleSelection(bool selected)
	{
		Selected = selected;
		if (Selected)
		{
			background.spriteId = background.GetSpriteIdByName("buttonAttackSelected");
		}
		else
		{
			background.spriteId = background.GetSpriteIdByName("buttonAttack");
		}
		// Refreshing here keeps the enable state current after every selection change.
		RefreshData();
	}

	private void HandleHoverOut()
	{
		if (this.OnHoverOut != null)
		{
			this.OnHoverOut(this);
		}
	}

	private void HandleHoverOver()
	{
		if (this.OnHoverOver != null)
		{
			this.OnHoverOver(this);
		}
	}
}
