/*
 * Spell castable base that adds energy accounting, reactive casting and deferred follow-up work on
 * top of BaseCastable. Subclass Select overrides record their health changes first and then call
 * this Select, which sets the cost and turns those recorded results into energy changes. It then
 * calls BaseCastable.Select, queues the duel event when the UI is on, and drains queued selections
 * and effect ticks. EnqueueSelect marks the queued spell reactive, so that spell's Cast leaves the
 * caster's ready state alone.
 */
using System.Collections.Generic;
using System.Linq;
using System;

public class SpellBase : BaseCastable
{
    public enum SpellType
    {
        Shoot = 0,
        Melee,
        Cast,
        Dynamite,
        Fox,
        Steal,
        Teleport
    }

    public const int BaseEnergyGain = 2;
    public const int CriticalEnergyGain = 3;

    protected SpellType Type;

    private int SpellCost;

    private bool IsReactive;

	public SpellBase()
	{
	}

    private Queue<SelectInfo> SelectQueue = new Queue<SelectInfo>();
    private Queue<TickInfo> TickQueue = new Queue<TickInfo>();

    /// <summary>
    /// Each of the seven types falls in exactly one of the two groups: Shoot, Cast and Dynamite are
    /// ranged, and the rest are melee.
    /// </summary>
    public bool IsRange { get { return Type == SpellType.Shoot || Type == SpellType.Cast || Type == SpellType.Dynamite; } }
    public bool IsMelee { get { return Type == SpellType.Melee || Type == SpellType.Fox || Type == SpellType.Steal || Type == SpellType.Teleport; } }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        // Kept so that Cast can show the cost on the spell card.
        SpellCost = caster.SpellCost(data);

        if (data.IsBasic)
        {
            // Basic spells gain energy only while the team is below capacity and the target
            // already has a recorded result. A critical on the spell target gives 3, a miss or
            // protected hit gives 2, and a plain hit gives nothing. If both kinds are present, the
            // critical check wins.
            if (caster.CurrentTeam.Energy < DuelManager.EnergyCapacity && results.ContainsKey(target))
            {
                if (results[target].Changes.Exists(x => x.IsSpellTarget && x.HealthData != null && x.HealthData.Type == Hero.HealthModifierType.Critical))
                {
                    ResultEnergyChange(caster, target, CriticalEnergyGain);
                }
                else if (results[target].Changes.Exists(x => x.IsSpellTarget &&  x.HealthData != null && (x.HealthData.Type == Hero.HealthModifierType.Miss || x.HealthData.Type == Hero.HealthModifierType.Protected)))
                {
                    ResultEnergyChange(caster, target, BaseEnergyGain);
                }
            }
        }
        else if (data.IsAbility)
        {
            // Abilities spend their cost as a negative energy change, so a cost of 4 records -4.
            ResultEnergyChange(caster, target, -caster.SpellCost(data));
        }

        base.Select(caster, target, data);

        if (BanditsSingleton<DuelManager>.Instance.EnableUI)
        {
            BanditsSingleton<DuelManager>.Instance.EnqueueEvent(duelEvent);
        }

        // Count is checked again on each pass, so selections added to this queue while the loop
        // runs are replayed too, and all of them follow this spell's own event.
        while(SelectQueue.Count > 0)
        {
            var selectInfo = SelectQueue.Dequeue();
            selectInfo.Spell.Select(selectInfo.Caster, selectInfo.Target, selectInfo.SpellData);
        }

        // Ticks run only after every queued selection has been replayed, and each effect queues
        // its event right after it ticks.
        while(TickQueue.Count > 0)
        {
            var tickInfo = TickQueue.Dequeue();
            tickInfo.Effect.Tick();
            tickInfo.Effect.EnqueueEvent();
        }
    }

    public override void Cast()
    {
        UpdateSpeed();
        if (spellCaster != null)
        {
            // Counters and reactively queued spells keep the caster's ready state.
            if (!spellData.IsCounter && !IsReactive)
            {
                spellCaster.ResetReady(); 
            }

            BanditsSingleton<DuelUIManager>.Instance.AddSpellCard(spellData, spellCaster, SpellCost);
        }

        base.Cast();
    }

    /// <summary>
    /// Picks one targetable hero from the opposing team with equal odds, or returns null when there
    /// is none. The exception and the two dictionaries are filled only because the call needs them,
    /// and are then discarded. The integer Range excludes its upper bound, so the index stays
    /// within 0 to Count-1.
    /// </summary>
    protected Hero SelectRandomOpponent(Hero caster, CharacterDataManager.SpellData data)
    {
        CharacterDataManager.TargetType exception = CharacterDataManager.TargetType.None;
        Dictionary<Hero, string> availableTargets = new Dictionary<Hero, string>();
        Dictionary<Hero, string> invalidTargets = new Dictionary<Hero, string>();

        Team team = BanditsSingleton<DuelManager>.Instance.OtherTeam(caster.CurrentTeam);
        var validTargets = team.TargetableOpponentHeroes(caster, data, ref exception, ref availableTargets, ref invalidTargets);

        if (validTargets.Count > 0)
        {
            var index = UnityEngine.Random.Range(0, validTargets.Count);
            return validTargets[index];
        }
        else
        	return null;
    }

    public override void EnqueueSelect(SpellBase spell, Hero caster, Hero target, CharacterDataManager.SpellData spellData)
    {
        var select = new SelectInfo();
        select.Spell = spell;
        select.Caster = caster;
        select.Target = target;
        select.SpellData = spellData;

        // Sets the flag on the queued spell, not on this one.
        spell.IsReactive = true;

        SelectQueue.Enqueue(select);
    }

    public override void EnqueueTick(BaseEffect effect)
    {
        var tick = new TickInfo();
        tick.Effect = effect;

        TickQueue.Enqueue(tick);
    }
}
