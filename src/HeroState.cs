/*
 * Holds one hero's changing combat state (health, a readiness value and three lists of effects)
 * and turns a cast into damage, heal and over-time results by passing running values through every
 * effect's hooks. An attack goes through GetFinalAttacks, which gathers caster-side bonuses once
 * in GetFinalAttackCaster and then runs GetFinalAttackTarget for each living target. That
 * per-target step may split damage with a protector found by CheckAttackRedirect, then applies the
 * target's effects, crit, hit checks and faction, and finishes with GetAdjustFinalDamage. Effects
 * are always visited in the order passives, buffs, debuffs. Tuning values are read from
 * GeneralDataManager as strings and parsed with the invariant culture on every call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class HeroState
{
	/// <summary>
	/// The Hero whose aim and crit stats feed GetFinalAttacks and GetFinalHeal. The default
	/// constructor leaves it null, so it must be assigned before either of those is called.
	/// </summary>
	public Hero hero;

	private float _CurrentReady;

	public int CurrentHealth { get; set; }

	/// <summary>
	/// Readiness is clamped on every write, so assigning 130 stores 100 and assigning -5 stores 0.
	/// </summary>
	public float CurrentReady
	{
		get
		{
			return _CurrentReady;
		}
		set
		{
			_CurrentReady = Mathf.Clamp(value, 0f, 100f);
		}
	}

	public List<BaseEffect> CurrentBuffs { get; private set; }

	public List<BaseEffect> CurrentDebuffs { get; private set; }

	public List<BaseEffect> PassiveBuffs { get; private set; }

	/// <summary>
	/// Starts with empty effect lists, null hero and zero health and readiness.
	/// </summary>
	public HeroState()
	{
		CurrentBuffs = new List<BaseEffect>();
		CurrentDebuffs = new List<BaseEffect>();
		PassiveBuffs = new List<BaseEffect>();
	}

	/// <summary>
	/// The copy shares the same Hero reference but builds new lists, each filled with the Clone
	/// result of the source's effects.
	/// </summary>
	public HeroState(HeroState state)
	{
		hero = state.hero;
		CurrentHealth = state.CurrentHealth;
		CurrentReady = state.CurrentReady;
		CurrentBuffs = new List<BaseEffect>();
		foreach (BaseEffect buff in state.CurrentBuffs)
		{
			CurrentBuffs.Add((BaseEffect)buff.Clone());
		}
		CurrentDebuffs = new List<BaseEffect>();
		foreach (BaseEffect debuff in state.CurrentDebuffs)
		{
			CurrentDebuffs.Add((BaseEffect)debuff.Clone());
		}
		PassiveBuffs = new List<BaseEffect>();
		foreach (BaseEffect passive in state.PassiveBuffs)
		{
			PassiveBuffs.Add((BaseEffect)passive.Clone());
		}
	}

	/// <summary>
	/// Single-target form: wraps the target in a one-item list, so the result follows the same
	/// rules as GetFinalAttacks.
	/// </summary>
	public Dictionary<Hero, Hero.HealthModifierData> GetFinalAttack(BaseCastable castSpell, Hero target, float extraDamage = 0f, float chance = 1f, bool useDefense = false, float customCritTo = -1f, float customDamage = 0f)
	{
		List<Hero> targets = new List<Hero> { target };
		return GetFinalAttacks(castSpell, targets, extraDamage, chance, useDefense, customCritTo, customDamage);
	}

	/// <summary>
	/// The result is keyed by each hero that receives damage. Targets at or below zero health are
	/// skipped and never appear, while a redirect can add a protector as an extra key. A
	/// customCritTo of zero or more replaces the crit floor gathered from effects; the default of
	/// -1 keeps that floor.
	/// </summary>
	public Dictionary<Hero, Hero.HealthModifierData> GetFinalAttacks(BaseCastable castSpell, List<Hero> targets, float extraDamage = 0f, float chance = 1f, bool useDefense = false, float customCritTo = -1f, float customDamage = 0f)
	{
		Dictionary<Hero, Hero.HealthModifierData> results = new Dictionary<Hero, Hero.HealthModifierData>();
		float aim = hero.HeroData.DisplayAim(hero.DuelProfile.HeroProfile);
		float aimMod = 0f;
		float critMod = 0f;
		float critTo = 0f;
		// Caster-side totals are computed once for the whole list, so every target shares the same
		// variance roll and base multiplier.
		float attackMultiplier = GetFinalAttackCaster(castSpell, ref extraDamage, ref aimMod, ref critMod, ref critTo, useDefense);
		if (customCritTo >= 0f)
		{
			critTo = customCritTo;
		}
		for (int i = 0; i < targets.Count; i++)
		{
			Hero target = targets[i];
			if (target.CurrentHealth <= 0)
			{
				continue;
			}
			GetFinalAttackTarget(castSpell, target, attackMultiplier, extraDamage, aim, aimMod, critMod, critTo, results, chance, useDefense, customDamage);
		}
		return results;
	}

	/// <summary>
	/// Returns the caster's attack multiplier: the sum of all effect attack bonuses (or defense
	/// bonuses when useDefense is set), plus a variance roll, plus AttackModifier. For example,
	/// AttackModifier 1, buffs +0.2 and a roll of +0.03 give 1.23. Extra damage, aim, crit and the
	/// crit floor are accumulated into the caller's variables. SetCritBuff and SetCritDebuff write
	/// the same critTo, so a later effect can replace an earlier one's value.
	/// </summary>
	private float GetFinalAttackCaster(BaseCastable castSpell, ref float extraDamage, ref float aimMod, ref float critMod, ref float critTo, bool useDefense)
	{
		float bonus = 0f;
		for (int i = 0; i < PassiveBuffs.Count; i++)
		{
			BaseEffect passive = PassiveBuffs[i];
			if (!useDefense)
			{
				passive.AddBonusAttack(castSpell, ref bonus);
			}
			else
			{
				passive.AddBonusDefense(castSpell, ref bonus);
			}
			passive.AddBonusExtraDamage(castSpell, ref extraDamage);
			passive.AddBonusAim(castSpell, ref aimMod);
			passive.AddBonusCrit(castSpell, ref critMod);
			passive.SetCritBuff(castSpell, ref critTo);
			passive.SetCritDebuff(castSpell, ref critTo);
		}
		for (int j = 0; j < CurrentBuffs.Count; j++)
		{
			BaseEffect buff = CurrentBuffs[j];
			if (!useDefense)
			{
				buff.AddBonusAttack(castSpell, ref bonus);
			}
			else
			{
				buff.AddBonusDefense(castSpell, ref bonus);
			}
			buff.AddBonusExtraDamage(castSpell, ref extraDamage);
			buff.AddBonusAim(castSpell, ref aimMod);
			buff.AddBonusCrit(castSpell, ref critMod);
			buff.SetCritBuff(castSpell, ref critTo);
			buff.SetCritDebuff(castSpell, ref critTo);
		}
		for (int k = 0; k < CurrentDebuffs.Count; k++)
		{
			BaseEffect debuff = CurrentDebuffs[k];
			if (!useDefense)
			{
				debuff.AddBonusAttack(castSpell, ref bonus);
			}
			else
			{
				debuff.AddBonusDefense(castSpell, ref bonus);
			}
			debuff.AddBonusExtraDamage(castSpell, ref extraDamage);
			debuff.AddBonusAim(castSpell, ref aimMod);
			debuff.AddBonusCrit(castSpell, ref critMod);
			debuff.SetCritBuff(castSpell, ref critTo);
			debuff.SetCritDebuff(castSpell, ref critTo);
		}
		// The roll is uniform in [-variance, variance] and is zero when variance is disabled, so
		// the multiplier is then exactly bonus plus AttackModifier.
		float variance = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("HealthModifyVariance"), CultureInfo.InvariantCulture);
		float varianceRoll = ((!BanditsSingleton<DuelManager>.Instance.EnableVariance) ? 0f : UnityEngine.Random.Range(-variance, variance));
		bonus += varianceRoll;
		return bonus + float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("AttackModifier"), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Searches the original target's effects for one that diverts the attack. The first hook
	/// returning true wins, and that effect is returned so the caller can read its ratio. It
	/// returns null when no effect claims the attack.
	/// </summary>
	private BaseEffect CheckAttackRedirect(BaseCastable castSpell, Hero origTarget, ref Hero newTarget)
	{
		for (int i = 0; i < origTarget.PassiveBuffs.Count; i++)
		{
			BaseEffect passive = origTarget.PassiveBuffs[i];
			if (passive.OnPreAttackFromOtherTeam(castSpell, ref newTarget))
			{
				return passive;
			}
		}
		for (int j = 0; j < origTarget.CurrentBuffs.Count; j++)
		{
			BaseEffect buff = origTarget.CurrentBuffs[j];
			if (buff.OnPreAttackFromOtherTeam(castSpell, ref newTarget))
			{
				return buff;
			}
		}
		for (int k = 0; k < origTarget.CurrentDebuffs.Count; k++)
		{
			BaseEffect debuff = origTarget.CurrentDebuffs[k];
			if (debuff.OnPreAttackFromOtherTeam(castSpell, ref newTarget))
			{
				return debuff;
			}
		}
		return null;
	}

	/// <summary>
	/// Lets the target's effects rewrite the final damage in place. The first hook that returns
	/// true ends the whole scan, so no later effect, in any of the three lists, adjusts the value.
	/// </summary>
	private void GetAdjustFinalDamage(BaseCastable castSpell, Hero target, ref float attack)
	{
		for (int i = 0; i < target.PassiveBuffs.Count; i++)
		{
			BaseEffect passive = target.PassiveBuffs[i];
			if (passive.AdjustFinalDamage(castSpell, ref attack))
			{
				return;
			}
		}
		for (int j = 0; j < target.CurrentBuffs.Count; j++)
		{
			BaseEffect buff = target.CurrentBuffs[j];
			if (buff.AdjustFinalDamage(castSpell, ref attack))
			{
				return;
			}
		}
		for (int k = 0; k < target.CurrentDebuffs.Count; k++)
		{
			BaseEffect debuff = target.CurrentDebuffs[k];
			if (debuff.AdjustFinalDamage(castSpell, ref attack))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Each entry in redirectModifiers is added to the spell's damage coefficient. Without a
	/// redirect only the original target is present, with 0. With ratio r, the protector gets
	/// -(1-r) and the original -r. For example, with r = 0.7 and spell damage 1, the original takes
	/// a 0.3 coefficient and the protector 0.7.
	/// </summary>
	private void GetFinalAttackTarget(BaseCastable castSpell, Hero origTarget, float attackMultiplier, float extraDamage, float aim, float aimMod, float critMod, float critTo, Dictionary<Hero, Hero.HealthModifierData> datas, float chance, bool useDefense, float customDamage = 0f)
	{
		Dictionary<Hero, float> redirectModifiers = new Dictionary<Hero, float>();
		redirectModifiers[origTarget] = 0f;
		Hero newTarget = null;
		BaseEffect redirect = CheckAttackRedirect(castSpell, origTarget, ref newTarget);
		if (newTarget != null)
		{
			// The ratio comes from the effect that claimed the redirect.
			float ratio = redirect.spellData.GetParam(CharacterDataManager.SpellParam.ratio);
			redirectModifiers[newTarget] = -(1f - ratio);
			redirectModifiers[origTarget] = -ratio;
		}
		foreach (KeyValuePair<Hero, float> item in redirectModifiers)
		{
			// Per-target copies keep one target's bonuses from carrying into the next entry.
			float targetExtraDamage = extraDamage;
			for (int i = 0; i < PassiveBuffs.Count; i++)
			{
				BaseEffect passive = PassiveBuffs[i];
				passive.AddBonusExtraDamagePerTarget(castSpell, ref targetExtraDamage, item.Key);
			}
			for (int j = 0; j < CurrentBuffs.Count; j++)
			{
				BaseEffect buff = CurrentBuffs[j];
				buff.AddBonusExtraDamagePerTarget(castSpell, ref targetExtraDamage, item.Key);
			}
			for (int k = 0; k < CurrentDebuffs.Count; k++)
			{
				BaseEffect debuff = CurrentDebuffs[k];
				debuff.AddBonusExtraDamagePerTarget(castSpell, ref targetExtraDamage, item.Key);
			}
			float multiplier = attackMultiplier;
			float targetAimMod = aimMod;
			float targetCritMod = critMod;
			float targetCritTo = critTo;
			float damage = 0f;
			float factionBonus = 0f;
			Hero.HealthModifierType healthModifierType = Hero.HealthModifierType.None;
			// The target's effects add to a copy of DefenseModifier. The unmodified value is kept
			// for the strength baseline below.
			float defenseModifier = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DefenseModifier"), CultureInfo.InvariantCulture);
			float targetDefenseModifier = defenseModifier;
			for (int l = 0; l < item.Key.PassiveBuffs.Count; l++)
			{
				BaseEffect targetPassive = item.Key.PassiveBuffs[l];
				targetPassive.AddBonusDefense(castSpell, ref targetDefenseModifier);
				targetPassive.AddBonusReduceDamage(castSpell, ref targetExtraDamage);
				targetPassive.AddBonusAim(castSpell, ref targetAimMod);
				targetPassive.AddBonusCrit(castSpell, ref targetCritMod);
			}
			for (int m = 0; m < item.Key.CurrentBuffs.Count; m++)
			{
				BaseEffect targetBuff = item.Key.CurrentBuffs[m];
				targetBuff.AddBonusDefense(castSpell, ref targetDefenseModifier);
				targetBuff.AddBonusReduceDamage(castSpell, ref targetExtraDamage);
				targetBuff.AddBonusAim(castSpell, ref targetAimMod);
				targetBuff.AddBonusCrit(castSpell, ref targetCritMod);
			}
			for (int n = 0; n < item.Key.CurrentDebuffs.Count; n++)
			{
				BaseEffect targetDebuff = item.Key.CurrentDebuffs[n];
				targetDebuff.AddBonusDefense(castSpell, ref targetDefenseModifier);
				targetDebuff.AddBonusReduceDamage(castSpell, ref targetExtraDamage);
				targetDebuff.AddBonusAim(castSpell, ref targetAimMod);
				targetDebuff.AddBonusCrit(castSpell, ref targetCritMod);
			}
			// AimToCrit returns a percentage, so dividing by 100 gives a probability. The crit
			// modifier is then added, and the result is raised to the crit floor. For example, 20
			// becomes 0.2, plus 0.1 gives 0.3, and a floor of 0.5 lifts it to 0.5.
			float critChance = CharacterDataManager.HeroData.AimToCrit(aim * (1f + targetAimMod), castSpell.spellCaster.DuelProfile.HeroProfile) / 100f;
			critChance += targetCritMod;
			if (critChance < targetCritTo)
			{
				critChance = targetCritTo;
			}
			// A caster never crits on itself.
			if (BanditsSingleton<DuelManager>.Instance.EnableCritical && castSpell.spellCaster != item.Key && GeneralUtils.IsInRandomRange(0f, 1f, critChance))
			{
				multiplier += float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("CriticalBoost"), CultureInfo.InvariantCulture);
				healthModifierType = Hero.HealthModifierType.Critical;
			}
			// A miss restores the multiplier, dropping any crit boost. Damage is still computed;
			// only the type marks the miss.
			if (!castSpell.IsCastHit(castSpell.spellCaster, item.Key, chance))
			{
				multiplier = attackMultiplier;
				healthModifierType = Hero.HealthModifierType.Miss;
			}
			else if (newTarget != null && item.Key != newTarget)
			{
				// Under a redirect the original target also loses any crit. If the protector is
				// not hit, the original is recorded as missed on the cast; otherwise it is marked
				// Protected.
				multiplier = attackMultiplier;
				if (!castSpell.IsCastHit(castSpell.spellCaster, newTarget, 1f))
				{
					castSpell.SetCastHit(item.Key, BaseCastable.AccuracyState.Miss);
					healthModifierType = Hero.HealthModifierType.Miss;
				}
				else
				{
					healthModifierType = Hero.HealthModifierType.Protected;
				}
			}
			// Faction table values are multipliers, so 1.25 adds +0.25 to the coefficient. When
			// the target's faction is absent, the bonus stays 0.
			CharacterDataManager.Faction targetFaction = item.Key.HeroData.ClassData.Faction;
			CharacterDataManager.FactionData factionData = castSpell.spellCaster.HeroData.ClassData.FactionData;
			if (factionData.AttackModifiers.ContainsKey(targetFaction))
			{
				factionBonus = factionData.AttackModifiers[targetFaction] - 1f;
			}
			int casterStat = (useDefense ? castSpell.spellCaster.Defense : castSpell.spellCaster.Attack);
			// For example, multiplier 1.2, Attack 100, defense modifier 0.5 and Defense 40 give
			// 120 - 20 = 100. A coefficient of 1 + 0.1 + 0.25 + 0 then gives 135.
			damage = multiplier * casterStat - targetDefenseModifier * item.Key.Defense;
			float spellDamage = ((customDamage > 0f) ? customDamage : castSpell.spellData.GetParam(CharacterDataManager.SpellParam.damage));
			damage *= spellDamage + targetExtraDamage + factionBonus + redirectModifiers[item.Key];
			GetAdjustFinalDamage(castSpell, item.Key, ref damage);
			// Any non-positive result, including one produced by GetAdjustFinalDamage, becomes 1,
			// so a hit always deals at least 1.
			if (damage <= 0f)
			{
				damage = 1f;
			}
			// Strength is the ratio of final damage to a baseline built with the unmodified
			// DefenseModifier and only the redirect modifier as its coefficient. A non-positive
			// baseline leaves strength at 1.
			float baseDamage = multiplier * casterStat - defenseModifier * item.Key.Defense;
			baseDamage *= redirectModifiers[item.Key];
			float strength = 1f;
			if (baseDamage > 0f)
			{
				strength = damage / baseDamage;
			}
			// Damage is stored negated and truncated toward zero, so 135.7 becomes -135. The
			// protector is attached only when the type is Protected. A hero appearing again
			// overwrites its earlier entry.
			Hero.HealthModifierData data = new Hero.HealthModifierData(item.Key, (int)(-damage), Hero.HealthModifier.DirectDamage, healthModifierType, strength, factionBonus, (healthModifierType != Hero.HealthModifierType.Protected) ? null : newTarget);
			datas[item.Key] = data;
		}
	}

	/// <summary>
	/// Damage over time uses no effect hooks, crit or hit check. Its variance roll is centred on 0
	/// and added to AttackModifier. For example, Attack 100 × (0 + 1) minus Defense 40 × 0.5 gives
	/// 80, and a dot parameter of 0.3 gives -24.
	/// </summary>
	public Hero.HealthModifierData GetFinalDoT(BaseCastable castSpell, Hero target, bool removeCharge = true)
	{
		float variance = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("HealthModifyVariance"), CultureInfo.InvariantCulture);
		float varianceRoll = ((!BanditsSingleton<DuelManager>.Instance.EnableVariance) ? 0f : UnityEngine.Random.Range(-variance, variance));
		float attack = castSpell.spellCaster.Attack * (varianceRoll + float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("AttackModifier"), CultureInfo.InvariantCulture));
		float defense = target.Defense * float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DefenseModifier"), CultureInfo.InvariantCulture);
		float damage = attack - defense;
		damage *= castSpell.spellData.GetParam(CharacterDataManager.SpellParam.dot);
		if (damage <= 0f)
		{
			damage = 1f;
		}
		return new Hero.HealthModifierData(target, (int)(-damage), Hero.HealthModifier.DamageOverTime, Hero.HealthModifierType.None, 1f, 0f, null);
	}

	/// <summary>
	/// The heal roll is centred on 1 rather than 0. Crit uses this hero's Crit percentage, while
	/// the amount uses the spell caster's Attack. Caster heal-deal hooks run first, then the
	/// target's heal-receive hooks, which are skipped for a null target.
	/// </summary>
	public Hero.HealthModifierData GetFinalHeal(BaseCastable castSpell, Hero target)
	{
		float variance = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("HealthModifyVariance"), CultureInfo.InvariantCulture);
		float varianceRoll = ((!BanditsSingleton<DuelManager>.Instance.EnableVariance) ? 1f : UnityEngine.Random.Range(1f - variance, 1f + variance));
		float healMultiplier = varianceRoll;
		Hero.HealthModifierType healthModifierType = Hero.HealthModifierType.None;
		if (BanditsSingleton<DuelManager>.Instance.EnableCritical && GeneralUtils.IsInRandomRange(0f, 1f, hero.Crit / 100f))
		{
			healMultiplier += float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("CriticalBoost"), CultureInfo.InvariantCulture);
			healthModifierType = Hero.HealthModifierType.Critical;
		}
		for (int i = 0; i < PassiveBuffs.Count; i++)
		{
			BaseEffect passive = PassiveBuffs[i];
			passive.AddBonusHealDeal(castSpell, ref healMultiplier);
		}
		for (int j = 0; j < CurrentBuffs.Count; j++)
		{
			BaseEffect buff = CurrentBuffs[j];
			buff.AddBonusHealDeal(castSpell, ref healMultiplier);
		}
		for (int k = 0; k < CurrentDebuffs.Count; k++)
		{
			BaseEffect debuff = CurrentDebuffs[k];
			debuff.AddBonusHealDeal(castSpell, ref healMultiplier);
		}
		if (target != null)
		{
			for (int l = 0; l < target.PassiveBuffs.Count; l++)
			{
				BaseEffect targetPassive = target.PassiveBuffs[l];
				targetPassive.AddBonusHealReceive(castSpell, ref healMultiplier);
			}
			for (int m = 0; m < target.CurrentBuffs.Count; m++)
			{
				BaseEffect targetBuff = target.CurrentBuffs[m];
				targetBuff.AddBonusHealReceive(castSpell, ref healMultiplier);
			}
			for (int n = 0; n < target.CurrentDebuffs.Count; n++)
			{
				BaseEffect targetDebuff = target.CurrentDebuffs[n];
				targetDebuff.AddBonusHealReceive(castSpell, ref healMultiplier);
			}
		}
		// For example, heal parameter 0.5, Attack 100, roll 1, crit boost 0.5 and a +0.1 buff give
		// a multiplier of 1.6 and a heal of 80. The baseline is then 50, so strength is 1.6.
		float heal = castSpell.spellData.GetParam(CharacterDataManager.SpellParam.heal) * castSpell.spellCaster.Attack * healMultiplier;
		if (heal <= 0f)
		{
			heal = 1f;
		}
		float strength = 1f;
		float baseHeal = castSpell.spellData.GetParam(CharacterDataManager.SpellParam.heal) * castSpell.spellCaster.Attack * varianceRoll;
		if (baseHeal > 0f)
		{
			strength = heal / baseHeal;
		}
		return new Hero.HealthModifierData(target, (int)heal, Hero.HealthModifier.Heal, healthModifierType, strength, 0f, null);
	}

	/// <summary>
	/// Healing over time has no crit and no effect hooks: it is the hot parameter × Attack × the
	/// roll, with a floor of 1.
	/// </summary>
	public Hero.HealthModifierData GetFinalHoT(BaseCastable castSpell, Hero target, bool removeCharge = true)
	{
		float variance = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("HealthModifyVariance"), CultureInfo.InvariantCulture);
		float varianceRoll = ((!BanditsSingleton<DuelManager>.Instance.EnableVariance) ? 1f : UnityEngine.Random.Range(1f - variance, 1f + variance));
		float heal = castSpell.spellData.GetParam(CharacterDataManager.SpellParam.hot) * castSpell.spellCaster.Attack * varianceRoll;
		if (heal <= 0f)
		{
			heal = 1f;
		}
		return new Hero.HealthModifierData(target, (int)heal, Hero.HealthModifier.HealOverTime, Hero.HealthModifierType.None, 1f, 0f, null);
	}

	/// <summary>
	/// Starts at 1 and lets every effect change it. Negative results are clamped to 0, but there is
	/// no upper clamp.
	/// </summary>
	public float OnSelectAbility(BaseCastable castSpell)
	{
		float stun = 1f;
		for (int i = 0; i < PassiveBuffs.Count; i++)
		{
			BaseEffect passive = PassiveBuffs[i];
			passive.OnSelectAbility(castSpell, ref stun);
		}
		for (int j = 0; j < CurrentBuffs.Count; j++)
		{
			BaseEffect buff = CurrentBuffs[j];
			buff.OnSelectAbility(castSpell, ref stun);
		}
		for (int k = 0; k < CurrentDebuffs.Count; k++)
		{
			BaseEffect debuff = CurrentDebuffs[k];
			debuff.OnSelectAbility(castSpell, ref stun);
		}
		if (stun < 0f)
		{
			stun = 0f;
		}
		return stun;
	}

	/// <summary>
	/// Only active effects count. It returns true at the first active effect holding the status and
	/// false when none does, including when all three lists are empty.
	/// </summary>
	public bool HasStatus(BaseCastable.Status status)
	{
		for (int i = 0; i < PassiveBuffs.Count; i++)
		{
			BaseEffect passive = PassiveBuffs[i];
			if (passive.IsActive() && passive.HasStatus(status))
			{
				return true;
			}
		}
		for (int j = 0; j < CurrentBuffs.Count; j++)
		{
			BaseEffect buff = CurrentBuffs[j];
			if (buff.IsActive() && buff.HasStatus(status))
			{
				return true;
			}
		}
		for (int k = 0; k < CurrentDebuffs.Count; k++)
		{
			BaseEffect debuff = CurrentDebuffs[k];
			if (debuff.IsActive() && debuff.HasStatus(status))
			{
				return true;
			}
		}
		return false;
	}

	public bool IsStun()
	{
		return HasStatus(BaseCastable.Status.Stun);
	}

	public bool IsConfuse()
	{
		return HasStatus(BaseCastable.Status.Confuse);
	}

	public bool IsStealth()
	{
		return HasStatus(BaseCastable.Status.Stealth);
	}

	public bool IsIsolate()
	{
		return HasStatus(BaseCastable.Status.Isolate);
	}

	public bool IsTaunt()
	{
		return HasStatus(BaseCastable.Status.Taunt);
	}

	/// <summary>
	/// This check is for the DoT status.
	/// </summary>
	public bool IsPoison()
	{
		return HasStatus(BaseCastable.Status.DoT);
	}

	/// <summary>
	/// This check is for the FoxMark status.
	/// </summary>
	public bool IsMark()
	{
		return HasStatus(BaseCastable.Status.FoxMark);
	}

	public bool IsSilence()
	{
		return HasStatus(BaseCastable.Status.Silence);
	}

	public bool IsSleep()
	{
		return HasStatus(BaseCastable.Status.Sleep);
	}

	public bool IsBlind()
	{
		return HasStatus(BaseCastable.Status.Blind);
	}

	public bool IsCover()
	{
		return HasStatus(BaseCastable.Status.Cover);
	}

	public bool IsReflect()
	{
		return HasStatus(BaseCastable.Status.Reflect);
	}

	public bool IsCritical()
	{
		return HasStatus(BaseCastable.Status.Critical);
	}

	public bool IsLockOn()
	{
		return HasStatus(BaseCastable.Status.LockOn);
	}

	public bool IsGuardian()
	{
		return HasStatus(BaseCastable.Status.Guardian);
	}
}
