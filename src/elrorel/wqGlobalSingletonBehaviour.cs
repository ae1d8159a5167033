/*
 * A singleton that lives for the whole run: the first instance survives scene loads, and a copy
 * that a later scene brings destroys itself.
 */
using UnityEngine;

namespace elrorel
{
    public class wqGlobalSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T I
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        public static T Instance { get { return I; } }

        protected virtual void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this as T;
            DontDestroyOnLoad(gameObject);
            DoAwake();
        }

        public virtual void DoAwake()
        {
        }

        public virtual void DoDestroy()
        {
        }

        public virtual void OnDestroy()
        {
            if (instance == this)
            {
                DoDestroy();
                instance = null;
            }
        }
    }
}
