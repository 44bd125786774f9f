using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's state is static: each test starts from a fresh one.
public abstract class EngineTest
{
    protected EngineTest()
    {
        Host.Reset();
        UnityEngine.Random.InitState(7);
    }

    protected static void Press(KeyCode key, float dt = 1f / 60f)
    {
        Host.SetKey(key, true);
        Host.Frame(dt);
        Host.SetKey(key, false);
    }

    // An event that writes entry into log each time it fires.
    protected static UnityEvent Logs(List<string> log, string entry)
    {
        var e = new UnityEvent();
        e.AddListener(() => log.Add(entry));
        return e;
    }

    protected static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(seconds * 100), 1, 100, false);
}
