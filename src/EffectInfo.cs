/*
 * Holds the data for playing an effect on a hero: object name, animation, skin, position offset
 * and sound, all set only through the constructors.
 */
using UnityEngine;

public class EffectInfo
{
	/// <summary>
	/// Object name defaults to "Effect"; here sfx comes before the offset, while the full
	/// constructor takes sfx last, so argument order differs between overloads.
	/// </summary>
	public EffectInfo(Hero target, string effectAnim, string effectSkin, string sfx, Vector3 offset) 
		: this(target, "Effect", effectAnim, effectSkin, offset, sfx)
	{
		
	}

    /// <summary>
    /// Uses object name "Effect" and the default offset (0, 0, -50).
    /// </summary>
    public EffectInfo(Hero target, string effectAnim, string effectSkin, string sfx)
        : this(target, "Effect", effectAnim, effectSkin, new Vector3(0, 0, -50), sfx)
    {
        
    }
    
    public EffectInfo(Hero target, string effectObject, string effectAnim, string effectSkin, Vector3 effectOffset, string sfx)
    {
        this.target = target;
        this.effectObject = effectObject;
        this.effectAnim = effectAnim;
        this.effectSkin = effectSkin;
        this.effectOffset = effectOffset;
		this.sfx = sfx;
    }

    public Hero target {
        get;
        private set;
    }
    public string effectObject {
        get;
        private set;
    }
    public string effectAnim {
        get;
        private set;
    }
    public string effectSkin {
        get;
        private set;
    }
    public Vector3 effectOffset {
        get;
        private set;
    }
	public string sfx {
		get;
		private set;
	}
}
