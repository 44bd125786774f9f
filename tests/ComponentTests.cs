/*
 * Unit tests for single components: a random blendshape driver, a name cache, a pool stick and a
 * camera occluder. Each test builds a few GameObjects on the host that EngineTest resets, advances
 * time or frames, then checks the state the component left behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : EngineTest
{
    [Fact]
    public void RandomBlendshapeSingleDrivesItsBlendShapeEachFixedStep()
    {
        var go = new GameObject("face");
        var skin = go.AddComponent<SkinnedMeshRenderer>();
        var blend = go.AddComponent<RandomBlendshapeSingle>();
        blend.blendShapeIndex = 2;
        Host.Run(5f);
        Assert.True(blend.value > 0f);
        // value is a fraction, while the blend shape weight is on a 0 to 100 scale, so the weight
        // must equal value times 100, to three decimals.
        Assert.Equal(blend.value * 100f, skin.GetBlendShapeWeight(2), 3);
    }

    [Fact]
    public void CachedForgetsADestroyedObjectButKeepsANewerOneOfTheSameName()
    {
        // Cached keeps its registry in static state, so it is cleared first to stop entries from
        // other tests affecting Get.
        Cached.Clear();
        var first = new GameObject("Door");
        first.AddComponent<Cached>();
        Assert.Same(first, Cached.Get("Door"));
        UnityEngine.Object.Destroy(first);
        // Unity destroys objects only at the end of the frame, so one frame has to pass before the
        // destroyed entry counts as gone.
        Host.Frame();
        var plain = new GameObject("Door");
        // plain has no Cached component, yet Get still returns it once the old entry is dead.
        Assert.Same(plain, Cached.Get("Door"));

        var older = new GameObject("Gate");
        older.AddComponent<Cached>();
        var newer = new GameObject("Gate");
        newer.AddComponent<Cached>();
        // The newer Gate was registered last, and destroying the older one must not drop it from
        // the cache.
        UnityEngine.Object.Destroy(older);
        Host.Frame();
        Assert.Same(newer, Cached.Get("Gate"));
    }

    [Fact]
    public void PoolStickPushesTheClickedBallHorizontallyAwayFromTheCamera()
    {
        var cam = new GameObject("camera").AddComponent<Camera>();
        cam.transform.position = new Vector3(0f, 10f, -10f);
        // The ray from (0,10,-10) along (0,-9.5,10) reaches y = 0.5 at t = 1, exactly at the
        // ball's centre (0,0.5,0), so the screen-centre click hits the ball.
        cam.transform.rotation = Quaternion.LookRotation(new Vector3(0f, -9.5f, 10f));
        var ball = new GameObject("ball");
        ball.layer = 8;
        ball.transform.position = new Vector3(0f, 0.5f, 0f);
        ball.AddComponent<BoxCollider>();
        var rb = ball.AddComponent<Rigidbody>();
        var stick = new GameObject("stick").AddComponent<PoolStick>();
        // The mask holds only layer 8, the ball's layer.
        stick.targetLayerMask = 1 << 8;
        Host.SetMouse(Screen.width / 2f, Screen.height / 2f);
        Host.Frame();
        Host.SetKey(KeyCode.Mouse0, true);
        Host.Frame();
        Assert.Equal(0f, rb.velocity.y, 4);
        Assert.Equal(0f, rb.velocity.x, 4);
        // The camera-to-ball direction with its height dropped is pure +z, and one fixed step of
        // hitForce on a default 1 kg body gives a speed of hitForce times fixedDeltaTime.
        Assert.Equal(stick.hitForce * Time.fixedDeltaTime, rb.velocity.z, 4);
    }

    [Fact]
    public void CamOccluderShowsRenderersInsideTheScaledFootprintOnly()
    {
        var cam = new GameObject("camera");
        cam.transform.position = new Vector3(0f, 10f, 0f);
        cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        var occluder = cam.AddComponent<CamOccluder>();
        // The footprint is stretched by 1.5 in x and z. Renderers at x = 0 and x = 12 fall inside
        // it, and the one at x = 100 falls outside.
        occluder.cameraBoundsScale = new Vector3(1.5f, 1f, 1.5f);
        var renderers = new[] { 0f, 12f, 100f }.Select(x =>
        {
            var go = new GameObject("thing " + x);
            go.transform.position = new Vector3(x, 0f, 0f);
            go.AddComponent<CamOccludee>();
            // No MeshRenderer is added here. It comes with the CamOccludee.
            return go.GetComponent<MeshRenderer>();
        }).ToList();
        Host.Frame();
        Host.Frame();
        Assert.Equal(new[] { true, true, false }, renderers.Select(r => r.enabled));
    }
}
