/*
 * Reuses components made from one prefab: GetObject hands out the first stored object that passes
 * Condition (by default, any inactive one) or else creates a new child and stores it. Subclasses
 * react to hand-outs and returns through the two virtual hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectsPool<T>:MonoBehaviour where T:Component
{
    [SerializeField] private T _prefab;
    protected List<T> _objects;

    public T Prefab => _prefab;

    /// <summary>
    /// Start must have run first, since Init creates the list there; new objects spawn at the
    /// pool's position with the prefab's rotation.
    /// </summary>
    public T GetObject()
    {
        if (_objects.Count > 0)
        {
            for (int i = 0; i < _objects.Count; i++)
            {
                if (Condition(_objects[i]) == true)
                {
                    OnGetObject(_objects[i]);
                    return _objects[i];
                }
            }
        }

        T newObject = Instantiate(_prefab, transform.position, Prefab.transform.rotation, transform);
        _objects.Add(newObject);
        OnGetObject(newObject);
        return newObject;
    }

    public void ReturnObject(T obj)
    {
        // Returning only runs the hook; deactivating the object is up to the caller or subclass.
        if(_objects.Contains(obj))
            OnObjectReturn(obj);
        else
            Debug.LogError("Trying return the object that does not belong to the pool!");
    }

    public virtual void OnGetObject(T obj){}
    public virtual void OnObjectReturn(T obj){}

    private void Start()
    {
        Init();
    }

    protected virtual void Init()
    {
        _objects = new List<T>();
    }

    protected virtual bool Condition(T obj)
    {
        return obj.gameObject.activeInHierarchy == false;
    }
}
