/*
 * Generic base giving a UIPopup subclass one shared instance per type. Instance returns the cached
 * popup if flagged, or else adopts the first one in the scene, or else builds one from the
 * Resources prefab named in SingletonAttribute. Awake destroys any copy created while another
 * exists, and OnDestroy resets the flag so Instance searches again afterwards. The single
 * SetOnHide callback fires each time the canvas is disabled.
 */
using System;
using System.Reflection;
using UnityEngine;

public class SingletonUIPopup<T> : UIPopup where T : UIPopup
{
    private static T _instance;
    private static bool _instantiated = false;
    protected bool isDestroy;

    private Action _onHide;

    public virtual void Awake()
    {
        base.Awake();
        // Popups start with the canvas disabled and the main camera assigned. The search also
        // finds this object, so a count above one marks it as a duplicate that removes itself,
        // with isDestroy set for subclass Awake code.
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

            // When the scene holds several popups of type T, the first is kept and the rest are
            // destroyed at once. When it holds none, a missing attribute, an empty name or an
            // absent prefab each yield null. A loaded prefab is instantiated, renamed to the type
            // name and, if IsDontDestroy is set, kept through scene changes.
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
        // The setter keeps the flag in step with the value, so assigning null clears it.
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
