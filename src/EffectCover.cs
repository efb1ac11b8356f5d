/*
 * Cover status: the caster takes attacks from the other team that were aimed at the covered
 * target. Each redirected attack moves the caster's on-screen position next to the covered hero
 * when the attack casts. Once every pending redirected attack has completed, the caster returns to
 * the cached formation spot. CoverTargets works as a queue holding one entry per redirected
 * attack.
 */
using System.Collections.Generic;

public class EffectCover : BaseEffect
{
    //10 SEP 2015. Cover position and animation.
    UnityEngine.Vector3 CachePosition;
    /// <summary>
    /// One entry per redirected attack still pending; the first entry is used for placement and is
    /// removed on completion.
    /// </summary>
    List<Hero> CoverTargets = new List<Hero>();
    /// <summary>
    /// Added to the covered hero's position when the target's team is at the top, and subtracted
    /// otherwise.
    /// </summary>
    UnityEngine.Vector3 Offset = new UnityEngine.Vector3(38,19,0);

    public EffectCover()
    {
        Icon = "statusCover";
        Statuses.Add(Status.Cover);
    }

    protected EffectCover(EffectCover other) : base(other)
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        CachePosition = BanditsSingleton<DuelManager>.Instance.GetFormationPosition(caster);
        base.Select(caster, target, data);
    }

    public override bool OnPreAttackFromOtherTeam(BaseCastable castSpell, ref Hero newTarget)
    {
        if (!IsActive())
        {
            return false;
        }

        //30 08 2015 Dead casters are immune.
        if (spellCaster.CurrentHealth <= 0)
        {
            return false;
        }

        //10 SEP 2015. Cover position and animation.
        castSpell.OnCast += OnCoverCast;
        castSpell.OnSpellComplete += OnComplete;
        CoverTargets.Add(spellTarget);

        // Rewriting newTarget sends the attack to the caster, and returning true reports the
        // redirect.
        newTarget = spellCaster;
        DecrementCharge(castSpell);
        return true;
    }

    void OnCoverCast(BaseCastable castSpell)
    {
        castSpell.OnCast -= OnCoverCast;
        if (CoverTargets.Count > 0)
        {
            // Must set the parent's position instead of the graphics Transform as localPosition is controlled by the parent.
            spellCaster.transform.parent.position = CoverTargets[0].transform.parent.position + (spellTarget.CurrentTeam.Position == TeamPosition.Top ? Offset : -Offset);
        }
    }

    void OnComplete(BaseCastable castSpell)
    {
        castSpell.OnSpellComplete -= OnComplete;
        if (CoverTargets.Count > 0)
        {
            CoverTargets.RemoveAt(0);
        }
        // Position is restored only when no redirected attacks remain, so overlapping attacks keep
        // the caster in place until the last one completes.
        if (CoverTargets.Count == 0)
        {
            spellCaster.transform.parent.localPosition = CachePosition;
        }
    }

    public override BaseCastable Clone()
    {
        return new EffectCover(this);
    }
}
