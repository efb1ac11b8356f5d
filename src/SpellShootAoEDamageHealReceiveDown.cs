
/// <summary>
/// Area shoot damage that first queues a heal-received-down debuff on every living opposing hero,
/// then runs the inherited area damage. The sound name is passed only for the first living hero,
/// and later heroes get an empty name.
/// </summary>
public class SpellShootAoEDamageHealReceiveDown : SpellShootAoEDamage
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        bool first = true;
        var other = BanditsSingleton<DuelManager>.Instance.OtherTeam(caster.CurrentTeam);
        foreach (var tg in other.Heroes)
        {
            if (tg.CurrentHealth > 0)
            {
                ResultAddDebuff(caster, tg, new EffectHealReceiveDown(), null, true, "buff", "buff", first ? "sfx_duel_buff" : string.Empty );
                first = false;
            }
        }
        base.Select(caster, target, data);
    }
}
