/// <summary>
/// Counter status: when its holder survives direct damage from a basic attack, it may strike back.
/// After the IsActive, stun and chance checks, it picks CounterMelee or CounterShoot based on the
/// holder's own basic spell type. It sets that spell's damage from this effect and queues it on the
/// incoming spell, aimed at the attacker.
/// </summary>
public class EffectCounter : BaseEffect
{
    public EffectCounter()
    {
        Icon = "statusCounter";
        Statuses.Add(Status.Counter);
    }

    protected EffectCounter(EffectCounter other) : base(other)
    {
    }

    public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }

        //06 11 2015 Don't add on Stun.
        if (spellTarget.IsStun())
        {
            return;
        }

        //Did not evade, chance, basic and still alive.
        if (modData.Delta < 0 && modData.CastSpell.spellData.IsBasic && !modData.CastSpell.spellData.IsCounter && spellTarget.CurrentHealth > 0
            && GeneralUtils.IsInRandomRange(0, 1, spellData.GetParam(CharacterDataManager.SpellParam.chance)))
        {
            //i. Find our basic spell damage, assumes we have the same spell as our casting spell.
            var oldData = spellTarget.HeroData.Spells.Find(x => x.IsBasic);

            CharacterDataManager.SpellData newData = null;
            // Only melee and shoot basic spells have a counter; any other type leaves newData
            // null, so nothing is queued and no charge is spent.
            if (oldData.Type == CharacterDataManager.SpellType.SpellMeleeDamage)
                newData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("CounterMelee");
            else if (oldData.Type == CharacterDataManager.SpellType.SpellShootDamage)
                newData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("CounterShoot");
            if (newData != null)
            {
                // The damage is copied as a string from this effect's damage parameter, not taken
                // from the holder's basic spell.
                newData.Params[CharacterDataManager.SpellParam.damage] = spellData.GetParamStr(CharacterDataManager.SpellParam.damage);

                //Clone from newData.
                SpellBase counter = (SpellBase)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(newData, spellTarget);
                // The counter is owned by the holder and targets whoever cast the incoming spell.
                modData.CastSpell.EnqueueSelect(counter, spellTarget, modData.CastSpell.spellCaster, newData);

                DecrementCharge(modData.CastSpell);
            }
        }
    }

    public override BaseCastable Clone()
    {
        return new EffectCounter(this);
    }
}
