/*
 * Links a hero name to a HeroProfile in either direction through the CharacterDataManager lookup,
 * so both stay paired.
 */
using UnityEngine;

public class DuelHeroProfile {
	public HeroProfile HeroProfile;
	public string Hero;

	public DuelHeroProfile(HeroProfile profile) {
		HeroProfile = profile;
		// When no hero matches this class and tier, Hero stays null.
		var heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(HeroProfile.HeroClass, HeroProfile.HeroTier);
		if (heroData != null) {
			Hero = heroData.Name;
		}
	}

	public DuelHeroProfile(string hero) {
		Hero = hero;
		HeroProfile = new HeroProfile();
		// When the name is unknown, the new profile keeps default class and tier.
		var heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(Hero);
		if (heroData != null) {
			HeroProfile.HeroClass = heroData.ClassData.Character.Name;
			HeroProfile.HeroTier = heroData.Tier;
		}
	}
}
