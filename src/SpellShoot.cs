/*
 * Animates a ranged attack in which bullets fly to each target in turn. Select gathers the spell
 * targets that are not protected, and Cast chooses a shoot or multishot animation and resets the
 * counters. Each Spine "shoot" event then spawns a bullet that HOTween moves to the current
 * target. A single-target Warden caster with a recipe fires two bullets per target. Once a
 * target's bullets land it plays its reaction, and after the last target the status queue plays
 * and EventComplete is reported. Select must run before Cast, because Cast reads the target list.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class SpellShoot : SpellBase
{
    /// <summary>
    /// Bullets still in flight; UpdateSpeed retimes only the tweens whose bullet is still listed
    /// here.
    /// </summary>
    protected List<GameObject> bullets = new List<GameObject>();
    private const float BaseSpeed = 500;
    private const int DefaultNumberOfBullets = 1;
    /// <summary>
    /// Tween, parameters and transform for every bullet spawned, kept so UpdateSpeed can rebuild
    /// each tween at a new speed; cleared once the last target is done.
    /// </summary>
    private List<TweenInfo> bulletInfos = new List<TweenInfo>();
    private int shotsPerTargetToMake;
    private const int WardenNumberOfBullets = 2;
    /// <summary>
    /// Bullets spawned or landed for the current target; each counter returns to zero when it
    /// reaches shotsPerTargetToMake.
    /// </summary>
    private int shotsPerTargetCreated;
    private int shotsPerTargetCompleted;
    /// <summary>
    /// Targets whose bullets have all been spawned or have all landed; shotCreated also indexes the
    /// next target.
    /// </summary>
    private int shotCreated;
    private int shotCompleted;
    private List<Hero> targets;

    public SpellShoot()
    {
        Type = SpellType.Shoot;
        // OnEventComplete raises the base currentTotalEventCount by one for each target once all
        // of its bullets are spawned.
        totalEventCount = 2;
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        targetAnimation = "hit";

        targets = new List<Hero>();
        // Hit particles go on targets with a health change, while protected targets are left out
        // of the bullet list.
        foreach (var result in results)
        {
            if (IsSpellTarget(result.Key) && HasHealthChange(result.Key))
            {
                AddHitParticle(result.Key);
            }
            if (IsSpellTarget(result.Key) && !IsProtected(result.Key))
                targets.Add(result.Key);
        }

        base.Select(caster, target, data);
    }

    public override void Cast()
    {
        // Spine callbacks drive the whole shot sequence and are unhooked once no shots remain.
        spellCaster.AddAnimationComplete(OnAnimationComplete);
        spellCaster.AddAnimationEvent(OnEventComplete);

        // Counters reset on every cast, so the same spell instance can be cast again.
        bullets.Clear();
        shotCreated = 0;
        shotCompleted = 0;
        shotsPerTargetToMake = DefaultNumberOfBullets;
        shotsPerTargetCreated = 0;
        shotsPerTargetCompleted = 0;

        // With several targets the multishot chain fires one bullet per target; the Warden double
        // shot applies only otherwise.
        if (targets.Count > 1)
        {
            spellCaster.ChangeAnimation("multishotStart");
            S13Audio.AudioManager.Instance.PlayAudio("sfx_multishot-spell-06");
        }
        else
        {
            if (spellCaster.HeroData.ClassData.Faction == CharacterDataManager.Faction.Warden && !string.IsNullOrEmpty(spellCaster.HeroData.ClassData.Recipe))
            {
                shotsPerTargetToMake = WardenNumberOfBullets;
            }
            if (spellData.IsBasic)
            {
                spellCaster.ChangeAnimation("shoot");
            }
            else
            {
                spellCaster.ChangeAnimation("shootStrong");
                S13Audio.AudioManager.Instance.PlayAudio("sfx_shoot-spell-04");
            }
            
        }

        base.Cast();
    }

    public override void UpdateSpeed()
    {
        foreach (var info in bulletInfos)
        {
            // Skips bullets that were destroyed or have landed, then kills each running tween and
            // starts a new one toward the same end point at the current duel speed scale.
            if (info.transform == null || !bullets.Contains(info.transform.gameObject))
                continue;
            info.tweener.Kill();
            info.tweener = HOTween.To(info.transform, BaseSpeed * BanditsSingleton<DuelManager>.Instance.DuelSpeedScale, info.param);
        }
        base.UpdateSpeed();
    }

    void OnAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Chains multishot animations while targets remain, using the last-shot animation for the
        // final one; for example, with 3 targets and shotCreated at 2, multishotLastShot plays.
        if (shotCreated == targets.Count - 1)
        {
            spellCaster.ChangeAnimation("multishotLastShot");
        }
        else if (shotCreated < targets.Count)
        {
            spellCaster.ChangeAnimation("multishotShoot");
        }
        else
        {
            spellCaster.RemoveAnimationComplete(OnAnimationComplete);
            EventComplete();
        }
    }

    void OnEventComplete(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals("shoot"))
        {
            // Each shoot event spawns one bullet for targets[shotCreated]; a shoot event after
            // every target is served unhooks the handler and reports completion.
            if (shotCreated < targets.Count)
            {
                var target = targets[shotCreated];
                shotsPerTargetCreated++;

                var bullet = BanditsSingleton<DuelObjectSpawner>.Instance.CloneForName("Bullet");
                // Abilities spawn at SPAttackOffset1, while the first and second basic bullets for
                // a target use separate offsets.
                if (spellData.IsAbility)
                {
                    bullet.transform.localPosition = spellCaster.transform.position + spellCaster.SPAttackOffset1;
                }
                else if (shotsPerTargetCreated == 1)
                {
                    bullet.transform.localPosition = spellCaster.transform.position + spellCaster.BasicAttackOffset1;
                }
                else if(shotsPerTargetCreated == 2)
                {
                    bullet.transform.localPosition = spellCaster.transform.position + spellCaster.BasicAttackOffset2;
                }

                bullets.Add(bullet);
                var tpars = new TweenParms();
                // Target and bullet travel as callback parameters that OnBulletComplete reads back
                // by index.
                tpars.OnComplete(OnBulletComplete, target, bullet);
                tpars.AutoKill(true);
                // With SpeedBased, the value passed to HOTween.To is a speed rather than a
                // duration, so flight time grows with distance.
                tpars.SpeedBased();
                tpars.Prop("position", target.transform.position + spellCaster.ShootHitOffset);
                bulletInfos.Add(new TweenInfo(HOTween.To(bullet.transform, BaseSpeed * BanditsSingleton<DuelManager>.Instance.DuelSpeedScale, tpars),
                                      tpars, bullet.transform));
                // Moves on to the next target only after its last bullet; for example, a Warden
                // double shot advances on the second event.
                if (shotsPerTargetCreated >= shotsPerTargetToMake)
                {
                    shotsPerTargetCreated = 0;
                    shotCreated++;
                    currentTotalEventCount++;
                }
                S13Audio.AudioManager.Instance.PlayAudio("sfx_pistol_fire");
            }
            else
            {
                spellCaster.RemoveAnimationEvent(OnEventComplete);
                EventComplete();
            }
        }
    }

    protected virtual void OnBulletComplete(TweenEvent callbackData)
    {
        var target = (Hero)((object[])callbackData.parms)[0];
        var bulletObj = (GameObject)((object[]) callbackData.parms)[1];

        // Removing the bullet from the list before destroying it keeps UpdateSpeed from touching a
        // destroyed object.
        bullets.Remove(bulletObj);
        GameObject.Destroy(bulletObj);
        S13Audio.AudioManager.Instance.PlayAudio("sfx_anim_hit");
        OnBulletComplete(target);
    }

    protected virtual void OnBulletComplete(Hero target)
    {
        // Plays the hit reaction on current spell targets, and also on the hero that
        // FindProtectedTarget returns, if any.
        if (IsSpellTarget(target))
        {
            PlayTarget(target);
            var protectedTarget = FindProtectedTarget(target);
            if (protectedTarget != null)
            {
                PlayTarget(protectedTarget);
            }
        }
        shotsPerTargetCompleted++;

        // A target counts as finished only when all of its bullets have landed.
        if (shotsPerTargetCompleted == shotsPerTargetToMake)
        {
            shotsPerTargetCompleted = 0;
            shotCompleted++;

            // EventComplete is reported for every finished target; after the last target it is
            // also reported once more, after the shared lists are cleared and the status queue
            // plays.
            if (shotCompleted == targets.Count)
            {
                targets.Clear();
                bulletInfos.Clear();

                PlayStatusQueue();

                spellCaster.RemoveAnimationEvent(OnEventComplete);
                EventComplete();
            }
            EventComplete();
        }
    }
}
