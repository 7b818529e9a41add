/*
 * Lets code without its own host object run a coroutine: each call creates a new GameObject that
 * survives scene loads, runs the routine on it, and destroys it once the routine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coroutiner
{
    public static Coroutine StartCoroutine(IEnumerator iterationResult)
    {
        GameObject gameObject = new GameObject("Coroutiner");

        CoroutinerInstance loadRoutine = gameObject.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;

        return loadRoutine.ProcessWork(iterationResult);
    }
}
public class CoroutinerInstance : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
    public Coroutine ProcessWork(IEnumerator iterationResult)
    {
        return StartCoroutine(DestroyWhenComplete(iterationResult));
    }
    public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
    {
        // The host waits for the whole nested routine, so the object is destroyed only after the
        // work completes.
        yield return StartCoroutine(iterationResult);
        Destroy(gameObject);
    }
}
