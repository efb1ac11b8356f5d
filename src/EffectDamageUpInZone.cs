/// <summary>
/// Extra damage that applies only in a campaign duel whose current zone name appears in this
/// effect's zone parameter. Select adds the attack-up icon and status only when the zone matches at
/// setup time. AddBonusExtraDamage tests the same condition again on every call, adds damageExtra
/// after the base bonus, and spends a charge only on a match.
/// </summary>
public class EffectDamageUpInZone : BaseEffect
{
    public EffectDamageUpInZone()
    {
    }

    protected EffectDamageUpInZone(EffectDamageUpInZone other) : base(other)
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        //03 09 2015 Camp Mode buff only.
        //15 09 2015 We need to include this status for AI to favor targeting.
        if (BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.Campaign && BanditsSingleton<GameManager>.Instance.Zone != null
            && data.GetParamStr(CharacterDataManager.SpellParam.zone).Contains(BanditsSingleton<GameManager>.Instance.Zone.Zone))
        {
            // Outside a matching zone, the effect carries no icon or status at all.
            Icon = "statusAtkUp";
            Statuses.Add(Status.AttackUp);
        }
        base.Select(caster, target, data);
    }

    public override void AddBonusExtraDamage(BaseCastable castSpell, ref float bonus)
    {
        if (!IsActive())
        {
            return;
        }

        //03 09 2015 Camp Mode buff only.
        if (BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.Campaign && BanditsSingleton<GameManager>.Instance.Zone != null &&
            spellData.GetParamStr(CharacterDataManager.SpellParam.zone).Contains(BanditsSingleton<GameManager>.Instance.Zone.Zone))
        {
            // The base bonus is applied first and damageExtra is added to its result; outside the
            // zone neither happens and no charge is used.
            base.AddBonusExtraDamage(castSpell, ref bonus);
            bonus = spellData.AddParam(bonus, CharacterDataManager.SpellParam.damageExtra);

            DecrementCharge(castSpell);
        }
    }

    public override BaseCastable Clone()
    {
        return new EffectDamageUpInZone(this);
    }
}
