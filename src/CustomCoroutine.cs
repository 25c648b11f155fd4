/*
 * Runs a routine that takes two to five typed arguments as a Unity coroutine on an owner
 * MonoBehaviour, with one class per argument count. Start wraps the routine in Process and stores
 * the returned handle in the shared base field, so IsProcessing stays true until the run ends.
 * Process yields the routine, then clears the handle and raises Finished. Stop halts the run
 * early, clears the handle and raises nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenject;

public class CustomCoroutine<T, V> : CustomCoroutineBase
{
    /// <summary>
    /// Set once in the constructor and called anew on each run, so each run gets a fresh enumerator
    /// built from its own arguments.
    /// </summary>
    private Func<T, V, IEnumerator> _routine;

    public override event Action Finished;

    public CustomCoroutine(MonoBehaviour owner, Func<T, V, IEnumerator> routine)
    {
        _routine = routine;
        _owner = owner;
    }

    public void Start(T arg, V arg2)
    {
        // The handle is kept so Stop can halt this run and IsProcessing can report it.
        _coroutine = _owner.StartCoroutine(Process(arg, arg2));
    }

    public void Stop()
    {
        // Stopping when nothing runs, or after a run has finished and cleared the handle, does
        // nothing.
        if (_coroutine == null)
        {
            return;
        }

        // A stopped Process never resumes past its yield, so Finished is not raised and the handle
        // has to be cleared here instead.
        _owner.StopCoroutine(_coroutine);
        _coroutine = null;
    }

    private IEnumerator Process(T arg, V arg2)
    {
        // Yielding an IEnumerator makes Unity run the routine as a nested coroutine and resume
        // here only once it has ended.
        yield return _routine(arg, arg2);

        // The handle is cleared before Finished fires, so a handler may start the routine again.
        _coroutine = null;
        Finished?.Invoke();
    }
}

public class CustomCoroutine<T, V, R> : CustomCoroutineBase
{
    private Func<T, V, R, IEnumerator> _routine;

    public override event Action Finished;

    public CustomCoroutine(MonoBehaviour owner, Func<T, V, R, IEnumerator> routine)
    {
        _routine = routine;
        _owner = owner;
    }

    public void Start(T arg, V arg2, R arg3)
    {
        _coroutine = _owner.StartCoroutine(Process(arg, arg2, arg3));
    }

    public void Stop()
    {
        if (_coroutine == null)
        {
            return;
        }

        _owner.StopCoroutine(_coroutine);
        _coroutine = null;
    }

    private IEnumerator Process(T arg, V arg2, R arg3)
    {
        yield return _routine(arg, arg2, arg3);

        // Same order as the two-argument class: clear the handle first, then notify.
        _coroutine = null;
        Finished?.Invoke();
    }
}

public class CustomCoroutine<T, V, R, E> : CustomCoroutineBase
{
    private Func<T, V, R, E, IEnumerator> _routine;

    public override event Action Finished;

    public CustomCoroutine(MonoBehaviour owner, Func<T, V, R, E, IEnumerator> routine)
    {
        _routine = routine;
        _owner = owner;
    }

    public void Start(T arg, V arg2, R arg3, E arg4)
    {
        _coroutine = _owner.StartCoroutine(Process(arg, arg2, arg3, arg4));
    }

    public void Stop()
    {
        if (_coroutine == null)
        {
            return;
        }

        _owner.StopCoroutine(_coroutine);
        _coroutine = null;
    }

    private IEnumerator Process(T arg, V arg2, R arg3, E arg4)
    {
        yield return _routine(arg, arg2, arg3, arg4);

        _coroutine = null;
        Finished?.Invoke();
    }
}

public class CustomCoroutine<T, V, R, E, N> : CustomCoroutineBase
{
    private Func<T, V, R, E, N, IEnumerator> _routine;

    public override event Action Finished;

    public CustomCoroutine(MonoBehaviour owner, Func<T, V, R, E, N, IEnumerator> routine)
    {
        _routine = routine;
        _owner = owner;
    }

    public void Start(T arg, V arg2, R arg3, E arg4, N arg5)
    {
        _coroutine = _owner.StartCoroutine(Process(arg, arg2, arg3, arg4, arg5));
    }

    public void Stop()
    {
        if (_coroutine == null)
        {
            return;
        }

        _owner.StopCoroutine(_coroutine);
        _coroutine = null;
    }

    private IEnumerator Process(T arg, V arg2, R arg3, E arg4, N arg5)
    {
        yield return _routine(arg, arg2, arg3, arg4, arg5);

        _coroutine = null;
        Finished?.Invoke();
    }
}
