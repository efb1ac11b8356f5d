// Stand-in for the maker's service clients' singleton base (NORBERIO.LGSingleton<T>): one instance made on first use.
namespace NORBERIO
{
    public abstract class LGSingleton<T> where T : LGSingleton<T>, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                    instance.Init();
                }
                return instance;
            }
        }

        public static bool Initialized
        {
            get { return instance != null; }
        }

        /// <summary>Drops the instance, as a fresh start of the app does.</summary>
        public static void Release()
        {
            instance = null;
        }

        protected virtual void Init()
        {
        }
    }
}
