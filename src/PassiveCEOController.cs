/// <summary>
/// Adds an EffectCEOController to the caster and casts a shared spell from the target onto each
/// teammate.
/// </summary>
public class PassiveCEOController : PassiveBase
{
    public PassiveCEOController()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectCEOController());

        // The common spell is named by this data's spell parameter. Every other hero on the
        // target's team, with no health check, gets a queued Select of a fresh instance cast by
        // the target.
        CharacterDataManager.SpellData spData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell(data.GetParamStr(CharacterDataManager.SpellParam.spell));
        foreach (Hero h in target.CurrentTeam.Heroes)
        {
            if (h != target)
            {
                SpellBase spell = (SpellBase)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(spData, target);
                EnqueueSelect(spell, target, h, spData);
            }
        }

        base.Select(caster, target, data);
    }
}
