/*
 * Hero variant of a reward slot. It adds a portrait, class label, faction icon and three ability
 * boxes to the base lookups. When the reward is a hero, it hides the base icon and title and fills
 * these parts from the hero found at the maximum rank for its rarity. Collected state also fades
 * and desaturates the portrait and ability boxes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class EventGachaRewardHero : EventGachaReward
{

	private tk2dSprite heroIcon;
	private TextMeshPro heroClass;
	private IconAlignment heroFaction;
	private List<AbilityBox> heroAbilities = new List<AbilityBox>();

	protected override void AssignComponents()
	{
		base.AssignComponents();

		if (heroIcon == null)
		{
			heroIcon = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Hero");
		}

		if (heroClass == null)
		{
			heroClass = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Class");
		}

		if (heroFaction == null)
		{
			heroFaction = GeneralUtils.FindComponentInChild<IconAlignment>(gameObject, "Faction");
		}

		if (heroAbilities.Count == 0)
		{
			heroAbilities.Add(GeneralUtils.FindComponentInChild<AbilityBox>(gameObject, "AbilityBoxOne"));
			heroAbilities.Add(GeneralUtils.FindComponentInChild<AbilityBox>(gameObject, "AbilityBoxTwo"));
			heroAbilities.Add(GeneralUtils.FindComponentInChild<AbilityBox>(gameObject, "AbilityBoxThree"));
		}
	}

	public override void SetData(EventDataManager.GachaData gachaData)
	{
		base.SetData(gachaData);

		// Non-hero rewards keep the base layout unchanged.
		if (gachaData.Reward.RewardType == RewardDataManager.RewardType.Hero)
		{
			iconBox.gameObject.SetActive(false);
			title.gameObject.SetActive(false);

			heroIcon.SetSprite(BanditsSingleton<EventAssetManager>.Instance.DataForName(BanditsSingleton<EventDataManager>.Instance.CurrentChapter.EventData.Name), "portraitHero2");
			heroClass.text = gachaData.Reward.HeroData.ClassData.Character.LocalizedName;
			heroFaction.SetData(gachaData.Reward.HeroData.ClassData.FactionIcon, gachaData.Reward.HeroData.ClassData.LocalizedRarity, true);

			// The hero is found by character name at MaxRank for its class rarity, so the
			// abilities shown are those of the fully ranked hero.
			CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(gachaData.Reward.HeroData.ClassData.Character.Name, CharacterDataManager.MaxRank(gachaData.Reward.HeroData.ClassData.Rarity));

			// Spell 0 is never shown: box i shows spell i + 1, and count always equals i + 1 when
			// read. With 3 spells, boxes 0 and 1 show spells 1 and 2, and box 2 is hidden.
			int count = 1;
			for (int i = 0; i < heroAbilities.Count; i++)
			{
				AbilityBox abilityBox = heroAbilities[i];
				if (i + 1 < heroData.Spells.Count)
				{
					CharacterDataManager.SpellData spell = heroData.Spells[count];
					abilityBox.SetData(heroData.Spells[count], heroData.Tier, heroData.ClassData.Rarity);
					count++;
				}
				else
				{
					abilityBox.gameObject.SetActive(false);
				}
			}

			// The description shows the first spell of either zone passive type. If no spell
			// matches, the description set by the base class stays.
			for (int i = 0; i < heroData.Spells.Count; i++)
			{
				CharacterDataManager.SpellData spell = heroData.Spells[i];
				if (spell.Type == CharacterDataManager.SpellType.PassiveItemUpInZone || spell.Type == CharacterDataManager.SpellType.PassiveItemDamageUpInZone)
				{
					description.text = spell.LocalizedDescription;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Also runs from the base SetData through virtual dispatch. The portrait and ability boxes are
	/// therefore reset to uncollected whenever data is set.
	/// </summary>
	public override void SetCollected(bool isCollected)
	{
		base.SetCollected(isCollected);

		SetCollected(heroIcon.gameObject, isCollected);
		for (int i = 0; i < heroAbilities.Count; i++)
		{
			SetCollected(heroAbilities[i].gameObject, isCollected);
		}
	}

	/// <summary>
	/// The gameObject parameter hides the component's own gameObject property inside this overload,
	/// so only the object passed in is changed.
	/// </summary>
	private void SetCollected(GameObject gameObject, bool isCollected)
	{
		if (isCollected)
		{
			GeneralUtils.SetAlpha(gameObject, 0.5f, true);
			GeneralUtils.SetMaterialFloat(gameObject, "_Sat", 0.0f, true);
		}
		else
		{
			GeneralUtils.SetAlpha(gameObject, 1.0f, true);
			GeneralUtils.SetMaterialFloat(gameObject, "_Sat", 1.0f, true);
		}
	}

}
