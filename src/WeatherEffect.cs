using UnityEngine;

/// <summary>
/// Base of the town's weather effects (rain, lightning): started and stopped by name through WeatherEffects.
/// A looping effect starts again after its delay once it stops.
/// </summary>
public class WeatherEffect : BanditsBehaviour
{
    #region Public Members
    public bool loop;
    public float LoopDelay = 10f;
    public bool StartOnAwake;
    #endregion

    #region Protected Members
    protected bool isEffectActive;
    #endregion

    #region Public Properties
    public virtual bool Loop
    {
        get { return loop; }
    }

    public bool IsEffectActive
    {
        get { return isEffectActive; }
    }
    #endregion

    #region Lifecycle
    private void Start()
    {
        if (StartOnAwake)
        {
            StartEffect();
        }
    }
    #endregion

    #region Public Methods
    public virtual void StartEffect()
    {
        CancelInvoke("StartEffect");
        isEffectActive = true;
    }

    public virtual void StopEffect()
    {
        bool wasActive = isEffectActive;
        isEffectActive = false;

        if (wasActive && Loop)
        {
            Invoke("StartEffect", LoopDelay);
        }
    }
    #endregion
}
