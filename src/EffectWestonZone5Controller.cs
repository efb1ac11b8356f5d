/*
 * Drives a scripted fight through a state cycle. In ToCastShield, Tick adds a shield, and Cast
 * plays a buff animation, moves to WaitForSpawn and defers the base cast until the animation ends.
 * Tick moves to ToSpawnBot once the carrier's team has fewer than two heroes and the opposing
 * energy is at most the energy parameter plus 2. RunCustomAction then summons a bot that either
 * drains the opposing team's energy through an overload, or steals energy and punches the
 * healthiest foe. An ally's death removes the shield and applies a stun, and the stun's end
 * restarts the cycle.
 */
using System;
using System.Linq;

public class EffectWestonZone5Controller : BaseEffect 
{
    /// <summary>
    /// Select and the stun's deactivation set ToCastShield, Cast sets WaitForSpawn, and Tick sets
    /// ToSpawnBot. The steal-and-punch branch sets WaitForDestroy, and an ally's death sets
    /// WaitForStun from any state.
    /// </summary>
    private enum State
    {
        ToCastShield,
        WaitForSpawn,
        ToSpawnBot,
        WaitForDestroy,
        WaitForStun
    }
    /// <summary>
    /// Common spell definitions looked up by name in Select. They build the summon, punch, overload
    /// and steal spells.
    /// </summary>
    private CharacterDataManager.SpellData SpawnData;
    private CharacterDataManager.SpellData PunchData;
    private CharacterDataManager.SpellData OverloadData;
    private CharacterDataManager.SpellData StealhData;
    /// <summary>
    /// These hold the live effect instances, so each is applied at most once and can be matched by
    /// reference when it is removed or ends.
    /// </summary>
    private EffectShield Shield = null;
    private EffectStun Stun = null;
    private State CurrentState;

    public EffectWestonZone5Controller() 
    {
    }

    protected EffectWestonZone5Controller(EffectWestonZone5Controller other) : 
        base(other)
    {
        this.SpawnData = other.SpawnData;
        this.PunchData = other.PunchData;
        this.CurrentState = other.CurrentState;
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data) 
    {
        // Every Select reloads the four spell definitions and resets the cycle to ToCastShield
        // before the base selection runs.
        this.SpawnData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("WestonZ5Spawn");
        this.PunchData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("WestonZ5Punch");
        this.OverloadData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("WestonZ5Overload");
        this.StealhData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("WestonZ5Steal");
        this.CurrentState = State.ToCastShield;

        base.Select(caster, target, data);
    }

    /// <summary>
    /// Returns true when there is an action to take: always in ToCastShield, and in ToSpawnBot only
    /// if the spawn spell can be used. It returns false in the waiting states or while inactive.
    /// </summary>
    public override bool RunCustomAction()
    {
        if (!IsActive())
        {
            return false;
        }
        switch (CurrentState)
        {
            case State.ToCastShield:
                return true;
            case State.WaitForSpawn:
                return false;
            case State.ToSpawnBot:
                if (spellTarget.CanUseSpell(this.SpawnData, true))
                {
                    var spell = (SpellCastSpawnHero)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(this.SpawnData, spellTarget);
                    spell.Select(spellTarget, null, this.SpawnData);
                    spell.targetAnimation = "summon";
                    // The spawn spell's spellTarget after Select serves as the bot, which is the
                    // caster or target of the follow-up spells.
                    var botTarget = spell.spellTarget;
                    spell.AddEffect(botTarget, "botSummon", "buff", "sfx_duel_buff");

                    var otherTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(spellTarget.CurrentTeam);
                    // Only the first opposing hero is used for the overload. An opposing team with
                    // no heroes falls through to the steal branch.
                    var otherTarget = otherTeam.Heroes.Count > 0 ? otherTeam.Heroes[0] : null;
                    // If the opposing team has at least the energy parameter, a KO spell records
                    // an energy change of minus its whole energy (7 energy gives -7). The spell is
                    // then selected from the carrier onto the bot.
                    if (otherTarget != null && otherTeam.Energy >= this.spellData.GetParam(CharacterDataManager.SpellParam.energy))
                    {
                        var spell2 = (SpellCastKO)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(this.OverloadData, spellTarget);
                        spell2.ResultEnergyChange(otherTarget, otherTarget, -otherTeam.Energy, true);
                        spell2.Select(spellTarget, botTarget, this.OverloadData);
                        spell2.castAnimation = string.Empty;
                        spell2.knockOutAnimation = "knockoutOverload";
                        spell2.targetAnimation = "knockoutOverload";
                    }
                    else
                    {
                        var spell2 = (SpellCastStealEnergy)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(this.StealhData, botTarget);
                        spell2.Select(botTarget, null, this.StealhData);
                        spell2.castAnimation = "stealEnergyNormal";

                        // Finds the opposing hero with the highest current health, keeping the
                        // earlier one on ties. For healths 30, 50, 50 the second hero is picked.
                        // Heroes at zero health or below are never chosen, so target can stay
                        // null.
                        Hero target = null;
                        int maxHealth = 0;
                        foreach (var hero in otherTeam.Heroes)
                        {
                            if (hero.CurrentHealth > maxHealth)
                            {
                                target = hero;
                                maxHealth = hero.CurrentHealth;
                            }
                        }
                        if (target != null)
                        {
                            var spell3 = (SpellMeleeDamage)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(this.PunchData, botTarget);
                            // The punch is created with the bot as its owner but selected with the
                            // carrier as caster.
                            spell3.Select(spellTarget, target, this.PunchData);
                        }
                        this.CurrentState = State.WaitForDestroy;
                    }
                    // True after any summon, whichever branch followed.
                    return true;
                }
                return false;
            case State.WaitForDestroy:
                return false;
            case State.WaitForStun:
                return false;
            default:
                return false;
        }
    }

    public override void OnAllyTakenDirectDamage(Hero.HealthModifierData data)
    {
        // Reacts only to the death of a hero other than the carrier.
        if (data.Target != spellTarget && data.Target.CurrentHealth <= 0)
        {
            if (Shield != null)
            {
                data.CastSpell.ResultRemoveEffect(Shield);
                Shield = null;
            }
            // The null check stops a second death from stacking another stun. The state still
            // becomes WaitForStun either way.
            if (Stun == null)
            {
                Stun = new EffectStun();
                data.CastSpell.ResultAddDebuff(spellTarget, spellTarget, Stun, spellData, false, "debuff", "buff", "sfx_duel_debuf");
            }
            CurrentState = State.WaitForStun;
        }
    }

    public override void OnEffectDeactivate(BaseCastable caller, BaseEffect effect)
    {
        // Only the stun this controller applied restarts the cycle. The reference comparison
        // ignores any other stun.
        if (effect == Stun)
        {
            Stun = null;
            CurrentState = State.ToCastShield;
        }
    }

    public override void Tick()
    {
        if (CurrentState == State.ToCastShield)
        {
            if (Shield == null)
            {
                // Added once as a passive with no spell data, and kept until an ally dies.
                Shield = new EffectShield();
                this.ResultAddPassive(spellTarget, spellTarget, Shield, null, true);
                this.AddEffect(spellTarget, "buff", "buff", "sfx_duel_buff");
            }
        }
        else if (CurrentState == State.WaitForSpawn)
        {
            if (spellTarget.CurrentTeam.Heroes.Count < 2)
            {
                // Example: with an energy parameter of 5, the spawn state begins once the
                // carrier's team has fewer than two heroes and the opposing team has 7 energy or
                // less.
                float conditionEnergy = this.spellData.GetParam(CharacterDataManager.SpellParam.energy) + 2f;
                var team = BanditsSingleton<DuelManager>.Instance.OtherTeam(spellTarget.CurrentTeam);
                if (team.Energy <= conditionEnergy)
                {
                    CurrentState = State.ToSpawnBot;
                }
            }
        }
        base.Tick();
    }
    public override void Cast()
    {
        if (CurrentState == State.ToCastShield)
        {
            // The base cast is deferred to OnAnimationComplete, which runs when buffCast ends. The
            // state advances at once, so the next Tick checks the spawn condition.
            AddAnimationCompleteCallback(spellTarget, OnAnimationComplete);
            this.PlayHeroAnimation(spellTarget, "buffCast");
            CurrentState = State.WaitForSpawn;
        }
        else
        {
            if (CurrentState == State.ToSpawnBot)
            {
                // In the spawn state the laugh plays before the base cast. Other states cast with
                // no extra animation.
                this.PlayHeroAnimation(spellTarget, "emoteLaugh");
            }
            base.Cast();
        }
    }

    /// <summary>
    /// Its Spine callback arguments are unused; it only finishes the deferred base cast.
    /// </summary>
    private void OnAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        base.Cast();
    }

    public override BaseCastable Clone()
    {
        return new EffectWestonZone5Controller(this);
    }
}
