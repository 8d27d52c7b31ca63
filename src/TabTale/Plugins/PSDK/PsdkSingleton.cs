/*
 * Provides one lazily found or created instance of a MonoBehaviour type T that survives scene
 * loads. Instance first searches the scene for an existing T and logs an error if more than one is
 * present. If none is found, it builds a new GameObject named after T's short type name. Awake
 * keeps the first instance and destroys any later duplicate. OnDestroy sets a flag that makes
 * Instance return null from then on.
 */
using System;

using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public class PsdkSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// Static fields belong to each closed type, so every T has its own instance, lock and
        /// quitting flag.
        /// </summary>
        private static T _instance;

        private static object _lock = new object();


        public static T Instance
        {
            get
            {
                // Once any instance of this T is destroyed, Instance returns null instead of
                // building a new object.
                if (applicationIsQuitting)
                {
                    return null;
                }

                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = (T)FindObjectOfType(typeof(T));

                        if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            Debug.LogError("[PsdkSingleton] Something went really wrong " +
                                           " - there should never be more than 1 singleton!" +
                                           " Reopenning the scene might fix it.");
                            return _instance;
                        }

                        if (_instance == null)
                        {
                            GameObject singleton = new GameObject();
                            _instance = singleton.AddComponent<T>();
                            string[] splitName = typeof(T).ToString().Split('.');
                            // For example, a T of TabTale.Plugins.PSDK.Foo gives the GameObject
                            // the name Foo.
                            singleton.name = splitName[splitName.Length-1];

                            DontDestroyOnLoad(singleton);
                        }
                    }

                    return _instance;
                }
            }
        }

        private static bool applicationIsQuitting = false;

        protected virtual void OnDestroy()
        {
            applicationIsQuitting = true;
        }

        protected virtual void Awake()
        {
            if (_instance && _instance != this)
            {
                // Immediately destroy new Singleton.
                DestroyImmediate(gameObject);
                // DestroyImmediate runs the duplicate's OnDestroy at once, which sets the flag, so
                // it is cleared here to keep Instance working.
                applicationIsQuitting = false;
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                _instance = gameObject.GetComponent<T>();
            }
        }
    }

}
