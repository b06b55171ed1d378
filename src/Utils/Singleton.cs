/*
 * Gives each subclass T one static instance. The first Awake claims the slot, and any later
 * instance destroys its own whole GameObject. OnDestroy frees the slot only when the current
 * holder is the one being destroyed.
 */
using UnityEngine;

namespace TeltaNix.Utils
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        static T m_Instance;
        public static T instance
        {
            get { return m_Instance; }
            protected set { m_Instance = value; }
        }

        public static bool IsInstanceExists
        {
            get { return m_Instance != null; }
        }

        protected virtual void Awake()
        {
            // Subclasses that override Awake must call base.Awake for the slot to be claimed.
            if (m_Instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                m_Instance = (T)this;
            }
        }

        protected virtual void OnDestroy()
        {
            if (m_Instance == this)
            {
                m_Instance = null;
            }
        }
    }
}
