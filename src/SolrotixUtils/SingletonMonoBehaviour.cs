using UnityEngine;

namespace SolrotixUtils
{
    /// <summary>
    /// Behaviour singleton: finds the object of type T in the scene or creates one, and keeps it
    /// across scene loads.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Object.FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    Object.DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }
}
