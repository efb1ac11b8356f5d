/// <summary>
/// Generic Mono singleton.
/// </summary>
using UnityEngine;
using DisableLogging;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> 
{
    /// <summary>
    /// Cached instance for each closed type T. Instance fills it lazily, or Awake claims it if
    /// Awake runs first.
    /// </summary>
    static T m_Instance = null;
    protected MonoSingleton ()
	{
	}
	/// <summary>
	/// Lets Init run once per T. It stays true after OnApplicationQuit clears m_Instance, so a
	/// later re-creation skips Init.
	/// </summary>
	private static bool m_initialized = false;
	
	public static bool HasInstance
	{
		get { return m_Instance != null;}
	}
	
	public static T Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType( typeof(T) ) as T;
				
				if (m_Instance == null)
				{
					Logger.LogWarning("No instance of " + typeof(T).ToString() + ", a temporary one is created.");
					
					// If the scene has no T, this builds a new GameObject named after T that
					// carries a T component and keeps it across scene loads.
					m_Instance = new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>();
					
					// Problem during the creation, this should not happen
					DontDestroyOnLoad(m_Instance.gameObject);
					if (m_Instance == null)
					{
						Logger.LogError("Problem during the creation of " + typeof(T).ToString());
					}
				}
				
				if (!m_initialized)
				{
					m_Instance.Init();
					m_initialized = true;
				}
			}
			return m_Instance; 
		}  
	}

    void Awake ()
	{
		// A later T that wakes while an instance already exists is left alone, neither destroyed
		// nor initialized.
		if (m_Instance == null)
		{
			m_Instance = this as T;
			if (!m_initialized)
			{    
				m_Instance.Init();
				DontDestroyOnLoad(m_Instance.gameObject);
				m_initialized = true; 
			}                   
		}
	}
    
    public virtual void Init() 
    { 
        
    }

    // Make sure the instance isn't referenced anymore when the user quit the application
    void OnApplicationQuit () 
    {
		m_Instance = null;
	}
}
