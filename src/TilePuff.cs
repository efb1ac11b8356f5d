/*
 * Places a one-shot effect on a grid cell, then destroys its own game object. With a Spine
 * animation it waits for the animation's Complete event; without one it plays the particle system
 * and waits a fixed delay.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class TilePuff : BanditsBehaviour
{
    // Private Constants
    const float ParticleWaitTime = 0.7f;

    // Public Fields
    public MapObject MapObj;
    public SkeletonAnimation Animation;
    public ParticleSystem Particle;

    // Public Methods
    public void PlayEffect(Vector2 pos)
    {
        MapObj.SetToGridPosition((int)pos.x, (int)pos.y, false);
        if (Animation != null)
        {
            // The handler is attached before the animation starts, and it detaches itself before
            // destroying the object.
            Animation.state.Complete += HandleAnimationComplete;
            Animation.AnimationName = "regionHeal";
        }
        else
        {
            StartCoroutine(PlayParticle());
        }
    }


    // Private Interface
    IEnumerator PlayParticle()
    {
        Particle.Play();
        // The particles get 0.7 seconds to show before the object is removed.
        yield return new WaitForSeconds(ParticleWaitTime);
        Destroy(gameObject);
    }

    void HandleAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Animation.state.Complete -= HandleAnimationComplete;
        Destroy(gameObject);
    }
}
