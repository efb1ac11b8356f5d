/// <summary>
/// Rolls against the chance param. On success it stores the energy amount and waits for the
/// state-change-complete event to give that energy to the caster; on failure it records a miss on
/// the caster.
/// </summary>
public class SpellCastEnergy : SpellCast
{
    #region Fields
    int energyChange;
    #endregion

    #region implemented abstract members of SpellCast
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = string.Empty;

        if (GeneralUtils.IsInRandomRange(0.0f, 1.0f, spellData.GetParam(CharacterDataManager.SpellParam.chance)))
        {
            OnStateChangeComplete += HandleStateChangeComplete;

            energyChange = (int)data.GetParam(CharacterDataManager.SpellParam.energy);
        }
        else
        {
            ResultMiss(caster, true);
        }

        base.Select(caster, target, data);
    }

    void HandleStateChangeComplete(BaseCastable castable)
    {
        // Unsubscribing first keeps the grant to one per successful roll.
        OnStateChangeComplete -= HandleStateChangeComplete;

        ResultEnergyChange(spellCaster, spellCaster, energyChange, true);
    }
    #endregion
}
