/// <summary>
/// Shoot-based spell that applies the caster's final attack to a living target. It adds damageExtra
/// when current health lies in the inclusive band from healthMin × MaxHealth to healthMax ×
/// MaxHealth. For example, min 0, max 0.3 and MaxHealth 1000 give the bonus at 300 health or below.
/// </summary>
public class SpellMeleeDamageTargetHealthMod : SpellShoot
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        if (target != null && target.CurrentHealth > 0)
        {
            float bonusDamage = 0f;
            if (target.CurrentHealth <= data.GetParam(CharacterDataManager.SpellParam.healthMax)*target.MaxHealth &&
                target.CurrentHealth >= data.GetParam(CharacterDataManager.SpellParam.healthMin)*target.MaxHealth)
            {
                bonusDamage = data.GetParam(CharacterDataManager.SpellParam.damageExtra);
            }
            var modDatas = caster.GetFinalAttack(this, target, bonusDamage);
            foreach (var modData in modDatas)
            {
                ResultHealthChange(modData.Key, modData.Value, true);
            }
        }
        base.Select(caster, target, data);
    }
}
