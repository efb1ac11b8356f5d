/*
 * Each time its custom action runs, summons up to count random bots into the free reserve slots of
 * the carrier's team. Each bot's hero name is one of three base names, chosen with equal weight,
 * plus a suffix from this effect's hero parameter. The name is written into the spawn spell data
 * before each spawn spell is built.
 */
using System.Linq;

public class EffectWestonZone6Controller : BaseEffect 
{
    private CharacterDataManager.SpellData SpawnData;

    public EffectWestonZone6Controller() 
    {
    }

    protected EffectWestonZone6Controller(EffectWestonZone6Controller other) : 
        base(other)
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data) 
    {
        this.SpawnData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("WestonZ6Spawn");

        base.Select(caster, target, data);
    }

    public override bool RunCustomAction()
    {
        if (!IsActive())
        {
            return false;
        }

		// Free slots are the reserve size minus the heroes present. A reserve of 4 with 2 heroes
		// allows 2, so a count of 3 summons only 2 because the loop stops when the slots run out.
		int allowedSize = spellTarget.CurrentTeam.ReserveSize - spellTarget.CurrentTeam.Heroes.Count;
        int botCount = (int)this.spellData.GetParam(CharacterDataManager.SpellParam.count);

		if (allowedSize > 0 && spellTarget.CanUseSpell(this.SpawnData, true))
		{
			for (int i = 0; i < botCount; i++)
			{
				var list = new string[] { "tankbot-Z6-M", "bombbot-Z6-M", "healbot-Z6-M" };
                var weights = new float[] { 1f, 1f, 1f };

                // Samples an index from 0 to list.Length - 1, here 0 to 2, using the given
                // weights.
                var randGen = new DiscreteFinitePDF(0, list.Length - 1, weights);
                this.SpawnData.Params[CharacterDataManager.SpellParam.hero] = list[randGen.Sample()] + this.spellData.GetParamStr(CharacterDataManager.SpellParam.hero);

				var spell = (SpellCastSpawnHero)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(this.SpawnData, spellTarget);
                spell.Select(spellTarget, null, this.SpawnData);
                spell.targetAnimation = "summon";
                var botTarget = spell.spellTarget;
                spell.AddEffect(botTarget, "botSummon", "buff", "sfx_duel_buff");

                if (--allowedSize <= 0)
                {
                    break;
                }
            }
            // True after at least one summon. False when no slot is free or the spawn spell can't
            // be used.
            return true;
        }
		else
		{
			return false;
		}
    }

    public override BaseCastable Clone()
    {
        return new EffectWestonZone6Controller(this);
    }
}
