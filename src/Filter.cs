using System.Collections.Generic;

/// <summary>
/// Which heroes a hero list shows: by class, faction and tier, leaving out heroes at their level cap or in
/// the saloon when asked. An empty list matches every hero.
/// </summary>
public class Filter
{
    public List<string> displayClass = new List<string>();
    public List<CharacterDataManager.Faction> displayFaction = new List<CharacterDataManager.Faction>();
    public List<CharacterDataManager.Tier> displayTier = new List<CharacterDataManager.Tier>();
    public bool displayMaxLevel = true;
    public bool displaySaloon = true;

    public void ResetFilter()
    {
        displayClass.Clear();
        displayFaction.Clear();
        displayTier.Clear();
        displayMaxLevel = true;
        displaySaloon = true;
    }

    public bool MatchDisplayFilter(HeroProfile profile)
    {
        if (!BanditsUtils.ValidHeroProfile(profile))
        {
            return false;
        }

        CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(profile.HeroClass);

        if (displayClass.Count > 0 && (classData == null || !displayClass.Contains(classData.Character.Character)))
        {
            return false;
        }

        if (displayFaction.Count > 0 && (classData == null || !displayFaction.Contains(classData.Faction)))
        {
            return false;
        }

        if (displayTier.Count > 0 && !displayTier.Contains(profile.HeroTier))
        {
            return false;
        }

        if (!displayMaxLevel && profile.HeroLevel >= profile.MaxLevel)
        {
            return false;
        }

        if (!displaySaloon && BanditsSingleton<PlayerManager>.Instance.IsInSaloon(profile))
        {
            return false;
        }

        return true;
    }
}
