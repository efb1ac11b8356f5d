using UnityEngine;

public abstract class BanditsSingleton<T> : BanditsBehaviour where T : BanditsSingleton<T>
{
    #region Private Members
    private static T instance;
    private bool initialized;
    #endregion

    #region Public Properties
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();

                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                instance.InitOnce();
            }

            return instance;
        }
    }

    public static bool Initialized
    {
        get
        {
            return instance != null;
        }
    }
    #endregion

    #region Protected Properties
    protected virtual bool MaintainBanditsSingleton
    {
        get
        {
            return true;
        }
    }
    #endregion

    #region Lifecycle
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = (T)this;
        InitOnce();
    }

    private void InitOnce()
    {
        if (initialized)
        {
            return;
        }

        initialized = true;

        if (MaintainBanditsSingleton)
        {
            DontDestroyOnLoad(gameObject);
        }

        Init();
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
    #endregion
}
