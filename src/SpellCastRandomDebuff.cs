/// <summary>
/// Picks a random debuff and builds its parameters from this spell's data. It moves the ratio param
/// into the slot that the chosen effect reads and blanks ratio before the debuff is added to the
/// target.
/// </summary>
public class SpellCastRandomDebuff : SpellCast
{
    #region implemented abstract members of SpellCast
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "debuffCast";
        targetAnimation = "hitDebuff";

        BaseEffect effect = null;
        // Effects that don't set paramIndex, such as stun, silence and sleep, receive the ratio
        // under the spell param.
        CharacterDataManager.SpellParam paramIndex = CharacterDataManager.SpellParam.spell;
        int index = UnityEngine.Random.Range(0, 11);
        switch (index)
        {
            case 0:
            // Any index not matched below falls here with case 0 and yields Isolate.
            default:
                effect = new EffectIsolate();
                break;
            case 1:
                effect = new EffectFatigue();
                paramIndex = CharacterDataManager.SpellParam.energy;
                break;
            case 2:
                effect = new EffectStun();
                break;
            case 3:
                effect = new EffectBlind();
                paramIndex = CharacterDataManager.SpellParam.accuracyDown;
                break;
            case 4:
                effect = new EffectSilence();
                break;
            case 5:
                effect = new EffectSleep();
                break;
            case 6:
                effect = new EffectDoom();
                paramIndex = CharacterDataManager.SpellParam.dot;
                break;
            case 7:
                effect = new EffectDoT();
                paramIndex = CharacterDataManager.SpellParam.dot;
                break;
            case 8:
                effect = new EffectAttackDown();
                paramIndex = CharacterDataManager.SpellParam.attackDown;
                break;
            case 9:
                effect = new EffectDefenseDown();
                paramIndex = CharacterDataManager.SpellParam.defenseDown;
                break;
            case 10:
                effect = new EffectSpeedDown();
                paramIndex = CharacterDataManager.SpellParam.speedDown;
                break;
            case 11:
                effect = new EffectAimDown();
                paramIndex = CharacterDataManager.SpellParam.aimDown;
                break;
        }

        // Set Passive params
        CharacterDataManager.SpellData passiveParams = new CharacterDataManager.SpellData(data);
        // The ratio string is copied as is into the chosen slot; only fatigue reworks it below.
        passiveParams.Params[paramIndex] = passiveParams.Params[CharacterDataManager.SpellParam.ratio];
        if (effect is EffectFatigue)
        {
            float value = passiveParams.GetParam(paramIndex);
            // Fatigue takes a whole number: a ratio of 0.35 becomes 3.5 and is truncated to "3".
            passiveParams.Params[paramIndex] = ((int)(10 * value)).ToString();
        }

        // Ratio is cleared after the move so that only the chosen param carries the value.
        passiveParams.Params[CharacterDataManager.SpellParam.ratio] = string.Empty;

        ResultAddDebuff(caster, target, effect, passiveParams, true, "debuff", "buff", "sfx_duel_debuf", true);

        base.Select(caster, target, data);
    }
    #endregion
}
