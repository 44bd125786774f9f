/*
 * Checks two helpers against the host's recorded state. An AudioTrigger plays its clip set at most
 * once per interval, either through its own AudioSource or through a spawned source that is later
 * destroyed. A MaterialFactory keeps one material per shader name until Dispose destroys them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class AudioAndMaterialTests : EngineTest
{
    [Fact]
    public void AudioTriggerPlaysItsSetThroughItsOwnSourceOrTheSoundPlayerOncePerInterval()
    {
        var clip = Clip("boing");
        var set = ScriptableObject.CreateInstance<AudioSet>();
        set.clips = new[] { clip };
        new GameObject("sounds").AddComponent<ProcAudioSource>();
        var go = new GameObject("trigger");
        var source = go.AddComponent<AudioSource>();
        var trigger = go.AddComponent<AudioTrigger>();
        trigger.clips = set;
        Host.Run(0.1f);

        Host.Send(go, "OnTriggerEnter");
        // The second enter falls inside the interval, so Host.played holds the object's own source
        // only once, with a pitch randomised within 0.8 to 1.2.
        Host.Send(go, "OnTriggerEnter");
        Assert.Same(source, Host.played.Single());
        Assert.Same(clip, source.clip);
        Assert.InRange(source.pitch, 0.8f, 1.2f);

        // After 0.2 s more the interval has passed, and with useProcAudioSource the play goes to a
        // new source placed at the trigger's position.
        Host.Run(0.2f);
        trigger.useProcAudioSource = true;
        go.transform.position = new Vector3(2f, 0f, 3f);
        Host.Send(go, "OnTriggerEnter");
        var shot = Host.played.Last();
        Assert.NotSame(source, shot);
        Assert.Same(clip, shot.clip);
        Assert.Equal(go.transform.position, shot.transform.position);

        Host.Run(2f);
        // The spawned shot is expected destroyed within 2 s; the test compares with == null
        // because the reference itself is still held.
        Assert.True(shot == null);
    }

    [Fact]
    public void MaterialFactoryKeepsOneMaterialPerShaderAndDisposeDestroysThem()
    {
        Host.AddShader("Hidden/Post FX/Blit");
        var factory = new MaterialFactory();
        var material = factory.Get("Hidden/Post FX/Blit");
        Assert.Same(material, factory.Get("Hidden/Post FX/Blit"));
        Assert.Equal("PostFX - Blit", material.name);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));

        factory.Dispose();
        // Destruction takes effect with the frame, hence the Frame before the null check;
        // afterwards Get builds a fresh material for the same shader.
        Host.Frame();
        Assert.True(material == null);
        Assert.NotSame(material, factory.Get("Hidden/Post FX/Blit"));
    }
}
