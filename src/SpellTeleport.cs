/*
 * Teleport attack: the caster jumps beside the target, strikes, then returns to its formation
 * spot. Select picks the target and caches the home position, Cast hooks the animation callbacks,
 * and the two EventComplete calls (hit event and animation end) match totalEventCount.
 */
using UnityEngine;
using Spine;
using System.Collections.Generic;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

public class SpellTeleport : SpellBase
{
	private bool firstStart;

	public string castAnimation = "melee";

	private Vector3 CachePosition;

	private Vector3 Offset = new Vector3(38f, 19f, 0f);

	public SpellTeleport()
	{
		Type = SpellBase.SpellType.Teleport;
		totalEventCount = 2;
	}

	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
	{
		// Every matching result overwrites target, so the last unprotected spell target in results
		// wins; with none, the passed target is kept.
		foreach (KeyValuePair<Hero, CastResult> iter in results)
		{
			if (IsSpellTarget(iter.Key) && HasHealthChange(iter.Key))
			{
				AddHitParticle(iter.Key);
			}

			if (IsSpellTarget(iter.Key) && !IsProtected(iter.Key))
			{	
				target = iter.Key;
			}
		}

		// Saved now so the second teleport event can put the caster back.
		CachePosition = BanditsSingleton<DuelManager>.Instance.GetFormationPosition(caster);
		
		base.Select(caster, target, data);
	}

	public override void Cast()
	{
		spellCaster.AddAnimationComplete(OnCastAnimationComplete);
		spellCaster.AddAnimationEvent(OnEventComplete);
		spellCaster.ChangeAnimation("melee", false, false);

		base.Cast();
	}

	private void OnEventComplete(AnimationState state, int trackIndex, Event e)
	{
		if (e.Data.Name.Equals("teleport"))
		{
			if (!firstStart)
			{
				firstStart = true;
				
				// The offset flips with the target's side: a Left-side target at (100,0,0) puts
				// the caster at (138,19,0); a Right-side one gives (62,-19,0).
				spellCaster.transform.parent.position = spellTarget.transform.parent.position + (spellTarget.CurrentTeam.Position == TeamPosition.Left ? Offset : -Offset);
			}
			else
			{
				// Every teleport event after the first restores the cached formation position, set
				// as a local position.
				spellCaster.transform.parent.localPosition = CachePosition;
			}
		}
		else if (e.Data.Name.Equals("hit"))
		{
			S13Audio.AudioManager.Instance.PlayAudio("sfx_melee_impact");
			S13Audio.AudioManager.Instance.PlayAudio("sfx_anim_hit");
			
			OnMeleeComplete();
		}
	}

	protected virtual void OnMeleeComplete()
	{
		foreach (KeyValuePair<Hero, CastResult> iter in results)
		{
			if (IsSpellTarget(iter.Key))
			{
				PlayTarget(iter.Key);
			}
		}

		PlayStatusQueue();

		EventComplete();
	}

	/// <summary>
	/// Unhooks both handlers so they do not fire on later animations, and supplies the second of
	/// the two completed events.
	/// </summary>
	protected virtual void OnCastAnimationComplete(AnimationState state, int trackIndex, int loopCount)
	{
		if (!string.IsNullOrEmpty(castAnimation))
		{
			spellCaster.RemoveAnimationComplete(OnCastAnimationComplete);
			spellCaster.RemoveAnimationEvent(OnEventComplete);
		}

		EventComplete();
	}
}
