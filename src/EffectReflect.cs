/// <summary>
/// Turns incoming direct damage around: instead of the hit landing, a ReflectAttack spell is queued
/// from the holder back at the attacker.
/// </summary>
public class EffectReflect : BaseEffect
{
    public EffectReflect()
    {
        Icon = "statusReflect";
        Statuses.Add(BaseCastable.Status.Reflect);
    }

    protected EffectReflect(EffectReflect other) : base(other)
    {
    }

    #region Callback handlers

    public override void PreTakenDirectDamage(Hero.HealthModifierData modData)
    {
        if (!IsActive())
            return;

        // Only real damage from a non-counter spell against a living holder is reflected; heals
        // and counter attacks pass through untouched.
        if (modData.Delta < 0 && // Damage taken
            !modData.CastSpell.spellData.IsCounter && // Not a counter attack
            spellTarget.CurrentHealth > 0 // Not killed already
            )
        {
            // Clone the spell, and change the amount
            CharacterDataManager.SpellData reflectData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("ReflectAttack");
            // The ReflectAttack data takes this effect's damage parameter string, so the strength
            // of the reflection comes from this effect's own spell data.
            reflectData.Params[CharacterDataManager.SpellParam.damage] = spellData.GetParamStr(CharacterDataManager.SpellParam.damage);
            SpellBase reflectSpell = (SpellBase)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(reflectData, spellTarget);
            modData.CastSpell.EnqueueSelect(reflectSpell, spellTarget, modData.CastSpell.spellCaster, reflectData);
            // Zeroing Delta cancels the original hit, and each reflection spends one charge.
            modData.Delta = 0;
            DecrementCharge(modData.CastSpell);
        }
    }
    #endregion

    public override BaseCastable Clone()
    {
        return new EffectReflect(this);
    }
}
