/// <summary>
/// The names of the shared duel effects: the buff and debuff animations and their sounds.
/// </summary>
public class FxManager
{
    public static class FxData
    {
        public const string NAME_BUFF = "buff";
        public const string NAME_DEBUFF = "debuff";
        public const string NAME_SFX_DUEL_BUFF = "sfx_duel_buff";
        public const string NAME_SFX_DUEL_DEBUF = "sfx_duel_debuff";
    }
}
