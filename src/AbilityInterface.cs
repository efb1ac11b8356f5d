/*
 * Holds the display parts for a single ability: cost text, icon, passive marker, energy sprite and
 * a skeleton animation. Each SetData overload stores the ability's spell and writes its cost. It
 * also records whether the ability is drawn as a static icon (spells) or as an animation (mounts
 * and equipment). RefreshData then switches elements on or off based on that choice and on whether
 * the spell is passive. Overloads given null data do nothing, so the previous Spell and display
 * remain.
 */
using System;
using TMPro;
using UnityEngine;

[Serializable]
public class AbilityInterface
{
	public TextMeshPro Cost;

	public tk2dSprite Icon;

	public tk2dSprite Passive;

	public tk2dSprite Energy;

	[SerializeField]
	private SkeletonAnimation abilityAnimation;

	private bool useAnimation;

	public CharacterDataManager.SpellData Spell { get; private set; }

	public void SetData(CharacterDataManager.SpellData spellData, Hero hero = null)
	{
		if (spellData != null)
		{
			Spell = spellData;
			SetCost(spellData, hero);
			useAnimation = false;
			// The icon sprite comes from the asset data of the hero class that owns the spell; if
			// no hero owns it, Icon keeps its earlier sprite.
			CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.HeroForSpell(spellData);
			if (heroData != null)
			{
				Icon.SetSprite(BanditsSingleton<CharacterAssetManager>.Instance.DataForName(heroData.ClassData.Character.Character), spellData.Icon);
			}
		}
	}

	public void SetData(MountDataManager.MountData mountData, Hero hero = null)
	{
		if (mountData != null && mountData.SpellData != null)
		{
			Spell = mountData.SpellData;
			SetCost(mountData.SpellData, hero);
			useAnimation = true;
			mountData.SetAnimation(abilityAnimation);
			// Mount animations are shifted left, while equipment animations sit at the origin;
			// both keep their existing z.
			abilityAnimation.transform.localPosition = new Vector3(-21.7f, -2f, abilityAnimation.transform.localPosition.z);
		}
	}

	public void SetData(EquipmentDataManager.EquipmentItemData equipData, Hero hero = null)
	{
		if (equipData != null && equipData.Template.SpellData != null)
		{
			Spell = equipData.Template.SpellData;
			SetCost(equipData.Template.SpellData, hero);
			useAnimation = true;
			equipData.SetAnimation(abilityAnimation);
			abilityAnimation.transform.localPosition = new Vector3(0f, 0f, abilityAnimation.transform.localPosition.z);
		}
	}

	public void SetCost(CharacterDataManager.SpellData spellData, Hero hero = null)
	{
		if (Cost != null)
		{
			if (hero != null)
			{
				// With a hero, the hero's own SpellCost is shown; without one, the base cost is
				// shown, and a base cost of 999 is shown as a dash.
				Cost.SetText("{0}", hero.SpellCost(spellData));
			}
			else if (spellData.Cost == 999)
			{
				Cost.text = "-";
			}
			else
			{
				Cost.SetText("{0}", spellData.Cost);
			}
		}
	}

	public void RefreshData()
	{
		// Does nothing until an overload has stored a spell.
		if (Spell == null)
		{
			return;
		}
		if (Spell.IsPassive)
		{
			if (Cost != null)
			{
				Cost.gameObject.SetActive(value: false);
			}
			if (Energy != null)
			{
				Energy.gameObject.SetActive(value: false);
			}
			if (Passive != null)
			{
				Passive.gameObject.SetActive(value: true);
			}
		}
		else
		{
			if (Cost != null)
			{
				Cost.gameObject.SetActive(value: true);
			}
			if (Energy != null)
			{
				Energy.gameObject.SetActive(value: true);
			}
			if (Passive != null)
			{
				Passive.gameObject.SetActive(value: false);
			}
		}
		if (useAnimation)
		{
			Icon.gameObject.SetActive(value: false);
			if (abilityAnimation != null)
			{
				abilityAnimation.gameObject.SetActive(value: true);
			}
		}
		else
		{
			Icon.gameObject.SetActive(value: true);
			if (abilityAnimation != null)
			{
				abilityAnimation.gameObject.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// Only the cost and passive marker are hidden; the energy sprite, icon and animation are left
	/// as they were.
	/// </summary>
	public void HideElements()
	{
		if (Cost != null)
		{
			Cost.gameObject.SetActive(value: false);
		}
		if (Passive != null)
		{
			Passive.gameObject.SetActive(value: false);
		}
	}
}
