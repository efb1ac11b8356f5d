/*
 * Holds a target hero, a particle object name and a position offset for a particle effect, all set
 * only in the constructors.
 */
using UnityEngine;

public class ParticleInfo
{

    /// <summary>
    /// Defaults the offset to (0, 0, -50), the same default EffectInfo uses.
    /// </summary>
    public ParticleInfo(Hero target, string particleObject) 
        : this(target, particleObject, new Vector3(0, 0, -50))
    {
        
    }

    public ParticleInfo(Hero target, string particleObject, Vector3 particleOffset)
    {
        this.target = target;
        this.particleObject = particleObject;
        this.particleOffset = particleOffset;
    }

    public Hero target {
        get;
        private set;
    }
    public string particleObject {
        get;
        private set;
    }
    public Vector3 particleOffset {
        get;
        private set;
    }
}
