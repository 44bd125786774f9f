using System;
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

    protected static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(seconds * 100), 1, 100, false);
}
