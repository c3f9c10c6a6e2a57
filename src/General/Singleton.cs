/*
 * Provides two lazy singletons. Singleton<T> makes a plain T with new() on first access.
 * MonoBehaviourSingleton<T> adds T to a new GameObject named after the type. Each closed type
 * keeps its own instance.
 */
using UnityEngine;

namespace Assets.Scripts.General
{
    public class Singleton<T> where T : new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }

    /// <summary>
    /// A component made on a GameObject of its own on first use.
    /// </summary>
    public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                // Unity's equality treats a destroyed object as null, so a destroyed instance is
                // made again on next access.
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }
    }
}
