using UnityEngine;
using System;

// Requirements:
//			-	Use the attribute [Singleton("NAME")] with you singleton class.
//				"NAME" referring a gameobject in the hierarchy at root level
//				or a prefab in Resources folder that can be instantiated otherwise.
//			-	Call "Init()" somewhere first before using the singleton
//				"virtual void Awake()" is a possible function.

/// <summary>
/// Singleton Component Base Class
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected bool isDestroy = false;

    /// <summary>
    /// A copy beyond the first destroys itself; isDestroy lets subclasses skip setup. Destroy is
    /// deferred, so OnAwake still runs.
    /// </summary>
    public virtual void Awake()
    {
        isDestroy = false;

        var instance = FindObjectsOfType<T>();
        if (instance.Length > 1)
        {
            isDestroy = true;
            Destroy(gameObject);
        }
        OnAwake();
    }

    protected virtual void OnAwake()
    {

    }
    #region --Singleton--
    /// <summary>
    /// Static per closed generic type, so each T keeps its own instance.
    /// </summary>
    private static T _instance;

    /// <summary>
    /// Lookup order: cached value, then scene objects, then the Resources prefab named by the
    /// attribute. Logs an error and returns null if the attribute is missing, its name is empty or
    /// the prefab fails to load.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instantiated)
                return _instance;
            var t = typeof(T);
            SingletonAttribute attr = Attribute.GetCustomAttribute(t, typeof(SingletonAttribute)) as SingletonAttribute;
            var instance = FindObjectsOfType<T>();
            if (instance.Length > 0)
            {
                _instance = instance[0];
                if (instance.Length > 1)
                {
                    for (int i = 1; i < instance.Length; ++i)
                    {
                        // DestroyImmediate removes the extras before this getter returns.
                        DestroyImmediate(instance[i].gameObject);
                    }
                }

                if (attr != null && attr.IsDontDestroy)
                {
                    // Applied to an instance found in the scene; a prefab clone is handled below.
                    DontDestroyOnLoad(_instance.gameObject);
                }
                _instantiated = true;

                return _instance;
            }

            if (attr == null)
            {
                Debug.LogError("Singleton" + typeof(T).ToString() + ": Base Class Need Attribute: [Singleton \"Name or Path\"]");
                return null;
            }

            if (string.IsNullOrEmpty(attr.Name))
            {
                Debug.LogError("Singleton" + typeof(T).ToString() + ": Attribute's Name Is Empty");
                return null;
            }

            var prefab = Resources.Load(attr.Name) as GameObject;

            if (prefab == null)
            {
                Debug.LogError("Singleton " + typeof(T).ToString() + ": Failed to load a prefab at resource path [" + attr.Name + "]");
                return null;
            }

            var clone = Instantiate(prefab);

            _instance = clone.GetComponent<T>();
            // The clone is renamed to the type name.
            clone.name = t.ToString();
            if (attr.IsDontDestroy)
            {
                DontDestroyOnLoad(clone);
            }
            _instantiated = true;

            return _instance;
        }
        private set
        {
            _instance = value;
            _instantiated = _instance != null;
        }
    }

    private static bool _instantiated;

    public static bool Instantiated
    {
        get
        {
            return _instantiated;
        }
    }
    #endregion
    /// <summary>
    /// Empty; calling it only forces the Instance lookup.
    /// </summary>
    public void Init()
    {
    }

    private void OnDestroy()
    {
        // Runs on any copy, including destroyed duplicates, so the next Instance access searches
        // again.
        _instantiated = false;
    }
}

/// <summary>
/// Singleton's custom attribute
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class SingletonAttribute : Attribute
{
    public readonly string Name;
    public readonly bool IsDontDestroy;
    public SingletonAttribute(string _name, bool _isDontDestroy)
    {
        Name = _name;
        IsDontDestroy = _isDontDestroy;
    }
    public SingletonAttribute(string _name)
    {
        Name = _name;
        IsDontDestroy = false;
    }
}
