/*
 * A scene-local singleton: the one instance of T in the loaded scene, registered on Awake and
 * released when it is destroyed with its scene.
 */
using UnityEngine;

namespace elrorel
{
    public class wqLocalSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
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

        public static bool Inited { get { return instance != null; } }

        protected virtual void Awake()
        {
            instance = this as T;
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
