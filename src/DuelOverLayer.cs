using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The end of a duel. A win gives the team's heroes their experience (RewardHero), the town its experience
/// (RewardTownXP) and, in the campaign, keeps each hero's health for the region; then the way back. A loss
/// only shows the way back. OnReturn leaves the duel.
/// </summary>
public class DuelOverLayer : BanditsSceneSingleton<DuelOverLayer>
{
    #region Public Members
    public GameObject WinRoot;
    public GameObject LossRoot;
    public GameObject Energy;
    public List<RewardHero> RewardHeroes = new List<RewardHero>();
    public RewardTownXP RewardTown;
    #endregion

    #region Public Properties
    public bool IsShown { get; private set; }

    public bool PlayerWin { get; private set; }

    public int HeroExperience { get; private set; }

    public int TownExperience { get; private set; }
    #endregion

    #region Public Methods
    public void ShowLayer(bool playerWin)
    {
        IsShown = true;
        PlayerWin = playerWin;
        gameObject.SetActive(true);
        GeneralUtils.ToggleGameObject(WinRoot, playerWin);
        GeneralUtils.ToggleGameObject(LossRoot, !playerWin);

        GameManager gameManager = BanditsSingleton<GameManager>.Instance;
        PlayerManager player = BanditsSingleton<PlayerManager>.Instance;

        if (gameManager.DuelType == GameManager.Duel.PvP)
        {
            gameManager.PvPState = playerWin ? GameManager.PvPDuelState.Win : GameManager.PvPDuelState.Loss;
            player.ProfileData.PvPDuelsPlayedEx++;
            if (playerWin)
            {
                player.ProfileData.PvPDuelsWonEx++;
            }
        }
        else
        {
            player.ProfileData.PvEDuelsPlayedEx++;
            if (playerWin)
            {
                player.ProfileData.PvEDuelsWonEx++;
            }
        }

        if (playerWin)
        {
            HeroExperience = CalculateHeroExperience();
            TownExperience = CalculateTownExperience();

            List<Hero> heroes = new List<Hero>(BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes);
            heroes.RemoveAll(x => x.DuelProfile == null || !player.IsAttacker(x.DuelProfile.HeroProfile));

            for (int i = 0; i < heroes.Count; i++)
            {
                Hero hero = heroes[i];
                if (i < RewardHeroes.Count)
                {
                    RewardHeroes[i].gameObject.SetActive(true);
                    RewardHeroes[i].SetData(hero, hero.CurrentHealth, HeroExperience, 0f);
                }
                else
                {
                    hero.DuelProfile.HeroProfile.ChangeXP(HeroExperience);
                }

                if (gameManager.DuelType == GameManager.Duel.Campaign)
                {
                    player.ProfileData.RegionProgress.SetHealthState(hero.DuelProfile.HeroProfile.UID, Mathf.Max(0, hero.CurrentHealth));
                }
            }

            if (RewardTown != null)
            {
                RewardTown.SetData(player.ProfileData.TownProfile, TownExperience);
            }
            else
            {
                player.AddTownExperience(TownExperience);
            }
        }

        player.Save();
    }

    public void HideLayer()
    {
        IsShown = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Skips the reward animations to their end.
    /// </summary>
    public void OnPlaySkip()
    {
        foreach (RewardHero rewardHero in RewardHeroes)
        {
            if (rewardHero.gameObject.activeSelf)
            {
                rewardHero.JumpToFinish();
            }
        }

        if (RewardTown != null)
        {
            RewardTown.JumpToFinish();
        }
    }

    /// <summary>
    /// Leaves the duel, back to where it came from.
    /// </summary>
    public void OnReturn()
    {
        HideLayer();
        BanditsSingleton<GameManager>.Instance.EndDuel();
    }
    #endregion

    #region Private Methods
    private int CalculateHeroExperience()
    {
        GameManager gameManager = BanditsSingleton<GameManager>.Instance;
        DuelDataManager.DuelData duel = gameManager.CurrentDuel;

        if (duel != null && duel.XPOverride > 0)
        {
            return duel.XPOverride;
        }

        if (gameManager.DuelType == GameManager.Duel.Campaign && gameManager.Region != null)
        {
            return gameManager.Region.HeroXPPerMastery[(int)gameManager.CurrentMastery];
        }

        return 0;
    }

    private int CalculateTownExperience()
    {
        GameManager gameManager = BanditsSingleton<GameManager>.Instance;
        DuelDataManager.DuelData duel = gameManager.CurrentDuel;

        if (duel != null && duel.TownXPOverride > 0)
        {
            return duel.TownXPOverride;
        }

        if (gameManager.DuelType == GameManager.Duel.Campaign && gameManager.Region != null)
        {
            return gameManager.Region.TownXPPerMastery[(int)gameManager.CurrentMastery];
        }

        return 0;
    }
    #endregion
}
