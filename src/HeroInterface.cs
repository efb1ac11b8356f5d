/*
 * Fills a hero display panel from either a player's hero profile or static catalogue hero data.
 * Each UI reference is optional and null-checked before use, so a panel can wire up only the parts
 * it shows. Both SetData overloads set the faction, rank, class, rarity, animation and
 * rarity-keyed disc and glow sprites. Only the profile overload sets the experience bar and
 * health.
 */
using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Being Serializable lets Unity store this plain class inside a component, so the references below
/// can be assigned in the Inspector.
/// </summary>
[Serializable]
public class HeroInterface {
	  public tk2dSprite faction;

	  public RankSprite rankSprite;

	  public TextMeshPro heroClass;

	  public TextMeshPro heroRarity;

	  public ExperienceBar experienceBar;

	  public TextMeshPro health;

	  public TextMeshPro level;

	  public tk2dSprite Faction;

	  public RankSprite RankSprite;

	  public TextMeshPro Class;

	  public TextMeshPro Rarity;

	  public ExperienceBar ExperienceBar;

	  public CharacterAnimation Animation;

	  public tk2dSprite Glow;

	  public tk2dSprite Disc;

	  public TextMeshPro Health;

	  public TextMeshPro Level;

	  public void SetData(HeroProfile heroProfile) {
		  // Tier-specific hero data and tier-independent class data are looked up from the
		  // CharacterDataManager singleton by the profile's class and tier.
		  CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);
		  CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(heroProfile.HeroClass);

		  if (this.Faction != null) {
			  this.Faction.SetSprite(classData.FactionIcon);
		  }
		
		  if (this.RankSprite != null) {
			  this.RankSprite.SetRank(heroProfile.HeroTier, classData.Rarity);
		  }
		
		  if (this.Class != null) {
			  this.Class.text = classData.Character.LocalizedName;
		  }
		
		  if (this.Rarity != null) {
			  this.Rarity.text = heroData.ClassData.LocalizedRarity;
		  }
		
		  if (this.ExperienceBar != null) {
			  this.ExperienceBar.SetData(heroProfile);
		  }
		  if (this.Animation != null) {
			  this.Animation.SpawnHeroAnimation(heroProfile.HeroClass, heroProfile.HeroTier, BanditsUtils.PortraitForRank(heroProfile.HeroTier));
			  Animation.ToggleShadow(false);
		  }
		  if (this.Health != null) {
			  // Health comes from the hero data combined with the profile, and is shown after a
			  // green "HP" label.
			  this.Health.SetText("<color=green><size=12>HP</size></color>{0}", heroData.Health(heroProfile));
		  }
		  if (this.Level != null) {
			  this.Level.SetText("Lv {0}", heroProfile.HeroLevel);
		  }

		  if (this.Disc != null) {
			  // The sprite name is "discRarity" with the rarity value appended, and the glow below
			  // follows the same pattern.
			  this.Disc.SetSprite("discRarity" + heroData.ClassData.Rarity);
		  }

		  if (this.Glow != null) {
			  this.Glow.SetSprite("glow" + heroData.ClassData.Rarity);
		  }
	  }

	  /// <summary>
	  /// Catalogue overload: with no profile there is no health or experience, and the class shows
	  /// the unlocalized name.
	  /// </summary>
	  public void SetData(CharacterDataManager.HeroData heroData) {
		  if (this.Faction != null) {
			  this.Faction.SetSprite(heroData.ClassData.FactionIcon);
		  }
		
		  if (this.RankSprite != null) {
			  this.RankSprite.SetRank(heroData.Tier, heroData.ClassData.Rarity);
		  }
		
		  if (this.Class != null) {
			  this.Class.text = heroData.ClassData.Character.Name;
		  }
		
		  if (this.Rarity != null) {
			  this.Rarity.text = I2.Loc.ScriptLocalization.Get("Rarity/" + heroData.ClassData.Rarity, false);
		  }

		  if (this.Animation != null) {
			  this.Animation.SpawnHeroAnimation(heroData.ClassData.Character.Character, heroData.Tier, BanditsUtils.PortraitForRank(heroData.Tier));
			  Animation.ToggleShadow(false);
		  }
		  if (this.Level != null) {
			  // Clears the level so a value left by an earlier profile call does not remain.
			  this.Level.text = string.Empty;
		  }

		  if (this.Disc != null) {
			  this.Disc.SetSprite("discRarity" + heroData.ClassData.Rarity);
		  }

		  if (this.Glow != null) {
			  this.Glow.SetSprite("glow" + heroData.ClassData.Rarity);
		  }
	
	  }
}
