/*
 * Generic base that makes a UICanvas subclass a single shared instance. Instance returns a cached
 * object, or else looks for one in the scene, or else creates one from the Resources prefab named
 * by the type's SingletonAttribute. Awake removes later duplicates, and OnDestroy clears the
 * cached flag so the next access searches again. SetOnHide registers one callback that runs each
 * time the canvas is disabled.
 */
using System;
using System.Reflection;
using UnityEngine;

public class SingletonUICanvas<T> : UICanvas where T : UICanvas
{
    /// <summary>
    /// Static fields belong to each closed generic type, so every T has its own instance and flag.
    /// </summary>
    private static T _instance;
    private static bool _instantiated = false;
    protected bool isDestroy;

    private Action _onHide;

    public virtual void Awake()
    {
        base.Awake();
        // The canvas starts hidden and is rendered by the main camera. FindObjectsOfType includes
        // this object, so more than one result means another T already exists. This copy then
        // destroys itself and sets isDestroy for subclasses to check.
        this.canvas.enabled = false;
        this.isShow = false;
        this.canvas.worldCamera = Camera.main;

        isDestroy = false;
        T[] objs = FindObjectsOfType<T>();
        if (objs.Length > 1)
        {
            isDestroy = true;
            Destroy(this.gameObject);
        }
    }

    public static bool Instantiated
    {
        get
        {
            return _instantiated;
        }
    }

    public static T Instance
    {
        get
        {
            if (_instantiated)
            {
                return _instance;
            }
            Type type = typeof(T);

            SingletonAttribute attribute = Attribute.GetCustomAttribute(type, typeof(SingletonAttribute)) as SingletonAttribute;

            // Extra scene copies beyond the first are destroyed immediately. With none in the
            // scene, null is returned when there is no attribute, no resource name or no prefab at
            // that path. Otherwise the prefab is instantiated, named after the type and, if
            // IsDontDestroy is set, kept across scene loads.
            T[] Ts = FindObjectsOfType<T>();
            if (Ts.Length > 0)
            {
                _instance = Ts[0];
                if (Ts.Length > 1)
                {
                    for (int i = 1; i < Ts.Length; i++)
                    {
                        DestroyImmediate(Ts[i].gameObject);
                    }
                }
                if (attribute != null && attribute.IsDontDestroy)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
                _instantiated = true;
                return _instance;
            }
            else
            {
                if (attribute == null)
                {
                    return default(T);
                }
                else
                {
                    if (string.IsNullOrEmpty(attribute.Name))
                    {
                        return default(T);
                    }
                    else
                    {
                        GameObject prefab = Resources.Load(attribute.Name) as GameObject;
                        if (prefab == null)
                        {
                            return default(T);
                        }
                        else
                        {
                            GameObject instanceObject = Instantiate(prefab) as GameObject;
                            _instance = instanceObject.GetComponent<T>();
                            instanceObject.name = type.ToString();
                            if (attribute.IsDontDestroy)
                            {
                                DontDestroyOnLoad(_instance.gameObject);
                            }
                            _instantiated = true;
                            return _instance;
                        }
                    }
                }
            }
        }
        private set
        {
            _instance = value;
            _instantiated = value != null ? true : false;
        }
    }

    public virtual void OnDestroy()
    {
        _instantiated = false;
    }

    public void SetOnHide(Action action)
    {
        _onHide = action;
    }

    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
        if (_onHide != null)
        {
            _onHide();
        }
    }
}
