using UnityEngine;

/// <summary>
/// A hero's portrait with its rank, as the promote page shows the hero being promoted.
/// </summary>
public class BasicHero : BanditsBehaviour
{
    public CharacterAnimation Animation;
    public tk2dSprite Rank;
    public TMPro.TextMeshPro Name;

    public HeroProfile Profile { get; private set; }

    public void SetData(HeroProfile profile)
    {
        Profile = profile;

        if (Animation != null)
        {
            Animation.SpawnHeroAnimation(profile.HeroClass, profile.HeroTier, BanditsUtils.PortraitForRank(profile.HeroTier));
        }

        if (Rank != null)
        {
            Rank.SetSprite("rank" + profile.HeroTier.ToString());
        }

        CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(profile.HeroClass, profile.HeroTier);
        if (Name != null && heroData != null)
        {
            Name.text = heroData.ClassData.Character.LocalizedName;
        }
    }
}
