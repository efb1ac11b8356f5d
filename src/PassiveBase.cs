/*
 * Serves as the base for passive abilities. Subclasses add their effects in Select and then call
 * this Select; Cast only plays the queued statuses and completes.
 */
using System.Collections.Generic;
using System.Linq;

public class PassiveBase : SpellBase
{
    /// <summary>
    /// Subclasses fill this list before calling base.Select; a non-null list makes Select add an
    /// EffectPassiveController that is given it.
    /// </summary>
    protected List<BaseEffect> dependantEffects = null;
	
	public PassiveBase()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        // Set up the dependancy controller
        if (dependantEffects != null)
        {
            EffectPassiveController eff = new EffectPassiveController();
            eff.dependantEffects = dependantEffects;
            ResultAddPassive(caster, target, eff);
        }

        base.Select(caster, target, data);
    }

    public override void Cast()
    {
        PlayStatusQueue();
        EventComplete();
    }

    protected List<Hero> MyHeroes(Hero hero)
    {
        // Returns only living heroes, those with CurrentHealth above zero. OppHeroes applies the
        // same filter to the team DuelManager reports as opposing.
        return hero.CurrentTeam.Heroes.ToList<Hero>().FindAll(x => x.CurrentHealth > 0);
    }

    protected List<Hero> OppHeroes(Hero hero)
    {
        Team otherTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(hero.CurrentTeam);
        return otherTeam.Heroes.ToList<Hero>().FindAll(x => x.CurrentHealth > 0);
    }
}
