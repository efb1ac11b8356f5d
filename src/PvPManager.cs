using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using NORBERIO;
using NORBERIO.Network;

/// <summary>
/// Sends the player's team, fetches or generates opponents and posts battle results; every server
/// call returns early unless DebugProfile enables the server.
/// </summary>
public class PvPManager : BanditsSingleton<PvPManager> {
    public delegate void PvPManagerDelegate(bool didSucceed);
    public event PvPManagerDelegate OnTeamPushed;
    public event PvPManagerDelegate OnOpponentsReceived;
    
    public List<Opponent> OpponentList { get; private set; }
    public Opponent SelectedOpponent { get; private set; }
    
    private const int OpponentsPerRequest = 1;
    private const int AverageLevelMaxDelta = 5;
    
    protected override void Init() {
        base.Init();
        OpponentList = new List<Opponent>();
    }
    
    public void SelectOpponent(Opponent selectedOpponent) {
        SelectedOpponent = selectedOpponent;
        // Selecting empties OpponentList, so after a successful request only SelectedOpponent
        // remains.
        OpponentList.Clear();
    }
    
    /// <summary>
    /// Determines if we need to rollover into a new PvP season.
    /// </summary>
    /// <returns>True if we need to perform a season rollover, otherwise false.</returns>
    public bool CalculateSeasonRollover() {
        int playerSeason = PlayerManager.Instance.CurrentSeason;
        int databaseSeason = PvPDataManager.Instance.CurrentSeason.ID;
        
        // This season was just added, nothing to rollover.
        if (playerSeason == 0) {
            return false;
        }
        
        // Any mismatch triggers a rollover, whether the database season is ahead of or behind the
        // player's.
        if (playerSeason == databaseSeason) {
            return false;
        } else {
            return true;
        }
    }
    
    public void UnselectOpponent() {
        SelectedOpponent = null;
    }
    
    public void PushTeam() {
        // Not going through the server.
        if (!DebugProfile.Instance.UseServer) return;
        
        // Use a delta/average level to prevent cheating.
        List<ulong> uids = new List<ulong>();
        // Start at the extremes so the first valid hero sets both; with three valid heroes
        // deltaLevel is always a real spread.
        int minLevel = int.MaxValue;
        int maxLevel = int.MinValue;
        
        foreach (HeroProfile attacker in PlayerManager.Instance.ProfileData.Attackers) {
            if (BanditsUtils.ValidHeroProfile(attacker)) {
                uids.Add(attacker.UID);
                minLevel = Mathf.Min(minLevel, attacker.HeroLevel);
                maxLevel = Mathf.Max(maxLevel, attacker.HeroLevel);
            }
        }
        
        // Team needs to be complete and have unique UIDs to be acceptable.
        if (uids.Count == 3) {
            // Sorting makes teamID independent of slot order; UIDs 42, 7, 19 give
            // "<account>.7.19.42" in any arrangement.
            uids.Sort();
            
            PvPTeam pvpTeam = new PvPTeam();
            pvpTeam.HeroData = PlayerManager.Instance.AttackTeam;
            
            Hashtable requestParams = new Hashtable();
            // teamID is used to uniquely identify a team on the leaderboards, so combine the user's unique
            // account id plus the hero unique ids and the client will find the existing team.
            requestParams["teamID"] = LGServerCommunication.Instance.AccountID +
                                      "." + uids[0] + "." + uids[1] + "." + uids[2];
            requestParams["baseRating"] = CalculateELOStats(PlayerManager.Instance.AttackTeam);
            requestParams["townLevel"] = PlayerManager.Instance.TownLevel;
            requestParams["data"] = ProfileSerializer.ConvertToHashTable(pvpTeam, "teamData");
            requestParams["averageLevel"] = CalculateAverageLevel(PlayerManager.Instance.AttackTeam);
            requestParams["teamVersion"] = 1;
            requestParams["deltaLevel"] = (maxLevel - minLevel);
            
            LGServerCommunication.Instance.SendAuthenticatedRequest("pvp/save", requestParams, serverResponse => {
                bool didSucceed = false;
                
                if (serverResponse.Success) {
                    didSucceed = true;
                }
                
                // Server response will perform the DoNextCommand.
                if (OnTeamPushed != null) {
                    OnTeamPushed(didSucceed);
                }
            }, LGServerCommunication.LGFailStyle.SilentTrack, LGServerCommunication.RequestMode.Normal);
        } else {
            // Invalid team, done w/ atempt to fake it.
            if (OnTeamPushed != null) {
                // Reports success without sending anything so listeners continue the flow.
                OnTeamPushed(true);
            }
        }
    }
    
    /// <summary>
    /// Sums each hero's stats times their configured weights; the total is truncated to an int,
    /// e.g. 1234.9 becomes 1234.
    /// </summary>
    private int CalculateELOStats(List<HeroProfile> heroProfiles) {
        // Go through adding up modified stats.
        float totalStats = 0.0f;
        
        for (int i = 0; i < heroProfiles.Count; i ++) {
            CharacterDataManager.HeroData heroData =
                CharacterDataManager.Instance.FindHero(heroProfiles[i].HeroClass, heroProfiles[i].HeroTier);
            
            // Weights are looked up and parsed per stat per hero; InvariantCulture keeps "1.5"
            // parsing the same on any device locale, and a malformed value throws.
            totalStats += heroData.Health(heroProfiles[i]) *
                          float.Parse(GeneralDataManager.Instance.FindValue("ELOModifierHealth"), CultureInfo.InvariantCulture);
            totalStats += heroData.Attack(heroProfiles[i]) *
                          float.Parse(GeneralDataManager.Instance.FindValue("ELOModifierAttack"), CultureInfo.InvariantCulture);
            totalStats += heroData.Defense(heroProfiles[i]) *
                          float.Parse(GeneralDataManager.Instance.FindValue("ELOModifierDefense"), CultureInfo.InvariantCulture);
            totalStats += heroData.Crit(heroProfiles[i]) *
                          float.Parse(GeneralDataManager.Instance.FindValue("ELOModifierAim"), CultureInfo.InvariantCulture);
            totalStats += heroData.Speed(heroProfiles[i]) *
                          float.Parse(GeneralDataManager.Instance.FindValue("ELOModifierSpeed"), CultureInfo.InvariantCulture);
        }
        
        // We're intentionally reducing this to an int to remove some precision and prevent some spoofing.
        return (int)totalStats;
    }
    
    /// <summary>
    /// Calculates the average level of a profiles, inclusive factoring in randomization to 
    /// prevent exploits.
    /// </summary>
    /// <returns>The average level.</returns>
    /// <param name="heroProfiles">Hero profiles.</param>
    private int CalculateAverageLevel(List<HeroProfile> heroProfiles) {
        // An empty list returns 0 instead of dividing by zero.
        if (heroProfiles.Count == 0) return 0;
        
        // Find the max level.
        int maxLevel = 0;
        
        for (int i = 0; i < heroProfiles.Count; i++) {
            if (BanditsUtils.ValidHeroProfile(heroProfiles[i])) {
                maxLevel = Mathf.Max(maxLevel, heroProfiles[i].HeroLevel);
            }
        }
        
        // Grab the average level, making sure no hero is too far off the max.
        int totalLevel = 0;
        
        for (int i = 0; i < heroProfiles.Count; i++) {
            if (BanditsUtils.ValidHeroProfile(heroProfiles[i])) {
                int level = heroProfiles[i].HeroLevel;
                
                // A hero more than AverageLevelMaxDelta below the strongest counts as max minus
                // the delta, so one low hero cannot drag the average far down.
                if (maxLevel - level > AverageLevelMaxDelta) {
                    level = maxLevel - AverageLevelMaxDelta;
                }
                
                totalLevel += level;
            }
        }
        
        // Divides by the full list count, so invalid profiles add nothing but still count.
        // Example: levels 10, 3, 9 become 10, 5, 9, giving 24 / 3 = 8.
        return totalLevel / heroProfiles.Count;
    }
    
    public void RequestOpponents() {
        // Done if we're using cached server data.
        if (!DebugProfile.Instance.UseServer) return;
        
        OpponentList.Clear();
        
        Hashtable requestParams = new Hashtable();
        
        requestParams["winStreak"] = PlayerManager.Instance.CurrentStreak;
        
        if (GameManager.Instance.PvPTutorialActive) {
            // The tutorial builds one local opponent named "Megafoot" and never contacts the
            // server.
            GenerateOpponent(0, OpponentsPerRequest, OpponentList, new List<string>(new []{ "Megafoot" }));
            SelectOpponent(OpponentList[0]);
            
            if (OnOpponentsReceived != null) {
                OnOpponentsReceived(true);
            }
        } else {
            LGServerCommunication.Instance.SendAuthenticatedRequest("pvp/search", requestParams,
                                                                    serverResponse => {
                bool didSucceed = false;
                
                if (serverResponse.Success) {
                    ArrayList serverOpponents = serverResponse.Object["opponents"] as ArrayList;
                    List<string> randomNames = new List<string>();
                    
                    // Add all the found opponents.
                    int currentOpponents = 0;
                    
                    for (int i = 0; i < serverOpponents.Count; i++) {
                        // Only the first OpponentsPerRequest entries are read; later entries and
                        // their usernames are ignored.
                        if (i == OpponentsPerRequest) break;
                        
                        Hashtable opponentHash = serverOpponents[i] as Hashtable;
                        
                        // Entries lacking teamID or data contribute only their username, used to
                        // name generated opponents.
                        if (opponentHash.ContainsKey("teamID") && opponentHash.ContainsKey("data")) {
                            PvPTeam opponentTeam = new PvPTeam();
                            ProfileSerializer.ApplyToObject(opponentTeam, opponentHash["data"] as Hashtable);
                            
                            Opponent opponent = new Opponent();
                            opponent.Team = opponentTeam;
                            opponent.ID = opponentHash["teamID"] as string;
                            opponent.Name = opponentHash["username"] as string;
                            OpponentList.Add(opponent);
                            currentOpponents++;
                        } else {
                            // Opponent list returns this data to indicate no team was pulled from the
                            // leaderboards for this request and will request to fill it w/ randoms to extend
                            // the pool of returned opponents.
                            randomNames.Add(opponentHash["username"] as string);
                        }
                    }
                    
                    // Generate any required number of opponents up to the server request count.
                    if (currentOpponents < OpponentsPerRequest) {
                        GenerateOpponent(currentOpponents, OpponentsPerRequest, OpponentList, randomNames);
                    }
                    
                    // The fill step tops the list up to OpponentsPerRequest, so index 0 exists
                    // here.
                    SelectOpponent(OpponentList[0]);
                    didSucceed = true;
                } else {
                    // Timed out, we'll try later.
                    didSucceed = false;
                }
                
                // Server response will perform the DoNextCommand.
                if (OnOpponentsReceived != null) {
                    OnOpponentsReceived(didSucceed);
                }
            }, LGServerCommunication.LGFailStyle.SilentTrack, LGServerCommunication.RequestMode.Normal);
        }
    }
    
    private void GenerateOpponent(int currentOpponents, int opponentRequest, List<Opponent> opponentList,
                                  List<string> randomNames) {
        // Generate some level that follows the player's stregnth, but keeping things mildly random and in check so
        // the AI isn't too crazy off (too strong or too weak).
        int maxChampLevel = int.Parse(GeneralDataManager.Instance.FindValue("MaxLevelChampion"));
        // Level is the team average plus the win streak minus 2, clamped to 1..MaxLevelChampion.
        // Example: average 10 with streak 5 gives 13; with streak 0 it gives 8.
        int opponentLevel = Mathf.Clamp(CalculateAverageLevel(PlayerManager.Instance.AttackTeam) +
                                            (PlayerManager.Instance.CurrentStreak - 2), 1, maxChampLevel);
        
        // Make sure we're not significantly off the player's PVP strength.
        if (opponentLevel < PlayerManager.Instance.ProfileData.PvPLevels) {
            opponentLevel = PlayerManager.Instance.ProfileData.PvPLevels;
        } else {
            PlayerManager.Instance.ProfileData.PvPLevels = opponentLevel;
            PlayerManager.Instance.Save();
        }
        
        int randomNameIndex = 0;
        
        // Create a random team for any opponents (based w/ 0 index check) left.
        for (; currentOpponents < opponentRequest; currentOpponents++) {
            List<CharacterDataManager.Rarity> selectableRarities = new List<CharacterDataManager.Rarity>();
            // Reads three attacker slots, so the profile must hold at least three attackers.
            selectableRarities.Add(CharacterDataManager.Instance.FindClass(
                                       PlayerManager.Instance.ProfileData.Attackers[0].HeroClass).Rarity);
            selectableRarities.Add(CharacterDataManager.Instance.FindClass(
                                       PlayerManager.Instance.ProfileData.Attackers[1].HeroClass).Rarity);
            selectableRarities.Add(CharacterDataManager.Instance.FindClass(
                                       PlayerManager.Instance.ProfileData.Attackers[2].HeroClass).Rarity);
            
            PvPTeam randomTeam = new PvPTeam();
            
            for (int j = 0; j < 3; j++) {
                // Each pick removes one matching rarity, so the team reuses the player's three
                // rarities in shuffled order, duplicates included.
                CharacterDataManager.Rarity rarity = selectableRarities[Random.Range(0, selectableRarities.Count)];
                selectableRarities.Remove(rarity);
                
                HeroProfile heroProfile = new HeroProfile();
                heroProfile.HeroClass = CharacterDataManager.Instance.RandomPlayableClass(rarity);
                heroProfile.HeroTier = CharacterDataManager.TierForLevel(opponentLevel, rarity);
                heroProfile.HeroLevel = opponentLevel;
                randomTeam.HeroData.Add(heroProfile);
            }
            
            Opponent opponent = new Opponent();
            opponent.Team = randomTeam;
            // "0" marks a generated opponent; PostPvPResult sends it as opponentID like any server
            // team.
            opponent.ID = "0";
            
            // Server-supplied usernames are used in order; once they run out, the name is
            // "Bandit".
            if (randomNameIndex < randomNames.Count) {
                opponent.Name = randomNames[randomNameIndex];
                randomNameIndex++;
            } else {
                opponent.Name = "Bandit";
            }
            
            opponentList.Add(opponent);
        }
    }
    
    [System.Serializable]
    public class PvPTeam {
        public List<HeroProfile> HeroData;
        
        public PvPTeam() {
            HeroData = new List<HeroProfile>();
        }
    }
    
    [System.Serializable]
    public class Opponent {
        public PvPTeam Team;
        public string Name;
        public string ID;
    }
    
    public void PostPvPResult(bool playerWin, int badgeDelta = 1) {
        // Not going through the server.
        if (!DebugProfile.Instance.UseServer) return;
        
        if (playerWin) {
            // Add to our player's quest progress.
            PlayerManager.Instance.AddQuestProgress("WinPvPDuel", 1);
        }
        
        Hashtable requestParams = new Hashtable();
        
        // SelectedOpponent must be set here; it is null after UnselectOpponent.
        requestParams["opponentID"] = SelectedOpponent.ID;
        
        if (playerWin) {
            requestParams["battleResult"] = "win";
        } else {
            requestParams["battleResult"] = "loss";
        }
        
        requestParams["badgeDelta"] = badgeDelta;
        requestParams["badgeSeason"] = PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.BadgeID);
        requestParams["currentSeason"] = PlayerManager.Instance.CurrentSeason;
        
        // Not really worried about waiting on the server for this, so it goes through the queue.
        LGServerCommunication.Instance.SendAuthenticatedRequest("pvp/battleResult", requestParams,
            serverResponse => {
            }, LGServerCommunication.LGFailStyle.SilentTrack, LGServerCommunication.RequestMode.Queue);
    }
}
