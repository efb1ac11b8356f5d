/// <summary>
/// Gives each ally with CurrentHealth above zero an EffectDefenseUp buff. Silenced or stunned
/// allies get a copy of the spell data whose defenseUp becomes (defenseUp + defenseUpExtra) × 100,
/// truncated to an int string: 0.25 + 0.25 gives "50". Copying leaves the shared data untouched,
/// and other allies pass null data. The delay flag lets only the first buff carry sfx_duel_buff.
/// </summary>
public class SpellCastAoEDefenseUpPlus : SpellCast
{
    public SpellCastAoEDefenseUpPlus()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        bool delay = true;
        foreach (Hero aHero in caster.CurrentTeam.Heroes)
        {
            if (aHero.CurrentHealth > 0)
            {
                if (aHero.IsSilence() || aHero.IsStun())
                {
                    var newData = new CharacterDataManager.SpellData(data);
                    float value = newData.GetParam(CharacterDataManager.SpellParam.defenseUp) + newData.GetParam(CharacterDataManager.SpellParam.defenseUpExtra);
                    value *= 100f;
                    newData.Params[CharacterDataManager.SpellParam.defenseUp] = ((int)value).ToString();
                    ResultAddBuff(caster, aHero, new EffectDefenseUp(), newData, true, "buff", "buff", delay ? "sfx_duel_buff" : string.Empty);
                    delay = false;
                }
                else
                {
                    ResultAddBuff(caster, aHero, new EffectDefenseUp(), null, true, "buff", "buff", delay ? "sfx_duel_buff" : string.Empty);
                    delay = false;
                }
            }
        }
        base.Select(caster, target, data);
    }
}
