/*
 * State shared by the CustomCoroutine classes: the owner that runs the coroutine, and the handle
 * that IsProcessing checks.
 */
using System;
using UnityEngine;

public abstract class CustomCoroutineBase
{
    protected MonoBehaviour _owner;
    protected Coroutine _coroutine;

    public bool IsProcessing
    {
        get { return _coroutine != null; }
    }

    public abstract event Action Finished;
}
