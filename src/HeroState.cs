using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class HeroState
{
	public Hero hero;

	private float _CurrentReady;

	public int CurrentHealth { get; set; }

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

	public HeroState()
	{
		CurrentBuffs = new List<BaseEffect>();
		CurrentDebuffs = new List<BaseEffect>();
		PassiveBuffs = new List<BaseEffect>();
	}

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

	public Dictionary<Hero, Hero.HealthModifierData> GetFinalAttack(BaseCastable castSpell, Hero target, float extraDamage = 0f, float chance = 1f, bool useDefense = false, float customCritTo = -1f, float customDamage = 0f)
	{
		List<Hero> targets = new List<Hero> { target };
		return GetFinalAttacks(castSpell, targets, extraDamage, chance, useDefense, customCritTo, customDamage);
	}

	public Dictionary<Hero, Hero.HealthModifierData> GetFinalAttacks(BaseCastable castSpell, List<Hero> targets, float extraDamage = 0f, float chance = 1f, bool useDefense = false, float customCritTo = -1f, float customDamage = 0f)
	{
		Dictionary<Hero, Hero.HealthModifierData> obj = new Dictionary<Hero, Hero.HealthModifierData>();
		float aim = hero.HeroData.DisplayAim(hero.DuelProfile.HeroProfile);
		float aimMod = 0f;
		float critMod = 0f;
		float critTo = 0f;
		float logic_attackMultiplier = GetFinalAttackCaster(castSpell, ref extraDamage, ref aimMod, ref critMod, ref critTo, useDefense);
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
			GetFinalAttackTarget(castSpell, target, logic_attackMultiplier, extraDamage, aim, aimMod, critMod, critTo, obj, chance, useDefense, customDamage);
		}
		return obj;
	}

	private float GetFinalAttackCaster(BaseCastable castSpell, ref float extraDamage, ref float aimMod, ref float critMod, ref float critTo, bool useDefense)
	{
		float num = 0f;
		for (int i = 0; i < PassiveBuffs.Count; i++)
		{
			BaseEffect baseEffect = PassiveBuffs[i];
			if (!useDefense)
			{
				baseEffect.AddBonusAttack(castSpell, ref num);
			}
			else
			{
				baseEffect.AddBonusDefense(castSpell, ref num);
			}
			baseEffect.AddBonusExtraDamage(castSpell, ref extraDamage);
			baseEffect.AddBonusAim(castSpell, ref aimMod);
			baseEffect.AddBonusCrit(castSpell, ref critMod);
			baseEffect.SetCritBuff(castSpell, ref critTo);
			baseEffect.SetCritDebuff(castSpell, ref critTo);
		}
		for (int j = 0; j < CurrentBuffs.Count; j++)
		{
			BaseEffect baseEffect2 = CurrentBuffs[j];
			if (!useDefense)
			{
				baseEffect2.AddBonusAttack(castSpell, ref num);
			}
			else
			{
				baseEffect2.AddBonusDefense(castSpell, ref num);
			}
			baseEffect2.AddBonusExtraDamage(castSpell, ref extraDamage);
			baseEffect2.AddBonusAim(castSpell, ref aimMod);
			baseEffect2.AddBonusCrit(castSpell, ref critMod);
			baseEffect2.SetCritBuff(castSpell, ref critTo);
			baseEffect2.SetCritDebuff(castSpell, ref critTo);
		}
		for (int k = 0; k < CurrentDebuffs.Count; k++)
		{
			BaseEffect baseEffect3 = CurrentDebuffs[k];
			if (!useDefense)
			{
				baseEffect3.AddBonusAttack(castSpell, ref num);
			}
			else
			{
				baseEffect3.AddBonusDefense(castSpell, ref num);
			}
			baseEffect3.AddBonusExtraDamage(castSpell, ref extraDamage);
			baseEffect3.AddBonusAim(castSpell, ref aimMod);
			baseEffect3.AddBonusCrit(castSpell, ref critMod);
			baseEffect3.SetCritBuff(castSpell, ref critTo);
			baseEffect3.SetCritDebuff(castSpell, ref critTo);
		}
		float num2 = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("HealthModifyVariance"), CultureInfo.InvariantCulture);
		float num3 = ((!BanditsSingleton<DuelManager>.Instance.EnableVariance) ? 0f : UnityEngine.Random.Range(0f - num2, num2));
		num += num3;
		return num + float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("AttackModifier"), CultureInfo.InvariantCulture);
	}

	private BaseEffect CheckAttackRedirect(BaseCastable castSpell, Hero origTarget, ref Hero newTarget)
	{
		for (int i = 0; i < origTarget.PassiveBuffs.Count; i++)
		{
			BaseEffect baseEffect = origTarget.PassiveBuffs[i];
			if (baseEffect.OnPreAttackFromOtherTeam(castSpell, ref newTarget))
			{
				return baseEffect;
			}
		}
		for (int j = 0; j < origTarget.CurrentBuffs.Count; j++)
		{
			BaseEffect baseEffect2 = origTarget.CurrentBuffs[j];
			if (baseEffect2.OnPreAttackFromOtherTeam(castSpell, ref newTarget))
			{
				return baseEffect2;
			}
		}
		for (int k = 0; k < origTarget.CurrentDebuffs.Count; k++)
		{
			BaseEffect baseEffect3 = origTarget.CurrentDebuffs[k];
			if (baseEffect3.OnPreAttackFromOtherTeam(castSpell, ref newTarget))
			{
				return baseEffect3;
			}
		}
		return null;
	}

	private void GetAdjustFinalDamage(BaseCastable castSpell, Hero target, ref float attack)
	{
		for (int i = 0; i < target.PassiveBuffs.Count; i++)
		{
			BaseEffect baseEffect = target.PassiveBuffs[i];
			if (baseEffect.AdjustFinalDamage(castSpell, ref attack))
			{
				return;
			}
		}
		for (int j = 0; j < target.CurrentBuffs.Count; j++)
		{
			BaseEffect baseEffect2 = target.CurrentBuffs[j];
			if (baseEffect2.AdjustFinalDamage(castSpell, ref attack))
			{
				return;
			}
		}
		for (int k = 0; k < target.CurrentDebuffs.Count; k++)
		{
			BaseEffect baseEffect3 = target.CurrentDebuffs[k];
			if (baseEffect3.AdjustFinalDamage(castSpell, ref attack))
			{
				break;
			}
		}
	}

	private void GetFinalAttackTarget(BaseCastable castSpell, Hero origTarget, float attackMultiplier, float extraDamage, float aim, float aimMod, float critMod, float critTo, Dictionary<Hero, Hero.HealthModifierData> datas, float chance, bool useDefense, float customDamage = 0f)
	{
		Dictionary<Hero, float> dictionary = new Dictionary<Hero, float>();
		dictionary[origTarget] = 0f;
		Hero newTarget = null;
		BaseEffect baseEffect = CheckAttackRedirect(castSpell, origTarget, ref newTarget);
		if (newTarget != null)
		{
			float param = baseEffect.spellData.GetParam(CharacterDataManager.SpellParam.ratio);
			dictionary[newTarget] = 0f - (1f - param);
			dictionary[origTarget] = 0f - param;
		}
		foreach (KeyValuePair<Hero, float> item in dictionary)
		{
			float num = extraDamage;
			for (int i = 0; i < PassiveBuffs.Count; i++)
			{
				BaseEffect baseEffect2 = PassiveBuffs[i];
				baseEffect2.AddBonusExtraDamagePerTarget(castSpell, ref num, item.Key);
			}
			for (int j = 0; j < CurrentBuffs.Count; j++)
			{
				BaseEffect baseEffect3 = CurrentBuffs[j];
				baseEffect3.AddBonusExtraDamagePerTarget(castSpell, ref num, item.Key);
			}
			for (int k = 0; k < CurrentDebuffs.Count; k++)
			{
				BaseEffect baseEffect4 = CurrentDebuffs[k];
				baseEffect4.AddBonusExtraDamagePerTarget(castSpell, ref num, item.Key);
			}
			float num2 = attackMultiplier;
			float num3 = aimMod;
			float num4 = critMod;
			float num5 = critTo;
			float num6 = 0f;
			float num7 = 0f;
			Hero.HealthModifierType healthModifierType = Hero.HealthModifierType.None;
			float num8 = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DefenseModifier"), CultureInfo.InvariantCulture);
			float num9 = num8;
			for (int l = 0; l < item.Key.PassiveBuffs.Count; l++)
			{
				BaseEffect baseEffect5 = item.Key.PassiveBuffs[l];
				baseEffect5.AddBonusDefense(castSpell, ref num9);
				baseEffect5.AddBonusReduceDamage(castSpell, ref num);
				baseEffect5.AddBonusAim(castSpell, ref num3);
				baseEffect5.AddBonusCrit(castSpell, ref num4);
			}
			for (int m = 0; m < item.Key.CurrentBuffs.Count; m++)
			{
				BaseEffect baseEffect6 = item.Key.CurrentBuffs[m];
				baseEffect6.AddBonusDefense(castSpell, ref num9);
				baseEffect6.AddBonusReduceDamage(castSpell, ref num);
				baseEffect6.AddBonusAim(castSpell, ref num3);
				baseEffect6.AddBonusCrit(castSpell, ref num4);
			}
			for (int n = 0; n < item.Key.CurrentDebuffs.Count; n++)
			{
				BaseEffect baseEffect7 = item.Key.CurrentDebuffs[n];
				baseEffect7.AddBonusDefense(castSpell, ref num9);
				baseEffect7.AddBonusReduceDamage(castSpell, ref num);
				baseEffect7.AddBonusAim(castSpell, ref num3);
				baseEffect7.AddBonusCrit(castSpell, ref num4);
			}
			float num10 = CharacterDataManager.HeroData.AimToCrit(aim * (1f + num3), castSpell.spellCaster.DuelProfile.HeroProfile) / 100f;
			num10 += num4;
			if (num10 < num5)
			{
				num10 = num5;
			}
			if (BanditsSingleton<DuelManager>.Instance.EnableCritical && castSpell.spellCaster != item.Key && GeneralUtils.IsInRandomRange(0f, 1f, num10))
			{
				num2 += float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("CriticalBoost"), CultureInfo.InvariantCulture);
				healthModifierType = Hero.HealthModifierType.Critical;
			}
			if (!castSpell.IsCastHit(castSpell.spellCaster, item.Key, chance))
			{
				num2 = attackMultiplier;
				healthModifierType = Hero.HealthModifierType.Miss;
			}
			else if (newTarget != null && item.Key != newTarget)
			{
				num2 = attackMultiplier;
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
			CharacterDataManager.Faction faction = castSpell.spellCaster.HeroData.ClassData.Faction;
			CharacterDataManager.Faction faction2 = item.Key.HeroData.ClassData.Faction;
			CharacterDataManager.FactionData factionData = castSpell.spellCaster.HeroData.ClassData.FactionData;
			if (factionData.AttackModifiers.ContainsKey(faction2))
			{
				num7 = factionData.AttackModifiers[faction2] - 1f;
			}
			int num11 = (useDefense ? castSpell.spellCaster.Defense : castSpell.spellCaster.Attack);
			num6 = num2 * (float)num11 - num9 * (float)item.Key.Defense;
			float num12 = ((customDamage > 0f) ? customDamage : castSpell.spellData.GetParam(CharacterDataManager.SpellParam.damage));
			num6 *= num12 + num + num7 + dictionary[item.Key];
			GetAdjustFinalDamage(castSpell, item.Key, ref num6);
			if (num6 <= 0f)
			{
				num6 = 1f;
			}
			float num13 = num2 * (float)num11 - num8 * (float)item.Key.Defense;
			num13 *= dictionary[item.Key];
			float num14 = 1f;
			if (num13 > 0f)
			{
				num14 = num6 / num13;
			}
			Hero.HealthModifierData value = new Hero.HealthModifierData(item.Key, (int)(0f - num6), Hero.HealthModifier.DirectDamage, healthModifierType, num14, num7, (healthModifierType != Hero.HealthModifierType.Protected) ? null : newTarget);
			datas[item.Key] = value;
		}
	}

	public Hero.HealthModifierData GetFinalDoT(BaseCastable castSpell, Hero target, bool removeCharge = true)
	{
		float num = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("HealthModifyVariance"), CultureInfo.InvariantCulture);
		float num2 = ((!BanditsSingleton<DuelManager>.Instance.EnableVariance) ? 0f : UnityEngine.Random.Range(0f - num, num));
		float num3 = (float)castSpell.spellCaster.Attack * (num2 + float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("AttackModifier"), CultureInfo.InvariantCulture));
		float num4 = (float)target.Defense * float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DefenseModifier"), CultureInfo.InvariantCulture);
		float num5 = num3 - num4;
		num5 *= castSpell.spellData.GetParam(CharacterDataManager.SpellParam.dot);
		if ((double)num5 <= 0.0)
		{
			num5 = 1f;
		}
		return new Hero.HealthModifierData(target, (int)(0f - num5), Hero.HealthModifier.DamageOverTime, Hero.HealthModifierType.None, 1f, 0f, null);
	}

	public Hero.HealthModifierData GetFinalHeal(BaseCastable castSpell, Hero target)
	{
		float num = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("HealthModifyVariance"), CultureInfo.InvariantCulture);
		float num2 = ((!BanditsSingleton<DuelManager>.Instance.EnableVariance) ? 1f : UnityEngine.Random.Range(1f - num, 1f + num));
		float num3 = num2;
		Hero.HealthModifierType healthModifierType = Hero.HealthModifierType.None;
		if (BanditsSingleton<DuelManager>.Instance.EnableCritical && GeneralUtils.IsInRandomRange(0f, 1f, hero.Crit / 100f))
		{
			num3 += float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("CriticalBoost"), CultureInfo.InvariantCulture);
			healthModifierType = Hero.HealthModifierType.Critical;
		}
		for (int i = 0; i < PassiveBuffs.Count; i++)
		{
			BaseEffect baseEffect = PassiveBuffs[i];
			baseEffect.AddBonusHealDeal(castSpell, ref num3);
		}
		for (int j = 0; j < CurrentBuffs.Count; j++)
		{
			BaseEffect baseEffect2 = CurrentBuffs[j];
			baseEffect2.AddBonusHealDeal(castSpell, ref num3);
		}
		for (int k = 0; k < CurrentDebuffs.Count; k++)
		{
			BaseEffect baseEffect3 = CurrentDebuffs[k];
			baseEffect3.AddBonusHealDeal(castSpell, ref num3);
		}
		if (target != null)
		{
			for (int l = 0; l < target.PassiveBuffs.Count; l++)
			{
				BaseEffect baseEffect4 = target.PassiveBuffs[l];
				baseEffect4.AddBonusHealReceive(castSpell, ref num3);
			}
			for (int m = 0; m < target.CurrentBuffs.Count; m++)
			{
				BaseEffect baseEffect5 = target.CurrentBuffs[m];
				baseEffect5.AddBonusHealReceive(castSpell, ref num3);
			}
			for (int n = 0; n < target.CurrentDebuffs.Count; n++)
			{
				BaseEffect baseEffect6 = target.CurrentDebuffs[n];
				baseEffect6.AddBonusHealReceive(castSpell, ref num3);
			}
		}
		float num4 = castSpell.spellData.GetParam(CharacterDataManager.SpellParam.heal) * (float)castSpell.spellCaster.Attack * num3;
		if ((double)num4 <= 0.0)
		{
			num4 = 1f;
		}
		float num5 = 1f;
		float num6 = castSpell.spellData.GetParam(CharacterDataManager.SpellParam.heal) * (float)castSpell.spellCaster.Attack * num2;
		if (num6 > 0f)
		{
			num5 = num4 / num6;
		}
		return new Hero.HealthModifierData(target, (int)num4, Hero.HealthModifier.Heal, healthModifierType, num5, 0f, null);
	}

	public Hero.HealthModifierData GetFinalHoT(BaseCastable castSpell, Hero target, bool removeCharge = true)
	{
		float num = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("HealthModifyVariance"), CultureInfo.InvariantCulture);
		float num2 = ((!BanditsSingleton<DuelManager>.Instance.EnableVariance) ? 1f : UnityEngine.Random.Range(1f - num, 1f + num));
		float num3 = castSpell.spellData.GetParam(CharacterDataManager.SpellParam.hot) * (float)castSpell.spellCaster.Attack * num2;
		if ((double)num3 <= 0.0)
		{
			num3 = 1f;
		}
		return new Hero.HealthModifierData(target, (int)num3, Hero.HealthModifier.HealOverTime, Hero.HealthModifierType.None, 1f, 0f, null);
	}

	public float OnSelectAbility(BaseCastable castSpell)
	{
		float stun = 1f;
		for (int i = 0; i < PassiveBuffs.Count; i++)
		{
			BaseEffect baseEffect = PassiveBuffs[i];
			baseEffect.OnSelectAbility(castSpell, ref stun);
		}
		for (int j = 0; j < CurrentBuffs.Count; j++)
		{
			BaseEffect baseEffect2 = CurrentBuffs[j];
			baseEffect2.OnSelectAbility(castSpell, ref stun);
		}
		for (int k = 0; k < CurrentDebuffs.Count; k++)
		{
			BaseEffect baseEffect3 = CurrentDebuffs[k];
			baseEffect3.OnSelectAbility(castSpell, ref stun);
		}
		if (stun < 0f)
		{
			stun = 0f;
		}
		return stun;
	}

	public bool HasStatus(BaseCastable.Status status)
	{
		for (int i = 0; i < PassiveBuffs.Count; i++)
		{
			BaseEffect baseEffect = PassiveBuffs[i];
			if (baseEffect.IsActive() && baseEffect.HasStatus(status))
			{
				return true;
			}
		}
		for (int j = 0; j < CurrentBuffs.Count; j++)
		{
			BaseEffect baseEffect2 = CurrentBuffs[j];
			if (baseEffect2.IsActive() && baseEffect2.HasStatus(status))
			{
				return true;
			}
		}
		for (int k = 0; k < CurrentDebuffs.Count; k++)
		{
			BaseEffect baseEffect3 = CurrentDebuffs[k];
			if (baseEffect3.IsActive() && baseEffect3.HasStatus(status))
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

	public bool IsPoison()
	{
		return HasStatus(BaseCastable.Status.DoT);
	}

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
