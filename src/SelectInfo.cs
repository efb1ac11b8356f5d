/// <summary>
/// Holds one deferred spell selection, which SpellBase.Select replays later with the same
/// arguments.
/// </summary>
public class SelectInfo
{
    public SpellBase Spell;
    public Hero Caster;
    public Hero Target;
    public CharacterDataManager.SpellData SpellData;
}
