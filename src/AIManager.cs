/*
 * Chooses a spell and a target for each hero's turn in a duel. GenerateAction turns on the
 * DuelManager simulation, asks EvaluateSpell to score every usable spell against every possible
 * target, and then samples one action at random with probability weighted by score. EvaluateSpell
 * picks scorers by spell type. Each scorer adds into one Hero-to-score dictionary through
 * AddScore, so a spell with several effects gets the sum of their scores per target. Reset must
 * run before a duel to set the random profiles and seed SpellBias, which GenerateAction then reads
 * and updates after every opponent-team choice. GenerateAction always closes the simulation with
 * the state that SimulationOn returned before it queues the cast.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AIManager : MonoBehaviour
{
    /// <summary>
    /// Holds the value returned by SimulationOn so that GenerateAction can pass it back to
    /// SimulationOff. It is only meaningful between those two calls within one GenerateAction run.
    /// </summary>
    private DuelState BackUpState;

    /// <summary>
    /// Controls only the separator line and the "No Action" message in GenerateAction. Errors about
    /// an unusable fallback spell are logged whatever this is set to.
    /// </summary>
    public bool debugPrint = false;

    /// <summary>
    /// GenerateAction uses this profile for heroes whose CurrentTeam is the DuelManager mainTeam
    /// and oppProfile for everyone else. SelectSpell always uses oppProfile, whichever team the
    /// caster is on.
    /// </summary>
    public AIProfile mainProfile = new AIProfile();
    public AIProfile oppProfile = new AIProfile();

    /// <summary>
    /// Keys are the abilities of the opponent team's heroes, added by Reset with value 0. A chosen
    /// spell drops to -1, and every other key rises by 0.2 per opponent choice, up to a cap of 1.
    /// For example, a spell chosen once climbs back to about 0 after five other choices and reaches
    /// the cap after ten. The value is added to the weight of positive-scoring opponent actions,
    /// which pushes the AI to rotate between abilities.
    /// </summary>
    private Dictionary<CharacterDataManager.SpellData, float> SpellBias = new Dictionary<CharacterDataManager.SpellData, float>();

    /// <summary>
    /// Signature shared by the per-hero scorers passed to EvaluateMy, EvaluateOpp and the AoE
    /// helpers. EvaluateDirectDamage and EvaluateSingleDD also use it to supply the extra damage
    /// for one target.
    /// </summary>
    public delegate float EvaluateDelegate(AbilityInfo info, Hero hero);
    /// <summary>
    /// Predicate that EvaluateRemoveDebuff uses to require a particular debuff, such as stun or
    /// poison, before it gives a cleanse any score.
    /// </summary>
    public delegate bool EvaluateBoolDelegate(AbilityInfo info, Hero hero);

    /// <summary>
    /// Carries everything a scorer needs about one casting: who casts, from which team, which
    /// spell, and which tuning profile. Its properties have private setters, so the bundle cannot
    /// change after construction while scorers share it.
    /// </summary>
    public class AbilityInfo
    {
        public AbilityInfo(Hero _caster, Team _currentTeam, CharacterDataManager.SpellData _spell, AIProfile _profile)
        {
            caster = _caster;
            currentTeam = _currentTeam;
            spell = _spell;
            profile = _profile;
        }
        public Hero caster { get; private set; }
        public Team currentTeam { get; private set; }
        public CharacterDataManager.SpellData spell { get; private set; }
        public AIProfile profile { get; private set; }
    }
    
    /// <summary>
    /// Marked serializable so Unity can store and show the public tuning fields of mainProfile and
    /// oppProfile on the component.
    /// </summary>
    [System.Serializable]
    public class AIProfile
    {
        /// <summary>
        /// With these defaults, heals and heal-over-time only score targets at 10% to 60% of their
        /// max health. Basic attacks keep their damage ranking, and abilities use 0.25 as the
        /// abilityDamageRandom chance value passed to GeneralUtils.IsInRandomRange. Reset
        /// overwrites both random values for Campaign, Town and PvP duels.
        /// </summary>
        public AIProfile()
        {
            healLowerBound = 0.1f;
            healUpperBound = 0.6f;
            basicDamageRandom = 0f;
            abilityDamageRandom = 0.25f;
        }

        /// <summary>
        /// Lowest health fraction, inclusive, at which EvaluateHeal and EvaluateHoT still give a
        /// nonzero score.
        /// </summary>
        public float healLowerBound;

        /// <summary>
        /// Highest health fraction, inclusive, at which heal scorers still give a nonzero score.
        /// Heroes at full health score 0 regardless of this value.
        /// </summary>
        public float healUpperBound;

        /// <summary>
        /// EvaluateDirectDamage passes this to GeneralUtils.IsInRandomRange for basic spells to
        /// decide whether to shuffle the damage scores among targets.
        /// </summary>
        public float basicDamageRandom;

        /// <summary>
        /// Same role as basicDamageRandom, but checked for spells whose IsAbility is true.
        /// </summary>
        public float abilityDamageRandom;
    }

    /// <summary>
    /// One candidate move: the scored spell context, the hero it would target, and its score before
    /// SpellBias is added.
    /// </summary>
    private class Action
    {
        public Action(AbilityInfo _info, Hero _target, float _score)
        {
            info = _info;
            target = _target;
            score = _score;
        }
        public AbilityInfo info { get; private set; }
        public Hero target { get; private set; }
        public float score { get; private set; }
    }

    private void Start()
    {
    }

    /// <summary>
    /// Campaign and Town duels keep the main team's damage choices ranked and set the opponent's
    /// random values to 1. PvP sets all four to 0. Any other duel type leaves the profiles as they
    /// were. The bias table is rebuilt in every case.
    /// </summary>
    public void Reset()
    {
        if (BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.Campaign || BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.Town)
        {
            mainProfile.basicDamageRandom = 0;
            mainProfile.abilityDamageRandom = 0;
            oppProfile.basicDamageRandom = 1;
            oppProfile.abilityDamageRandom = 1;
        }
        else if (BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.PvP)
        {
            mainProfile.basicDamageRandom = 0;
            mainProfile.abilityDamageRandom = 0;
            oppProfile.basicDamageRandom = 0;
            oppProfile.abilityDamageRandom = 0;
        }

        // Clearing drops entries from an earlier opposing team. Only IsAbility spells are added,
        // so basic attacks and passives never get a bias and never appear in the update loop in
        // GenerateAction.
        SpellBias.Clear();
        foreach (var hero in BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes)
        {
            foreach (var spell in hero.HeroData.Spells)
            {
                if (spell.IsAbility)
                    SpellBias[spell] = 0f;
            }
        }
    }

    /// <summary>
    /// Produces exactly one AddSpellCast call for the hero. It passes null spell and target when
    /// the hero runs a custom action, is dead, or has no scored action, and otherwise passes the
    /// sampled spell and target.
    /// </summary>
    public void GenerateAction(Hero hero)
    {
        // A hero whose RunCustomAction returns true skips scoring entirely. The early return comes
        // before SimulationOn, so no simulation state is opened for it.
        if (hero.RunCustomAction())
        {
            BanditsSingleton<DuelManager>.Instance.AddSpellCast(hero, null, null);
            return;
        }

        Action bestAction = null;
        
        // Picks the tuning by team identity: the DuelManager mainTeam uses mainProfile, and any
        // other team uses oppProfile.
        AIProfile profile = hero.CurrentTeam == BanditsSingleton<DuelManager>.Instance.mainTeam ? mainProfile : oppProfile;

        // All scoring below runs while the simulation is on. Every later path reaches
        // SimulationOff with this backup before the real spell cast is queued, so the cast is
        // added against the restored state.
        BackUpState = BanditsSingleton<DuelManager>.Instance.SimulationOn();
        if (debugPrint)
            DisableLogging.Logger.Log("================================");

        List<Action> actions = new List<Action>();

        // A dead hero produces no actions. It falls through to the null-action path and queues a
        // cast with no spell and no target.
        if (hero.CurrentHealth > 0)
        {
            if (hero.IsConfuse())
            {
                // select random target
                Hero target = null;
                CharacterDataManager.SpellData spell = null;
                // CreateConfusedAttack fills in both the spell and the target through the ref
                // parameters, so the confused hero gets one forced action and no scoring.
                BanditsSingleton<DuelManager>.Instance.CreateConfusedAttack(hero, ref spell, ref target);

                AbilityInfo info = new AbilityInfo(hero, hero.CurrentTeam, spell, profile);

                float score = 1f; // dummy score since we only have one action

                actions.Add(new Action(info, target, score));
            }
            else
            {
                // Every non-passive spell that CanUseSpell allows is scored, and each hero key
                // returned by EvaluateSpell becomes a separate action. A spell type that
                // EvaluateSpell does not handle returns an empty dictionary and adds nothing.
                foreach (var spell in hero.HeroData.Spells)
                {
                    if (spell.IsPassive)
                        continue;

                    if (!hero.CanUseSpell(spell))
                        continue;

                    AbilityInfo info = new AbilityInfo(hero, hero.CurrentTeam, spell, profile);

                    Dictionary<Hero, float> scores = EvaluateSpell(info);

                    foreach (var newscore in scores)
                    {
                        actions.Add(new Action(info, newscore.Key, newscore.Value));
                    }
                }
            }
        }
        
        if (actions.Count > 0)
        {
	        // Weights stay parallel to actions by index, so the sampled index selects directly
	        // from actions and the fallback loop can zero entries in place.
	        List<float> weights = new List<float>();

            foreach (var action in actions)
            {
                float bias = 0;
                // Bias applies only to opponent-team casters, only to spells tracked in SpellBias,
                // and only when the base score is positive. A zero-score action therefore stays at
                // weight 0. For example, a score of 0.8 with a bias of 0.4 gives a weight of 1.2,
                // and with a bias of -1 it gives -0.2.
                if (action.info.currentTeam == BanditsSingleton<DuelManager>.Instance.opponentTeam && SpellBias.ContainsKey(action.info.spell))
                {
                    if (action.score > 0)
                        bias = SpellBias[action.info.spell];
                }

                weights.Add(action.score + bias); //randomly select a hero based on score
            }
         
            // The distribution covers indices 0 to Count-1 with the given weights, and Sample's
            // result is used as an index into actions.
            DiscreteFinitePDF pdf = new DiscreteFinitePDF(0, weights.Count - 1, weights.ToArray());
            bestAction = actions[pdf.Sample()];

            // CanUseSpell is asked again with its second argument set to true. If the sampled
            // spell fails, all non-basic weights are set to 0 and the draw is repeated, so only
            // basic spells remain eligible. If that draw still fails the check or is not basic, an
            // error is logged but the action is kept.
            if (!bestAction.info.caster.CanUseSpell(bestAction.info.spell, true))
            {
                for (int i = 0; i < actions.Count; i++)
                {
                    if (!actions[i].info.spell.IsBasic)
                        weights[i] = 0;
                }

                pdf = new DiscreteFinitePDF(0, weights.Count - 1, weights.ToArray());
                bestAction = actions[pdf.Sample()];

                if (!bestAction.info.caster.CanUseSpell(bestAction.info.spell, true) || !bestAction.info.spell.IsBasic)
                {
                    DisableLogging.Logger.LogError("select spell is over cost or is not basic");
                }
            }

            // The bias table changes only after an opponent-team choice. The chosen spell resets
            // to -1 and all other tracked spells move 0.2 toward the cap of 1. A chosen basic
            // spell is not a key, so then every key rises.
            if (bestAction.info.currentTeam == BanditsSingleton<DuelManager>.Instance.opponentTeam)
            {
                // The keys are copied first so the loop can assign values without enumerating the
                // dictionary it is changing.
                var keys = new List<CharacterDataManager.SpellData>(SpellBias.Keys);
                foreach (var key in keys)
                {
                    if (key == bestAction.info.spell)
                        SpellBias[key] = -1f;
                    else
                    {
                        SpellBias[key] += 0.2f;
                        if (SpellBias[key] > 1)
                            SpellBias[key] = 1;
                    }
                }
            }

     
        }
        else if (debugPrint)
        {
            // Reached when the hero is alive but no spell produced a scored target, or when the
            // hero is dead.
            DisableLogging.Logger.Log("No Action for " + hero.CurrentTeam.Position + " " + hero.CurrentLane + " " + hero.HeroData.Name);
        }

        // Restores the pre-simulation state before queuing, whether or not an action was found.
        BanditsSingleton<DuelManager>.Instance.SimulationOff(BackUpState);

        // add spell
        if (bestAction != null)
        {
            // The caster stored in the action is the hero passed in, because every AbilityInfo in
            // this method is built from it.
            BanditsSingleton<DuelManager>.Instance.AddSpellCast(bestAction.info.caster, bestAction.target, bestAction.info.spell);
        }
        else
        {
            // With no action, the hero still gets a queued cast with null target and spell.
            BanditsSingleton<DuelManager>.Instance.AddSpellCast(hero, null, null);
        }
    }

    /// <summary>
    /// Returns the highest score in the list, or float.MinValue when the list is empty.
    /// </summary>
    private float MaxScore(List<Action> actions)
    {
        float max = float.MinValue;
        for (int i = 0; i < actions.Count; i++)
        {
            if (actions[i].score > max)
                max = actions[i].score;
        }
        return max;
    }

    /// <summary>
    /// Chooses only a target for a spell that is already decided. It scores the spell with
    /// oppProfile whatever the caster's team and samples by raw score. It uses no SpellBias and no
    /// SimulationOn/SimulationOff.
    /// </summary>
    public Hero SelectSpell(Hero caster, CharacterDataManager.SpellData spellData)
    {
        AbilityInfo info = new AbilityInfo(caster, caster.CurrentTeam, spellData, oppProfile);
        Dictionary<Hero, float> scores = EvaluateSpell(info);

        List<Action> actions = new List<Action>();
        foreach (var newscore in scores)
        {
            actions.Add(new Action(info, newscore.Key, newscore.Value));
        }

        List<float> weights = new List<float>();

        foreach (var action in actions)
        {
            weights.Add(action.score); //randomly select a hero based on score
        }

        DiscreteFinitePDF pdf = new DiscreteFinitePDF(0, weights.Count - 1, weights.ToArray());
        Action bestAction = actions[pdf.Sample()];

        return bestAction.target;
    }


    /// <summary>
    /// Returns a score per candidate target for one spell, built by the scorers chosen for its
    /// SpellType. When a case calls several scorers, they add into the same dictionary, so a hero's
    /// final score is the sum of all effect scores for that hero. A type with no case returns an
    /// empty dictionary.
    /// </summary>
    private Dictionary<Hero, float> EvaluateSpell(AbilityInfo info)
    {
        Dictionary<Hero, float> scores = new Dictionary<Hero, float>();

        switch (info.spell.Type)
        {
            case CharacterDataManager.SpellType.SpellMeleeDamage:
            case CharacterDataManager.SpellType.SpellMeleeDamageTargetHealthMod:
            case CharacterDataManager.SpellType.SpellMeleeDamageHealthMod:
            case CharacterDataManager.SpellType.SpellMeleeDamageStealthMod:
            case CharacterDataManager.SpellType.SpellMeleeDamageInStealth:
            case CharacterDataManager.SpellType.SpellShootDamage:
            case CharacterDataManager.SpellType.SpellShootDamageHealthMod:
            case CharacterDataManager.SpellType.SpellShootDamageTargetHealthMod:
            case CharacterDataManager.SpellType.SpellCastDamageSelfAttackUp:
            case CharacterDataManager.SpellType.SpellFoxDamage:
            case CharacterDataManager.SpellType.SpellTeleportDamage:
                EvaluateDirectDamage(info, scores);
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageAgainstStun:
            case CharacterDataManager.SpellType.SpellShootDamageSplashOnStun: // this is not exact
                // The lambda supplies the damageExtra parameter as extra damage only for targets
                // that are stunned. EvaluateSingleDD passes it to GetFinalAttack, so stunned
                // heroes rank higher.
                EvaluateDirectDamage(info, scores, (i, h) => h.IsStun() ? i.spell.GetParam(CharacterDataManager.SpellParam.damageExtra) : 0);
                break;
            case CharacterDataManager.SpellType.SpellShootDamageAgainstBlind:
                EvaluateDirectDamage(info, scores, (i, h) => h.IsBlind() ? i.spell.GetParam(CharacterDataManager.SpellParam.damageExtra) : 0);
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageAgainstSilence:
                EvaluateDirectDamage(info, scores, (i, h) => h.IsSilence() ? i.spell.GetParam(CharacterDataManager.SpellParam.damageExtra) : 0);
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageAgainstTaunt:
                EvaluateDirectDamage(info, scores, (i, h) => h.IsTaunt() ? i.spell.GetParam(CharacterDataManager.SpellParam.damageExtra) : 0);
                break;
            case CharacterDataManager.SpellType.SpellShootDamageAgainstConfuse:
                EvaluateDirectDamage(info, scores, (i, h) => h.IsConfuse() ? i.spell.GetParam(CharacterDataManager.SpellParam.damageExtra) : 0);
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageByDefense:
                // Passing true for useDefense makes GetFinalAttack compute damage with its
                // defense-based option for this spell type.
                EvaluateDirectDamage(info, scores, null, true);
                break;
            case CharacterDataManager.SpellType.SpellShootDamageRandomChance:
                EvaluateDamageRandomChance(info, scores);
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageRandomTarget:
            case CharacterDataManager.SpellType.SpellMeleeDamageRandomTargetReadyUp:
            case CharacterDataManager.SpellType.SpellShootDamageRandomTarget:
                EvaluateDamageRandomTarget(info, scores);
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageRandomTargetConfuse:
                EvaluateDamageRandomTarget(info, scores);
                // Every opponent gets the averaged random-target damage score, plus its own
                // confuse score for that hero.
                EvaluateOpp(info, scores, (i, h) => EvaluateConfuse(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastDamageStun:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateStun(i, h));
                break;
            case CharacterDataManager.SpellType.SpellShootDamageFatigue:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateFatigue(i, h));
                break;
            case CharacterDataManager.SpellType.SpellShootDamageHyper:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateHyper(i, h));
                break;
            case CharacterDataManager.SpellType.SpellShootDamageSleep:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateSleep(i, h));
                break;
            case CharacterDataManager.SpellType.SpellShootAoEDamageSleep:
                // Both AoE passes give every opponent the team-wide total. Each hero's final score
                // is therefore the summed damage score plus the summed sleep score over all
                // targets.
                EvaluateOppAoE(info, scores, (i, h) => EvaluateSingleDD(i, h));
                EvaluateOppAoE(info, scores, (i, h) => EvaluateSleep(i, h));
                break;
            case CharacterDataManager.SpellType.SpellShootDamageChance:
                EvaluateDirectDamage(info, scores);
                break;
            case CharacterDataManager.SpellType.SpellShootDamageChanceEvasionUp:
                EvaluateDirectDamage(info, scores);
                EvaluateMy(info, scores, (i, h) => EvaluateEvasionUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellShootDamageChanceReadyUp:
                EvaluateDirectDamage(info, scores);
                EvaluateMy(info, scores, (i, h) => EvaluateReadyUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellShootAoEDamage:
            case CharacterDataManager.SpellType.SpellCastAoEDamage:
            case CharacterDataManager.SpellType.SpellDynamiteDamage:
                EvaluateOppAoE(info, scores, (i, h) => EvaluateSingleDD(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastAoEDamageHeal:
                EvaluateMyAoE(info, scores, (i, h) => EvaluateHeal(i, h));
                EvaluateOppAoE(info, scores, (i, h) => EvaluateSingleDD(i, h));
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageHeal:
                EvaluateDirectDamage(info, scores);
                // The caster's own heal score is added to every opponent already scored, so the
                // self-heal raises all targets equally and does not change their order.
                AddScoreAll(scores, EvaluateHeal(info, info.caster));
                break;
            case CharacterDataManager.SpellType.SpellCastDamageAllEnergy:
                EvaluateOpp(info, scores, (i, h) => EvaluateDamageAllEnergy(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastStealHealth: // this is not exact
                EvaluateDirectDamage(info, scores);
                // Doubling every direct-damage score keeps their order and makes this spell weigh
                // twice as much against other spells in the shared draw.
                var keys = scores.Keys.ToList();
                foreach (var key in keys)
                {
                    scores[key] *= 2f;
                }
                break;
            case CharacterDataManager.SpellType.SpellCastMaxHealth: // this is not exact
                EvaluateOpp(info, scores, (i, h) => EvaluateMaxHealth(i, h));
                break;
            case CharacterDataManager.SpellType.SpellMeleeDoT:
            case CharacterDataManager.SpellType.SpellShootDoT:
            case CharacterDataManager.SpellType.SpellCastDoT:
            case CharacterDataManager.SpellType.SpellCastBomb: // this is not exact
            case CharacterDataManager.SpellType.SpellCastCriticalBomb: // this is not exact
            case CharacterDataManager.SpellType.SpellCastDoom: // this is not exact
                EvaluateOpp(info, scores, (i, h) => EvaluateDoT(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastAoEDoT:
                EvaluateOppAoE(info, scores, (i, h) => EvaluateDoT(i, h));
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageDoT:
            case CharacterDataManager.SpellType.SpellFoxDamageDoT:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateDoT(i, h));
                break;
            case CharacterDataManager.SpellType.SpellShootStun:
            case CharacterDataManager.SpellType.SpellCastStun:
                EvaluateOpp(info, scores, (i, h) => EvaluateStun(i, h));
                break;
            case CharacterDataManager.SpellType.SpellDynamiteDamageStun: // this is not exact
                EvaluateOppAoE(info, scores, (i, h) => EvaluateStun(i, h));
                // Only the stun totals are multiplied by the chance parameter, because the damage
                // pass is added after this loop. For example, a stun total of 1.6 with a chance of
                // 0.5 becomes 0.8 before the AoE damage total is added.
                foreach (var key in scores.Keys.ToList())
                {
                    scores[key] *= info.spell.GetParam(CharacterDataManager.SpellParam.chance); // aoe stun is not exact
                }
                EvaluateOppAoE(info, scores, (i, h) => EvaluateSingleDD(i, h));
                break;
            case CharacterDataManager.SpellType.SpellDynamiteDamageAimDown:
                EvaluateOppAoE(info, scores, (i, h) => EvaluateAimDown(i, h));
                EvaluateOppAoE(info, scores, (i, h) => EvaluateSingleDD(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastGuardian:
                EvaluateMy(info, scores, (i, h) => EvaluateGuardian(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastRevive:
            case CharacterDataManager.SpellType.SpellCastHeal:
                EvaluateMy(info, scores, (i, h) => EvaluateHeal(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastHealCleanse:
                EvaluateMy(info, scores, (i, h) => EvaluateHeal(i, h));
                EvaluateMy(info, scores, (i, h) => EvaluateRemoveDebuff(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastHoT:
            case CharacterDataManager.SpellType.SpellCastLullaby:
                EvaluateMy(info, scores, (i, h) => EvaluateHoT(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastAoEHoTImmuneConfuse:
                EvaluateMyAoE(info, scores, (i, h) => EvaluateHoT(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastAoELullaby:
                EvaluateMyAoE(info, scores, (i, h) => EvaluateHoT(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastLullabyHyper:
                EvaluateMy(info, scores, (i, h) => EvaluateHoT(i, h));
                EvaluateMy(info, scores, (i, h) => EvaluateHyper(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastHealReceiveUp:
                EvaluateMy(info, scores, (i, h) => EvaluateHealReceiveUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellShootAoEDamageHealReceiveDown:
                EvaluateOppAoE(info, scores, (i, h) => EvaluateSingleDD(i, h));
                EvaluateOppAoE(info, scores, (i, h) => EvaluateHealReceiveDown(i, h));
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageAttackUp:
            case CharacterDataManager.SpellType.SpellShootDamageAttackUp:
                EvaluateDirectDamage(info, scores);
                AddScoreAll(scores, EvaluateAttackUp(info, info.caster));
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageStealBuff:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateStealBuff(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastAttackUp:
                EvaluateMy(info, scores, (i, h) => EvaluateAttackUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastAttackDown:
                EvaluateOpp(info, scores, (i, h) => EvaluateAttackDown(i, h));
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageAttackDown:
            case CharacterDataManager.SpellType.SpellShootDamageAttackDown:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateAttackDown(i, h));
                break;
            case CharacterDataManager.SpellType.SpellShootDamageDefenseDown:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateDefenseDown(i, h));
                break;
            case CharacterDataManager.SpellType.SpellMeleeDefenseDown:
            case CharacterDataManager.SpellType.SpellCastDefenseDown:
                EvaluateOpp(info, scores, (i, h) => EvaluateDefenseDown(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastDefenseUp:
                EvaluateMy(info, scores, (i, h) => EvaluateDefenseUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastAoEDefenseUp:
            case CharacterDataManager.SpellType.SpellCastAoEDefenseUpPlus:
                EvaluateMyAoE(info, scores, (i, h) => EvaluateDefenseUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastEvasionUp:
                EvaluateMy(info, scores, (i, h) => EvaluateEvasionUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastAoEEvasionUp:
                EvaluateMyAoE(info, scores, (i, h) => EvaluateEvasionUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastAimUp:
                EvaluateMy(info, scores, (i, h) => EvaluateAimUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastSpeedUp:
                EvaluateMy(info, scores, (i, h) => EvaluateSpeedUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastAoEAttackAimUp:
                EvaluateMyAoE(info, scores, (i, h) => EvaluateAttackUp(i, h));
                EvaluateMyAoE(info, scores, (i, h) => EvaluateAimUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastDoubleDown:
                EvaluateOpp(info, scores, (i, h) => EvaluateAttackDown(i, h));
                EvaluateOpp(info, scores, (i, h) => EvaluateDefenseDown(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastTripleDown:
                EvaluateOpp(info, scores, (i, h) => EvaluateAttackDown(i, h));
                EvaluateOpp(info, scores, (i, h) => EvaluateDefenseDown(i, h));
                EvaluateOpp(info, scores, (i, h) => EvaluateSpeedDown(i, h));
                break;
            case CharacterDataManager.SpellType.SpellMeleeSpeedReadyDown:
                EvaluateOpp(info, scores, (i, h) => EvaluateReadyDown(i, h));
                EvaluateOpp(info, scores, (i, h) => EvaluateSpeedDown(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastShield:
                EvaluateMy(info, scores, (i, h) => EvaluateShield(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastTaunt:
            case CharacterDataManager.SpellType.SpellCastTauntSelf:
            case CharacterDataManager.SpellType.SpellCastTauntAllyTeam:
                EvaluateMy(info, scores, (i, h) => EvaluateTaunt(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastShieldTauntSelf:
                EvaluateMy(info, scores, (i, h) => EvaluateTaunt(i, h));
                // The shield score is computed for the caster and added only to the caster's key,
                // on top of any taunt score it already has.
                AddScore(scores, info.caster, EvaluateShield(info, info.caster));
                break;
            case CharacterDataManager.SpellType.SpellCastTauntDefenseUp:
                EvaluateMy(info, scores, (i, h) => EvaluateTaunt(i, h));
                EvaluateMy(info, scores, (i, h) => EvaluateDefenseUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastStealth:
            case CharacterDataManager.SpellType.SpellCastStealthSelf:
            case CharacterDataManager.SpellType.SpellCastStealthAlly:
                EvaluateMy(info, scores, (i, h) => EvaluateStealth(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastStealthReady:
                EvaluateMy(info, scores, (i, h) => EvaluateReadyUp(i, h));
                EvaluateMy(info, scores, (i, h) => EvaluateStealth(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastReadyUp:
                EvaluateMy(info, scores, (i, h) => EvaluateReadyUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastConfuse:
                EvaluateOpp(info, scores, (i, h) => EvaluateConfuse(i, h));
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageConfuse:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateConfuse(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastBlind:
                EvaluateOpp(info, scores, (i, h) => EvaluateBlind(i, h));
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageBlind:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateBlind(i, h));
                break;
            case CharacterDataManager.SpellType.SpellDynamiteBlind:
                EvaluateOppAoE(info, scores, (i, h) => EvaluateBlind(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastCover:
                EvaluateMy(info, scores, (i, h) => EvaluateCover(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastReflect:
                EvaluateMy(info, scores, (i, h) => EvaluateReflect(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastSilence:
                EvaluateOpp(info, scores, (i, h) => EvaluateSilence(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastAoESilence:
                EvaluateOppAoE(info, scores, (i, h) => EvaluateSilence(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastDamageSilence:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateSilence(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastSleep:
                EvaluateOpp(info, scores, (i, h) => EvaluateSleep(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastFatigue:
                EvaluateOpp(info, scores, (i, h) => EvaluateFatigue(i, h));
                break;
            case CharacterDataManager.SpellType.SpellMeleeDamageFatigue:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateFatigue(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastHyper:
                EvaluateMy(info, scores, (i, h) => EvaluateHyper(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastIsolate:
                EvaluateOpp(info, scores, (i, h) => EvaluateIsolate(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastCritical:
                EvaluateMy(info, scores, (i, h) => EvaluateCritical(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastSilenceIsolate:
                EvaluateOpp(info, scores, (i, h) => EvaluateSilence(i, h));
                EvaluateOpp(info, scores, (i, h) => EvaluateIsolate(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastHyperStealth:
                EvaluateMy(info, scores, (i, h) => EvaluateHyper(i, h));
                EvaluateMy(info, scores, (i, h) => EvaluateStealth(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastBlindIsolate:
                EvaluateOpp(info, scores, (i, h) => EvaluateBlind(i, h));
                EvaluateOpp(info, scores, (i, h) => EvaluateIsolate(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastIsolateSkillDown:
                EvaluateOpp(info, scores, (i, h) => EvaluateIsolate(i, h));
                EvaluateOpp(info, scores, (i, h) => EvaluateSkillDown(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastRandomDebuff:
                // This spell type is scored as if it always applied blind.
                EvaluateOpp(info, scores, (i, h) => EvaluateBlind(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastPurge:
            case CharacterDataManager.SpellType.SpellCastPurgeAll:
                EvaluateOpp(info, scores, (i, h) => EvaluateRemoveBuff(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastDamagePurgeTaunt:
                EvaluateDirectDamage(info, scores);
                EvaluateOpp(info, scores, (i, h) => EvaluateRemoveBuff(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastCleanse:
            case CharacterDataManager.SpellType.SpellCastCleanseAll:
            case CharacterDataManager.SpellType.SpellCastCleanseAllSelf:
                EvaluateMy(info, scores, (i, h) => EvaluateRemoveDebuff(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastCleanseHealReceiveUp:
                EvaluateMy(info, scores, (i, h) => EvaluateRemoveDebuff(i, h));
                EvaluateMy(info, scores, (i, h) => EvaluateHealReceiveUp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastCleanseStun:
                // The predicate limits the cleanse score to heroes who have at least one debuff
                // and are currently stunned.
                EvaluateMy(info, scores, (i, h) => EvaluateRemoveDebuff(i, h, (ii, hh) => hh.IsStun()));
                break;
            case CharacterDataManager.SpellType.SpellCastHealCleanseStun:
                EvaluateMy(info, scores, (i, h) => EvaluateHeal(i, h));
                EvaluateMy(info, scores, (i, h) => EvaluateRemoveDebuff(i, h, (ii, hh) => hh.IsStun()));
                break;
            case CharacterDataManager.SpellType.SpellCastHoTCleanseDoTImmuneDoT:
                EvaluateMy(info, scores, (i, h) => EvaluateHoT(i, h));
                EvaluateMy(info, scores, (i, h) => EvaluateRemoveDebuff(i, h, (ii, hh) => hh.IsPoison()));
                break;
            case CharacterDataManager.SpellType.SpellCastEnergy:
                EvaluateMy(info, scores, (i, h) => EvaluateCastEnergy(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastStealEnergy:
                EvaluateOpp(info, scores, (i, h) => EvaluateStealEnergyOnOpp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastEffectStealEnergy:
                EvaluateMy(info, scores, (i, h) => EvaluateStealEnergyOnMy(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastEffectLoseEnergy:
                EvaluateOpp(info, scores, (i, h) => EvaluateStealEnergyOnOpp(i, h));
                break;
            case CharacterDataManager.SpellType.SpellCastImmuneRangeAttack:
                EvaluateMy(info, scores, (i, h) => EvaluateImmune(i, h, BaseCastable.Status.ImmuneRange));
                break;
            case CharacterDataManager.SpellType.SpellCastImmuneMeleeAttack:
                EvaluateMy(info, scores, (i, h) => EvaluateImmune(i, h, BaseCastable.Status.ImmuneMelee));
                break;
            case CharacterDataManager.SpellType.SpellCastFoxMark:
                // Each targetable opponent gets a random score between 0.5 and 1, so the mark
                // target is picked almost uniformly.
                foreach (var hero in OppHeroes(info))
                {
                    AddScore(scores, hero, UnityEngine.Random.Range(0.5f, 1f));
                }
                break;
            case CharacterDataManager.SpellType.SpellCastTrap:
                // Allies who already carry ConfuseTrap still become keys but with score 0, so the
                // weighted draw should not pick them while other allies score above 0.
                foreach (var hero in MyHeroes(info))
                {
                    if (hero.HasStatus(BaseCastable.Status.ConfuseTrap))
                        AddScore(scores, hero, 0f);
                    else
                        AddScore(scores, hero, UnityEngine.Random.Range(0.5f, 1f));
                }
                break;
            case CharacterDataManager.SpellType.SpellCastSpawnHero:
                // Spawning has one candidate, the caster, with a fixed score of 1.
                AddScore(scores, info.caster, 1f);
                break;
            default:
                break;
        }

        return scores;
    }

    /// <summary>
    /// Leaves target unchanged when scores is empty, and leaves score at float.MinValue. On ties it
    /// keeps the first entry met in dictionary enumeration, because the comparison is strict.
    /// </summary>
    public void FindMaxScore(Dictionary<Hero, float> scores, ref Hero target, ref float score)
    {
        score = float.MinValue;
        foreach (var newscore in scores)
        {
            if (newscore.Value > score)
            {
                target = newscore.Key;
                score = newscore.Value;
            }
        }
    }

    /// <summary>
    /// Lists the caster's own-team heroes that this spell may target. The target-type and reason
    /// dictionaries are required ref arguments, but their results are discarded here.
    /// </summary>
    private List<Hero> MyHeroes(AbilityInfo info)
    {
        var curTargetType = info.spell.TargetType;
        Dictionary<Hero, string> dic = new Dictionary<Hero, string>();

        return info.currentTeam.TargetablePlayerHeroes(info.caster, info.spell, ref curTargetType, ref dic);
    }

    /// <summary>
    /// Same as MyHeroes for the other team. DuelManager.OtherTeam supplies the other team, and both
    /// ref dictionaries are discarded.
    /// </summary>
    private List<Hero> OppHeroes(AbilityInfo info)
    {
        var curTargetType = info.spell.TargetType;
        Dictionary<Hero, string> dic = new Dictionary<Hero, string>();
        Dictionary<Hero, string> dic2 = new Dictionary<Hero, string>();

        Team otherTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(info.currentTeam);
        return otherTeam.TargetableOpponentHeroes(info.caster, info.spell, ref curTargetType, ref dic, ref dic2);
    }

    /// <summary>
    /// Gives each targetable ally its own score from the callback, added onto any score from
    /// earlier effects.
    /// </summary>
    public void EvaluateMy(AbilityInfo info, Dictionary<Hero, float> scores, EvaluateDelegate callback)
    {
        foreach (var hero in MyHeroes(info))
        {
            AddScore(scores, hero, callback(info, hero));
        }
    }

    /// <summary>
    /// Opponent version of EvaluateMy, scoring each targetable enemy on its own.
    /// </summary>
    public void EvaluateOpp(AbilityInfo info, Dictionary<Hero, float> scores, EvaluateDelegate callback)
    {
        foreach (var hero in OppHeroes(info))
        {
            AddScore(scores, hero, callback(info, hero));
        }
    }

    /// <summary>
    /// Sums the callback over all targetable allies, then gives that same total to each of them,
    /// because an AoE hits everyone whichever hero is picked. For example, per-hero values of 0.4,
    /// 0.7 and 0 give each of the three 1.1. MyHeroes is called twice and is expected to return the
    /// same heroes both times.
    /// </summary>
    private void EvaluateMyAoE(AbilityInfo info, Dictionary<Hero, float> scores, EvaluateDelegate callback)
    {
        float score = 0;
        foreach (var hero in MyHeroes(info))
        {
            score += callback(info, hero);
        }
        foreach (var hero in MyHeroes(info))
        {
            AddScore(scores, hero, score);
        }
    }

    /// <summary>
    /// Opponent version of EvaluateMyAoE. Each targetable enemy receives the sum of the callback
    /// over all enemies.
    /// </summary>
    private void EvaluateOppAoE(AbilityInfo info, Dictionary<Hero, float> scores, EvaluateDelegate callback)
    {
        float score = 0;
        foreach (var hero in OppHeroes(info))
        {
            score += callback(info, hero);
        }
        foreach (var hero in OppHeroes(info))
        {
            AddScore(scores, hero, score);
        }
    }

    /// <summary>
    /// Adds to a hero's running score, creating the entry on first use, so several effects on one
    /// spell add up.
    /// </summary>
    private void AddScore(Dictionary<Hero, float> scores, Hero key, float value)
    {
        if (!scores.ContainsKey(key))
            scores[key] = value;
        else
            scores[key] += value;
    }

    /// <summary>
    /// Adds a value only to heroes already in the dictionary. It walks by index with ElementAt, so
    /// it changes values without enumerating the dictionary it is changing.
    /// </summary>
    private void AddScoreAll(Dictionary<Hero, float> scores, float value)
    {
        for (int i = 0; i < scores.Count; i++)
        {
            scores[scores.Keys.ElementAt(i)] += value;
        }
    }

    /// <summary>
    /// Scores each targetable opponent by EvaluateSingleDD. With a chance based on the profile, it
    /// then shuffles those scores among the targets, so the weights no longer follow the real
    /// damage. The basic check is tried first, so a spell that is both basic and an ability uses
    /// only basicDamageRandom. The shuffle affects every key in scores, including any added by an
    /// earlier pass.
    /// </summary>
    public void EvaluateDirectDamage(AbilityInfo info, Dictionary<Hero, float> scores, EvaluateDelegate callback = null, bool useDefense = false)
    {
        foreach (var hero in OppHeroes(info))
        {
            AddScore(scores, hero, EvaluateSingleDD(info, hero, callback, useDefense));
        }

        bool canRandScore = false;
        if (info.spell.IsBasic && GeneralUtils.IsInRandomRange(0f, 1f, info.profile.basicDamageRandom))
        {
            canRandScore = true;
        }
        else if (info.spell.IsAbility && GeneralUtils.IsInRandomRange(0f, 1f, info.profile.abilityDamageRandom))
        {
            canRandScore = true;
        }

        if (canRandScore)
        {
            // Each key takes a random remaining value, and that value is removed. Because Unity's
            // integer Random.Range excludes its upper bound, the index is always valid and the
            // result is a permutation. For example, A=1.5 and B=0.4 may become A=0.4 and B=1.5.
            List<float> newrand = scores.Values.ToList();
	        for(int i = 0; i < scores.Count; i++)
	        {
                int randindex = UnityEngine.Random.Range(0, newrand.Count);
                scores[scores.Keys.ElementAt(i)] = newrand[randindex];
                newrand.RemoveAt(randindex);
            }
        }
    }

    /// <summary>
    /// Scores damage in a separate dictionary so the chance parameter scales only this spell's
    /// damage and no score already in scores. For example, a damage score of 1.8 with a chance of
    /// 0.5 adds 0.9 to that hero.
    /// </summary>
    private void EvaluateDamageRandomChance(AbilityInfo info, Dictionary<Hero, float> scores, EvaluateDelegate callback = null)
    {
        Dictionary<Hero, float> damagescores = new Dictionary<Hero, float>();
        EvaluateDirectDamage(info, damagescores, callback);

        foreach (var hero in damagescores.Keys.ToList())
        {
            if(damagescores.ContainsKey(hero))
                AddScore(scores, hero, damagescores[hero] * info.spell.GetParam(CharacterDataManager.SpellParam.chance));
        }
    }

    /// <summary>
    /// The real target is random, so every opponent gets the same score: the mean of the damage
    /// scores that are above zero. For example, scores of 0.5, 2.0 and 0 give each opponent 2.5 / 2
    /// = 1.25. If no score is positive, all get 0.
    /// </summary>
    private void EvaluateDamageRandomTarget(AbilityInfo info, Dictionary<Hero, float> scores, EvaluateDelegate callback = null)
    {
        float score = 0;
        float count = 0;
        foreach (var hero in OppHeroes(info))
        {
            float energypercent = EvaluateSingleDD(info, hero, callback);
            if (energypercent > 0)
            {
                score += energypercent;
                count++;
            }
        }

        if(count > 0)
            score /= count;
        else
            score = 0;

        foreach (var hero in OppHeroes(info))
        {
            AddScore(scores, hero, score);
        }
    }

    /// <summary>
    /// Scores a living target without the MaxHealth status by its max health relative to the
    /// largest max health among living members of its own team. For example, 300 against a largest
    /// of 600 gives 0.5, and the largest hero scores 1.
    /// </summary>
    private float EvaluateMaxHealth(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0 && !hero.HasStatus(BaseCastable.Status.MaxHealth))
        {
            int maxhealth = 0;
            foreach (var opphero in hero.CurrentTeam.Heroes)
            {
                if (opphero.CurrentHealth > 0 && opphero.MaxHealth > maxhealth)
                    maxhealth = opphero.MaxHealth;
            }

            if (maxhealth > 0)
            {
                return (float)hero.MaxHealth / maxhealth;
            }
        }
        return 0;
    }

    /// <summary>
    /// Estimates total DoT damage as the per-tick damage (-Delta) times the turn parameter, and
    /// compares it with current health. A non-lethal DoT scores the fraction of health it removes.
    /// A lethal one scores 2 minus the overkill ratio. Both ratios are divided by t, which is 1
    /// plus the target's existing DoT, Bomb and Doom stacks. For example, a Delta of -20 over 3
    /// turns is 60: at 100 health with no stacks it scores 0.6, and at 40 health it scores 2 -
    /// 20/60 ≈ 1.67.
    /// </summary>
    private float EvaluateDoT(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float t = 1 + hero.StatusCount(BaseCastable.Status.DoT);
            t += hero.StatusCount(BaseCastable.Status.Bomb);
            t += hero.StatusCount(BaseCastable.Status.Doom);

            // CreateSpell builds a spell instance from the data and the caster so GetFinalDoT can
            // work out the per-tick change for this caster and target.
            var spell = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(info.spell, info.caster);
            Hero.HealthModifierData healthmod = info.caster.GetFinalDoT(spell, hero);
            float risk = -healthmod.Delta * info.spell.GetParam(CharacterDataManager.SpellParam.turn);

            float healthdelta = risk - hero.CurrentHealth;
            if (healthdelta < 0)
            {
                return ((risk / hero.CurrentHealth) / t);
            }

            return 2f - ((healthdelta / risk) / t);
        }
        return 0;
    }


    /// <summary>
    /// Adds extra damage of (team energy - 1) times the damage parameter, using the target's team
    /// energy. For example, energy 4 with damage 10 adds 30 before the usual damage scoring.
    /// </summary>
    private float EvaluateDamageAllEnergy(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            return EvaluateSingleDD(info, hero, (i, h) => (h.CurrentTeam.Energy - 1) * i.spell.GetParam(CharacterDataManager.SpellParam.damage));
        }

        return 0;
    }

    /// <summary>
    /// Returns 0 for allies of the caster and for dead heroes. Otherwise it sums -Delta across
    /// every health change GetFinalAttack reports. A non-lethal hit scores damage over current
    /// health, which stays below 1. A lethal hit scores 1 + health/damage, between 1 and 2, so a
    /// kill always outranks a non-kill. For example, 50 damage on 100 health scores 0.5, and 150
    /// damage on 100 health scores 2 - 50/150 ≈ 1.67.
    /// </summary>
    private float EvaluateSingleDD(AbilityInfo info, Hero hero, EvaluateDelegate callback = null, bool useDefense = false)
    {
        float healthpercent = 0;
         
        if (hero.CurrentTeam != info.currentTeam && hero.CurrentHealth > 0)
        {
            float energy = 0;

            // With no caster, energy stays 0 and the target gets the minimal positive score.
            if (info.caster != null)
            {
                float extra = 0f;
                if (callback != null)
                    extra = callback(info, hero);

                var spell = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(info.spell, info.caster);
                var healthmods = info.caster.GetFinalAttack(spell, hero, extra, 1f, useDefense);

                foreach (var healthmod in healthmods)
                    energy += -healthmod.Value.Delta;
            }

            float healthdelta = energy - hero.CurrentHealth;
            if (healthdelta < 0)
            {
                // A zero-damage hit on a living opponent scores 0.00001 rather than 0. It still
                // counts as positive for the averaging in EvaluateDamageRandomTarget and for the
                // bias check in GenerateAction.
                if (energy == 0)
                    healthpercent = 0.00001f;
                else
                    healthpercent = energy / hero.CurrentHealth;
            }
            else
            {
                healthpercent = 2f - (healthdelta / energy);
            }
        }

        return healthpercent;
    }

    /// <summary>
    /// Only a living, damaged hero whose health fraction lies within the profile's heal bounds
    /// scores. The score is the projected health fraction after max health times the hot parameter
    /// times the turn parameter is healed, and it can exceed 1. For example, max 200 at 80 health
    /// with hot 0.1 over 3 turns heals 60, giving (60 + 80) / 200 = 0.7.
    /// </summary>
    private float EvaluateHoT(AbilityInfo info, Hero hero)
    {
        float healthpercent = (float)hero.CurrentHealth / hero.MaxHealth;
        if (hero.CurrentHealth > 0 && hero.CurrentHealth < hero.MaxHealth && healthpercent >= info.profile.healLowerBound && healthpercent <= info.profile.healUpperBound)
        {
            float energy = hero.MaxHealth * info.spell.GetParam(CharacterDataManager.SpellParam.hot);
            energy *= info.spell.GetParam(CharacterDataManager.SpellParam.turn);
            return (energy + hero.CurrentHealth) / hero.MaxHealth;
        }

        return 0;
    }

    /// <summary>
    /// Scores the missing health fraction, divided by 1 plus existing HealReceiveUp stacks. A hero
    /// at 25% health with one stack scores 0.75 / 2 = 0.375.
    /// </summary>
    private float EvaluateHealReceiveUp(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = 1f - (float)hero.CurrentHealth / hero.MaxHealth;
            float count = 1 + hero.StatusCount(BaseCastable.Status.HealReceiveUp);
            score /= count;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Same formula as EvaluateHealReceiveUp, applied to opponents and damped by existing
    /// HealReceiveDown stacks.
    /// </summary>
    private float EvaluateHealReceiveDown(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = 1f - (float)hero.CurrentHealth / hero.MaxHealth;
            float count = 1 + hero.StatusCount(BaseCastable.Status.HealReceiveDown);
            score /= count;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Uses the same eligibility as EvaluateHoT. It scores the projected health fraction after the
    /// heal from GetFinalHeal, so the score does not fall as the target gets lower. For example,
    /// max 200 at 60 health with a heal Delta of 50 gives 110 / 200 = 0.55.
    /// </summary>
    public float EvaluateHeal(AbilityInfo info, Hero hero)
    {
        float healthDelta = 0;
        float healthpercent = (float)hero.CurrentHealth / hero.MaxHealth;
        if (hero.CurrentHealth > 0 && hero.CurrentHealth < hero.MaxHealth && healthpercent >= info.profile.healLowerBound && healthpercent <= info.profile.healUpperBound)
        {
            var spell = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(info.spell, info.caster);
            Hero.HealthModifierData healthMods = info.caster.GetFinalHeal(spell, hero);

            healthDelta += healthMods.Delta;
            return (float)(healthDelta + hero.CurrentHealth) / hero.MaxHealth;
        }

        return 0;
    }

    /// <summary>
    /// Scores the missing health fraction, so weaker allies are hidden first. An ally already in
    /// stealth scores 0.
    /// </summary>
    private float EvaluateStealth(AbilityInfo info, Hero hero)
    {
        if (!hero.IsStealth() && hero.CurrentHealth > 0)
        {
            return 1f - (float)hero.CurrentHealth / hero.MaxHealth;
        }
        return 0;
    }

    /// <summary>
    /// Averages the target's health fraction with its attack relative to the highest attack among
    /// targetable allies, then divides by 1 plus existing AttackUp stacks. For example, 0.8 health
    /// with attack 50 of a top 100 gives 0.65, and one existing stack halves it to 0.325. If no
    /// ally has attack above 0, only the health fraction is used.
    /// </summary>
    private float EvaluateAttackUp(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            int findmax_attack = 0;

            var targets = MyHeroes(info);
            foreach (var _hero in targets)
            {
                if (_hero.Attack > findmax_attack)
                    findmax_attack = _hero.Attack;
            }

            if (findmax_attack > 0)
            {
                score += (float)hero.Attack / findmax_attack;
                score /= 2f;
            }

            float count = 1 + hero.StatusCount(BaseCastable.Status.AttackUp);
            score /= count;

            return score;
        }

        return 0;
    }

    /// <summary>
    /// Mirror of EvaluateAttackUp for enemies. The attack comparison runs over targetable
    /// opponents, and the damping uses existing AttackDown stacks.
    /// </summary>
    private float EvaluateAttackDown(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            int findmax_attack = 0;

            var targets = OppHeroes(info);
            foreach (var _hero in targets)
            {
                if (_hero.Attack > findmax_attack)
                    findmax_attack = _hero.Attack;
            }

            if (findmax_attack > 0)
            {
                score += (float)hero.Attack / findmax_attack;
                score /= 2f;
            }

            float count = 1 + hero.StatusCount(BaseCastable.Status.AttackDown);
            score /= count;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Averages health fraction with defense relative to the highest defense among targetable
    /// opponents, then divides by 1 plus existing DefenseDown stacks.
    /// </summary>
    private float EvaluateDefenseDown(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            int findmax = 0;

            var targets = OppHeroes(info);
            foreach (var _hero in targets)
            {
                if (_hero.Defense > findmax)
                    findmax = _hero.Defense;
            }

            if (findmax > 0)
            {
                score += (float)hero.Defense / findmax;
                score /= 2f;
            }

            float count = 1 + hero.StatusCount(BaseCastable.Status.DefenseDown);
            score /= count;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Ally version of EvaluateDefenseDown. It compares defense among targetable allies and is
    /// damped by DefenseUp stacks.
    /// </summary>
    private float EvaluateDefenseUp(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            int findmax = 0;

            var targets = MyHeroes(info);
            foreach (var _hero in targets)
            {
                if (_hero.Defense > findmax)
                    findmax = _hero.Defense;
            }

            if (findmax > 0)
            {
                score += (float)hero.Defense / findmax;
                score /= 2f;
            }

            float count = 1 + hero.StatusCount(BaseCastable.Status.DefenseUp);
            score /= count;

            return score;
        }
        return 0;
    }

    
    /// <summary>
    /// Scores 1.5 minus the health fraction, so even a full-health ally scores 0.5 and a
    /// half-health ally scores 1.0. The score is then divided by 1 plus existing EvasionUp stacks.
    /// </summary>
    private float EvaluateEvasionUp(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = 1.5f - (float)hero.CurrentHealth / hero.MaxHealth;
            float count = 1 + hero.StatusCount(BaseCastable.Status.EvasionUp);
            score /= count;

            return score;
        }
        return 0;
    }


    // Note this Aim is NOT same as AimUp in-game. This is heuristics.
    private float EvaluateAimUp(AbilityInfo info, Hero hero)
    {
        // Scores the health fraction, damped by existing AimUp stacks, so healthier allies are
        // buffed first.
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            float count = 1 + hero.StatusCount(BaseCastable.Status.AimUp);
            score /= count;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Health fraction of the enemy divided by 1 plus its AimDown stacks.
    /// </summary>
    private float EvaluateAimDown(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            float count = 1 + hero.StatusCount(BaseCastable.Status.AimDown);
            score /= count;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Health fraction divided by 1 plus existing SpeedUp stacks.
    /// </summary>
    private float EvaluateSpeedUp(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            float count = 1 + hero.StatusCount(BaseCastable.Status.SpeedUp);
            score /= count;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Health fraction divided by 1 plus existing SpeedDown stacks.
    /// </summary>
    private float EvaluateSpeedDown(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            float count = 1 + hero.StatusCount(BaseCastable.Status.SpeedDown);
            score /= count;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Averages missing health with missing readiness, taking CurrentReady on a scale of 100. For
    /// example, half health with a ready of 40 gives (0.5 + 0.6) / 2 = 0.55.
    /// </summary>
    private float EvaluateReadyUp(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = 1f - (float)hero.CurrentHealth / hero.MaxHealth;
            score += (1f - hero.CurrentReady / 100f);
            score /= 2f;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Inverse of EvaluateReadyUp: it averages health fraction with the readiness already built up,
    /// so healthy enemies close to acting score highest.
    /// </summary>
    private float EvaluateReadyDown(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            score += (hero.CurrentReady / 100f);
            score /= 2f;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Scores the health fraction only, with no damping for existing effects.
    /// </summary>
    private float EvaluateSkillDown(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            return score;
        }
        return 0;
    }

    /// <summary>
    /// Ratio of the target team's energy to the caster team's energy. For example, 6 against 3
    /// scores 2, so the score rises when the enemy has more to take.
    /// </summary>
    private float EvaluateStealEnergyOnOpp(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            return (float)hero.CurrentTeam.Energy / info.currentTeam.Energy;
        }
        return 0;
    }

    /// <summary>
    /// Ratio of the ally's team energy to the other team's energy, computed for each living ally.
    /// </summary>
    private float EvaluateStealEnergyOnMy(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            var oppTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(info.currentTeam);
            return (float)hero.CurrentTeam.Energy / oppTeam.Energy;
        }
        return 0;
    }

    /// <summary>
    /// Divides a random value from 1 to 3 by the ally's team energy, so the score falls as the team
    /// holds more energy.
    /// </summary>
    private float EvaluateCastEnergy(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            // heuristics for now.
            return UnityEngine.Random.Range(1f, 3f) / hero.CurrentTeam.Energy;
        }
        return 0;
    }

    /// <summary>
    /// Each current buff on the enemy adds one third, so three buffs score 1.
    /// </summary>
    private float EvaluateStealBuff(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            return hero.CurrentBuffs.Count / 3f;
        }
        return 0;
    }

    /// <summary>
    /// Only an enemy with at least one buff scores, and it scores its health fraction.
    /// </summary>
    private float EvaluateRemoveBuff(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentBuffs.Count > 0 && hero.CurrentHealth > 0)
        {
            return (float)hero.CurrentHealth / hero.MaxHealth;
        }
        return 0;
    }

    /// <summary>
    /// Only a hero with at least one debuff scores, and it scores its health fraction. The optional
    /// predicate must also pass.
    /// </summary>
    private float EvaluateRemoveDebuff(AbilityInfo info, Hero hero, EvaluateBoolDelegate callback = null)
    {
        if (hero.CurrentDebuffs.Count > 0 && hero.CurrentHealth > 0)
        {
            if(callback == null || callback(info, hero))
                return (float)hero.CurrentHealth / hero.MaxHealth;
        }
        return 0;
    }

    /// <summary>
    /// Scores 0 if the hero has no living teammate or if anyone on its team already taunts.
    /// Otherwise it scores the health fraction plus 0.5 each for Shield and DefenseUp. For example,
    /// a full-health ally with a shield scores 1.5.
    /// </summary>
    public float EvaluateTaunt(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0 && !hero.IsTaunt())
        {
            if (!hero.CurrentTeam.Heroes.ToList().Exists(x => x.CurrentHealth > 0 && x != hero))
                return 0;

            if (hero.CurrentTeam.Heroes.ToList().Exists(x => x.IsTaunt()))
                return 0;

            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            score += hero.HasStatus(BaseCastable.Status.Shield) ? 0.5f : 0;
            score += hero.HasStatus(BaseCastable.Status.DefenseUp) ? 0.5f : 0;

            return score;
        }
        return 0;
    }

    private float EvaluateStun(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0 && !hero.IsStun())
        {
            return (float)hero.CurrentHealth / hero.MaxHealth;
        }
        return 0;
    }

    private float EvaluateConfuse(AbilityInfo info, Hero hero)
    {
        // The confuse score is twice the damage score this spell gets from EvaluateSingleDD
        // against the same target.
        float healthpercent = EvaluateSingleDD(info, hero);
        return healthpercent * 2f;
    }

    /// <summary>
    /// Scores the missing health fraction plus a flat bonus: 1 if one of the hero's buffs carries
    /// Taunt, otherwise 0.5. A full-health taunter scores 1, and a dead hero scores 0.
    /// </summary>
    private float EvaluateShield(AbilityInfo info, Hero hero)
    {
        float score = 0;

        if (hero.CurrentHealth > 0)
        {
            score = (hero.MaxHealth - hero.CurrentHealth);
            score /= hero.MaxHealth;

            if(hero.CurrentBuffs.Exists(x => x.HasStatus(BaseCastable.Status.Taunt)))
            {
                score += 1;
            }
            else
            {
                score += 0.5f;
            }
        }

        return score;
    }

    /// <summary>
    /// Averages health fraction with attack plus aim relative to the highest attack plus aim among
    /// targetable opponents, then divides by 1 plus existing Blind stacks.
    /// </summary>
    private float EvaluateBlind(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            int findmax_attack = 0;

            var targets = OppHeroes(info);
            foreach (var _hero in targets)
            {
                if (_hero.Attack + _hero.Aim > findmax_attack)
                    findmax_attack = _hero.Attack + _hero.Aim;
            }

            if (findmax_attack > 0)
            {
                score += (float)(hero.Attack + hero.Aim) / findmax_attack;
                score /= 2f;
            }

            float count = 1 + hero.StatusCount(BaseCastable.Status.Blind);
            score /= count;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Health fraction, or 0 when the ally already has cover.
    /// </summary>
    private float EvaluateCover(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0 && !hero.IsCover())
        {
            return (float)hero.CurrentHealth / hero.MaxHealth;
        }
        return 0;
    }

    /// <summary>
    /// Missing health fraction, or 0 when the ally already reflects.
    /// </summary>
    private float EvaluateReflect(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0 && !hero.IsReflect())
        {
            return 1f - (float)hero.CurrentHealth / hero.MaxHealth;
        }
        return 0;
    }

    /// <summary>
    /// Adds three quarters of the health fraction to the target team's energy divided by 12, capped
    /// at 0.5. For example, a full-health enemy with 3 energy scores 0.75 + 0.25 = 1.0.
    /// </summary>
    private float EvaluateSilence(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0 && !hero.IsSilence())
        {
            float teamenergy = hero.CurrentTeam.Energy / 12f; //heuristics
            if (teamenergy > 0.5f) teamenergy = 0.5f;
            return (float)hero.CurrentHealth / hero.MaxHealth * 0.75f + teamenergy;
        }
        return 0;
    }

    /// <summary>
    /// Health fraction, or 0 when the enemy is already asleep.
    /// </summary>
    private float EvaluateSleep(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0 && !hero.IsSleep())
        {
            return (float)hero.CurrentHealth / hero.MaxHealth;
        }
        return 0;
    }

    /// <summary>
    /// Health fraction divided by 1 plus existing Fatigue stacks.
    /// </summary>
    private float EvaluateFatigue(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            float count = 1 + hero.StatusCount(BaseCastable.Status.Fatigue);
            score /= count;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Health fraction divided by 1 plus existing Hyper stacks. The same scorer is used for
    /// friendly and hostile Hyper spells.
    /// </summary>
    private float EvaluateHyper(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0)
        {
            float score = (float)hero.CurrentHealth / hero.MaxHealth;
            float count = 1 + hero.StatusCount(BaseCastable.Status.Hyper);
            score /= count;

            return score;
        }
        return 0;
    }

    /// <summary>
    /// Missing health fraction plus 0.3 per current debuff, or 0 if the enemy is already isolated.
    /// For example, 40% health with two debuffs scores 0.6 + 0.6 = 1.2.
    /// </summary>
    private float EvaluateIsolate(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0 && !hero.IsIsolate())
        {
            float score = 1f - (float)hero.CurrentHealth / hero.MaxHealth;
            score += hero.CurrentDebuffs.Count * 0.3f;
            return score;
        }
        return 0;
    }

    /// <summary>
    /// Health fraction, or 0 when the ally already has the critical effect.
    /// </summary>
    private float EvaluateCritical(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0 && !hero.IsCritical())
        {
            return (float)hero.CurrentHealth / hero.MaxHealth;
        }
        return 0;
    }

    /// <summary>
    /// Missing health fraction, or 0 when the ally is already guarded.
    /// </summary>
    private float EvaluateGuardian(AbilityInfo info, Hero hero)
    {
        if (hero.CurrentHealth > 0 && !hero.IsGuardian())
        {
            return 1f - (float)hero.CurrentHealth / hero.MaxHealth;
        }
        return 0;
    }

    /// <summary>
    /// Scores 0 if the ally already has this immunity or has the opposite one, melee or range.
    /// Otherwise it scores the ally's health fraction.
    /// </summary>
    private float EvaluateImmune(AbilityInfo info, Hero hero, BaseCastable.Status status)
    {
        if (hero.CurrentHealth > 0 && !hero.HasStatus(status))
        {
            if ((status == BaseCastable.Status.ImmuneMelee && hero.HasStatus(BaseCastable.Status.ImmuneRange)) ||
                (status == BaseCastable.Status.ImmuneRange && hero.HasStatus(BaseCastable.Status.ImmuneMelee)))
                return 0f;

            return (float)hero.CurrentHealth / hero.MaxHealth;
        }
        return 0;
    }
}
