/*
 * Gives one read-only view of level, XP, XP per level and max level over either a hero or the
 * town. Hero values come from the HeroProfile. Town values come from PlayerManager and
 * BanditsUtils, so the TownProfile only selects the town branch. If the given profile is null,
 * every member returns 0.
 */
using UnityEngine;

public class LevelWrapper
{
    private HeroProfile heroProfile;
    private TownProfile townProfile;

    public LevelWrapper(HeroProfile profile)
    {
        heroProfile = profile;
        townProfile = null;
    }

    public LevelWrapper(TownProfile profile)
    {
        heroProfile = null;
        townProfile = profile;
    }

    public int Level
    {
        get
        {
            if (heroProfile != null)
            {
                return heroProfile.HeroLevel;
            }
            else if (townProfile != null)
            {
                // The town level comes from PlayerManager, not from the stored TownProfile.
                return PlayerManager.Instance.TownLevel;
            }
            return 0;
        }
    }

    public int Exp
    {
        get
        {
            if (heroProfile != null)
            {
                return heroProfile.HeroXP;
            }
            else if (townProfile != null)
            {
                return PlayerManager.Instance.TownXP;
            }
            return 0;
        }
    }

    public int ExperienceRequiredForLevel(int level)
    {
        if (heroProfile != null)
        {
            // The hero's own profile is passed in, so the XP needed can depend on that hero as
            // well as on the level.
            return HeroProfile.ExperienceRequiredForLevel(heroProfile, level);
        }
        else if (townProfile != null)
        {
            return BanditsUtils.TownXPForLevel(level);
        }
        return 0;
    }

    public int MaxLevel
    {
        get
        {
            if (heroProfile != null)
            {
                return heroProfile.MaxLevel;
            }
            else if (townProfile != null)
            {
                return BanditsUtils.TownMaxLevel;
            }
            return 0;
        }
    }
}
