/*
 * Presents a team's roster, controller, position, mount, reserve size and energy as properties,
 * but stores none of them itself: each one reads or writes the TeamState that
 * DuelManager.Get(this) returns for this team. Energy also has a display value that trails the
 * real one, advanced one queued change at a time so the UI can step through gains and losses. The
 * targeting methods filter the living heroes into legal spell targets. They apply taunt, mark,
 * isolate and stealth rules, report the resulting target type through a ref argument, and fill
 * highlight dictionaries keyed by hero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

public class Team
{
    /// <summary>
    /// Queue of applied energy deltas that PopEnergyUI has not yet shown, oldest first.
    /// </summary>
    private List<int> EnergyChanges = new List<int>();

    public Team()
    {
        // The team adds itself to the duel state when it is built, so DuelManager.Get(this) has an
        // entry to resolve for every property below.
        BanditsSingleton<DuelManager>.Instance.State.Add(this);
    }

    public ReadOnlyCollection<Hero> Heroes
    {
        get
        {
            // Builds a new list on each read, so callers get a snapshot and must use Add and
            // Remove to change the roster.
            List<HeroState> states = DuelManager.Get(this).Heroes;
            List<Hero> heroes = new List<Hero>();
            foreach (HeroState state in states)
            {
                heroes.Add(state.hero);
            }

            return heroes.AsReadOnly();
        }
    }

    public void Add(Hero hero)
    {
        DuelManager.Get(this).Add(hero);
    }

    public void Remove(Hero hero)
    {
        DuelManager.Get(this).Remove(hero);
    }

    public TeamController Controller
    {
        get { return DuelManager.Get(this).Controller; }
        set { DuelManager.Get(this).Controller = value; }
    }

    public TeamPosition Position
    {
        get { return DuelManager.Get(this).Position; }
        set { DuelManager.Get(this).Position = value; }
    }

    public int MountID
    {
        get { return DuelManager.Get(this).MountID; }
        set { DuelManager.Get(this).MountID = value; }
    }

    /// <summary>
    /// Display energy that lags behind Energy until PopEnergyUI catches it up.
    /// </summary>
    public int EnergyUI { get; private set; }

    public int Energy
    {
        get { return DuelManager.Get(this).Energy; }
    }

    public void SetEnergy(int newEnergy)
    {
        // Sets the value outright and brings the display in line with it, so any pending deltas
        // are dropped instead of being replayed on top.
        DuelManager.Get(this).Energy = Mathf.Clamp(newEnergy, 0, DuelManager.EnergyCapacity);
        EnergyUI = Energy;

        EnergyChanges.Clear();
    }

    public void ChangeEnergy(int changeEnergy)
    {
        // During a simulation neither the stored energy nor the display queue changes.
        if (!BanditsSingleton<DuelManager>.Instance.State.IsSimulation)
        {
            int before = Energy;
            int newValue = Mathf.Clamp(Energy + changeEnergy, 0, DuelManager.EnergyCapacity);
            // Queues the delta that was actually applied after clamping, not the one requested.
            // For example, with 8 energy, a capacity of 10 and a change of +5, the stored value
            // becomes 10 and +2 is queued.
            changeEnergy = newValue - before;

            DuelManager.Get(this).Energy = newValue;

            EnergyChanges.Add(changeEnergy);
        }
    }

    /// <summary>
    /// Each call applies the oldest queued delta to EnergyUI. Once the queue is empty, EnergyUI
    /// snaps to the true Energy.
    /// </summary>
    public int PopEnergyUI()
    {
        if (EnergyChanges.Count > 0)
        {
            int change = EnergyChanges[0];
            EnergyChanges.RemoveAt(0);
            EnergyUI += change;
        }
        else
        {
            EnergyUI = Energy;
        }

        return EnergyUI;
    }

    public int ReserveSize
    {
        get { return DuelManager.Get(this).ReserveSize; }
        set { DuelManager.Get(this).ReserveSize = value; }
    }

    public Hero GetHeroForLane(Hero.Lane lane)
    {
        // Returns the first hero in that lane, or null if none is in it.
        return this.Heroes.ToList().Find(x => x.CurrentLane == lane);
    }

    /// <summary>
    /// Also returns true for a team with no heroes.
    /// </summary>
    public bool CheckGameOver()
    {
        foreach(Hero hero in Heroes)
        {
            if (hero.CurrentHealth > 0)
            {
                return false;
            }
        }

        return true;
    }

    public bool HasTargetRedirect()
    {
        return this.Heroes.ToList().Exists(x => x.IsTaunt() || x.IsMark());
    }

    public List<Hero> TargetablePlayerHeroes(Hero caster, CharacterDataManager.SpellData spellData, ref CharacterDataManager.TargetType targetType, ref Dictionary<Hero, string> highlights)
    {
        // Only living heroes are considered; later steps narrow this list further.
        List<Hero> allTargets = this.Heroes.ToList().FindAll(x => x.CurrentHealth > 0);
        List<Hero> heroList = null;
        
        if (spellData.Type == CharacterDataManager.SpellType.SpellCastHealCleanseStun)
        {
            allTargets.RemoveAll(x => x.HasStatus(BaseCastable.Status.Stun) == false);
        }

        if (targetType == CharacterDataManager.TargetType.PlayerAlly || targetType == CharacterDataManager.TargetType.PlayerAllyTeam)
        {
            allTargets.Remove(caster);
        }
        else if (targetType == CharacterDataManager.TargetType.Self)
        {
            allTargets.RemoveAll(x => x != caster);
        }

        // When isolated heroes are present, single-target Player and PlayerAlly spells skip them,
        // which can leave no targets; team-wide and self target types keep them.
        heroList = allTargets.FindAll(x => x.IsIsolate());

        if (heroList.Count > 0)
        {
            if (targetType == CharacterDataManager.TargetType.Player || targetType == CharacterDataManager.TargetType.PlayerAlly)
            {
                return allTargets.FindAll(x => !x.IsIsolate());
            }
        }

        return allTargets;
    }

    public List<Hero> TargetableOpponentHeroes(Hero caster, CharacterDataManager.SpellData spellData, ref CharacterDataManager.TargetType targetType, ref Dictionary<Hero, string> highlights, ref Dictionary<Hero, string> factionBonus)
    {
        List<Hero> allTargets = this.Heroes.ToList().FindAll(x => x.CurrentHealth > 0);
        List<Hero> heroList = null;

        // Steal spells skip heroes recorded as already stolen.
        if (spellData.Type == CharacterDataManager.SpellType.SpellStealItem || spellData.Type == CharacterDataManager.SpellType.SpellStealItemDamage || spellData.Type == CharacterDataManager.SpellType.SpellStealItemBlind)
        {
            allTargets.RemoveAll(x => BanditsSingleton<DuelManager>.Instance.StolenHeroes.Contains(x));
        }

        else if (spellData.Type == CharacterDataManager.SpellType.SpellMeleeDamageInStealth && caster.IsStealth() == false)
        {
            // This spell has no legal targets unless the caster is in stealth.
            allTargets.Clear();
        }

        // Marked heroes take priority for this spell and are returned before taunt or stealth are
        // checked.
        if (spellData.Type == CharacterDataManager.SpellType.SpellFoxDamage)
        {
            heroList = allTargets.FindAll(x => x.IsMark());

            if (heroList.Count > 0)
            {
                targetType = CharacterDataManager.TargetType.Opponent;
                foreach (Hero hero in heroList)
                {
                    if (hero.IsMark())
                    {
                        highlights[hero] = "tileHighlightRecommended";
                    }
                }

                return heroList;
            }
        }

        heroList = allTargets.FindAll(x => x.IsTaunt());

        // Taunting heroes force single targeting unless the spell hits the whole opposing team. In
        // that case the taunt list is not returned, and the faction and stealth steps still run.
        if (heroList.Count > 0 && spellData.TargetType != CharacterDataManager.TargetType.OpponentTeam)
        {
            targetType = CharacterDataManager.TargetType.Opponent;
            foreach (Hero hero in heroList)
            {
                if (hero.IsTaunt())
                {
                    highlights[hero] = "tileHighlightTaunt";
                }
            }

            return heroList;
        }
        else
        {
            // Resets any earlier override of the caller's target type to the spell's own type.
            targetType = spellData.TargetType;
            foreach (Hero hero in allTargets)
            {
                CharacterDataManager.FactionData attackerFaction = caster.HeroData.ClassData.FactionData;
                CharacterDataManager.Faction targetFaction = hero.HeroData.ClassData.Faction;

                if (attackerFaction.AttackModifiers.ContainsKey(targetFaction))
                {
                    // An attack modifier above 1 marks the hero as a favourable target and one
                    // below 1 as an unfavourable one; a modifier of exactly 1, or no entry, leaves
                    // no highlight.
                    if (attackerFaction.AttackModifiers[targetFaction] > 1f)
                    {
                        factionBonus[hero] = "tileHighlightRecommended2";
                    }
                    else if (attackerFaction.AttackModifiers[targetFaction] < 1f)
                    {
                        factionBonus[hero] = "tileHighlightTaunt2";
                    }
                }
            }
        }

        heroList = allTargets.FindAll(x=>x.IsStealth());
        // Stealthed heroes are excluded only while at least one visible hero remains, so a team
        // that is all stealthed can still be targeted.
        if (heroList.Count > 0 && heroList.Count < allTargets.Count)
        {
            return allTargets.FindAll(x => !x.IsStealth());
        }

        return allTargets;
    }
}
