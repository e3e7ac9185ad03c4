using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The pool examples and the effect scripts, through the host-only scenes PoolExamples and Effects.
public class PoolAndEffectTests : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public PoolAndEffectTests()
    {
        TestWorld.NewRun();
        Console.SetOut(log);
    }

    public void Dispose() { Console.SetOut(console); }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    int Count(string text) { return Regex.Matches(log.ToString(), Regex.Escape(text)).Count; }

    [Fact]
    public void PoolExamplesReuseDespawnedInstances()
    {
        Load("PoolExamples");
        Engine.Run(3.5f);
        // DespawnItself returned Spark001 after 2.5 s; the spawner's next spawn reused it
        Assert.Equal(1, Count("OnDespawned unning for 'Spark001' in pool 'Projectiles'"));
        Assert.Equal(2, Count("OnSpawned running for 'Spark001' in pool 'Projectiles'"));
        // the music despawned at 2 s comes back at 3 s; the dead smoke is reused by ParticleWaitTest
        Assert.Equal(2, Count("OnSpawned running for 'Music001' in pool 'Audio'"));
        Assert.Equal(2, Count("OnSpawned running for 'Smoke001' in pool 'Particles'"));
        Assert.Equal(0, Count("Smoke002"));

        Engine.Run(2);
        // the stopped music stays spawned; the smoke respawned at 3.25 s was despawned 2 s later and reused
        GameObject music = GameObject.Find("Music001");
        Assert.True(music.activeSelf && !music.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(3, Count("OnSpawned running for 'Smoke001' in pool 'Particles'"));
        // a shot at 0, 2 and 4 s, never despawned
        Assert.Equal(3, GameObject.Find("Audio").transform.Cast<Transform>().Count(t => t.name.StartsWith("Shot") && t.gameObject.activeSelf));
    }

    [Fact]
    public void DeleteAndCreateInSameFrameKeepsTheNewPoolThenDestroyAllEndsEveryPool()
    {
        Load("PoolDeleteAndCreate");
        Engine.Run(0.1f);
        SpawnPool first = PoolManager.Pools["Shapes"];
        Engine.Run(2);
        // destroyed and created in one frame: the new pool keeps the name, and the delegate ran for both
        SpawnPool second = PoolManager.Pools["Shapes"];
        Assert.True(first == null && second != null);
        Assert.Equal(2, Count("OnCreatedDelegateExample RunMe ran for pool Shapes"));

        Engine.Run(2);
        // DestroyAll ended the pool, then the loop made a third
        Assert.Equal(new[] { "Shapes" }, UnityEngine.Object.FindObjectsOfType<SpawnPool>().Select(p => p.poolName));
        Assert.Equal(3, Count("OnCreatedDelegateExample RunMe ran for pool Shapes"));
    }

    [Fact]
    public void EffectScriptsActOnTheirObjectsOverTime()
    {
        Load("Effects");
        Transform soldier = GameObject.Find("DeadSoldier").transform, ragdoll = GameObject.Find("Ragdoll").transform;
        Rigidbody turret = GameObject.Find("Turret").GetComponent<Rigidbody>();
        Engine.Run(0.7f);
        // the push force goes first, the colliders later
        Assert.True(ragdoll.GetComponent<ConstantForce>() == null);
        Assert.True(ragdoll.GetComponentsInChildren<Collider>().All(c => c.enabled));
        Engine.Run(0.6f);
        Assert.True(ragdoll.GetComponentsInChildren<Collider>().All(c => !c.enabled));
        Assert.True(ragdoll.position.y < 0.6f);
        // the turret hit the layer-8 ground: no collider, no gravity, a slow sink
        Assert.False(turret.GetComponent<Collider>().enabled || turret.useGravity);
        float y = turret.transform.position.y;
        Engine.Run(1);
        Assert.InRange(y - turret.transform.position.y, 0.05f, 0.3f);

        Engine.Run(2.9f);
        Assert.True(GameObject.Find("SmokePuff") == null);
        Engine.Run(2.7f);
        // 7.9 s of sinking at 1 unit a second, then gone at 8 s
        Assert.InRange(soldier.position.y, 1 - 7.95f, 1 - 7.85f);
        Engine.Run(0.2f);
        Assert.True(soldier == null);
    }

    [Fact]
    public void EffectScriptsCalledFromTheSceneButtons()
    {
        Load("Effects");
        Engine.Run(0.1f);
        Assert.Equal("Effects", SceneManager.GetActiveScene().name);
        Assert.Equal(Color.red, GameObject.Find("Flames").GetComponent<ParticleSystem>().colorOverLifetime.color.Start);
        CarCreating car = UnityEngine.Object.FindObjectOfType<CarCreating>();
        Assert.True(car.rb.centerOfMass == new Vector3(0, -0.3f, 0.4f));

        Program.Press("DestroyCrate");
        Program.Press("FireBeam");
        Assert.True(GameObject.Find("Crate") == null);
        Assert.Equal(new[] { new Vector3(0, 1, -4), new Vector3(8, 1, -4) }, GameObject.Find("Beam").GetComponent<LineRenderer>().positions);

        // a second call adds more colliders, and the fields keep the first
        Program.Press("CreateWheelColliders");
        WheelCollider first = car.LeftFrontWheelCollider;
        Program.Press("CreateWheelColliders");
        Assert.Equal(2, car.LeftFrontWheel.GetComponents<WheelCollider>().Length);
        Assert.Same(first, car.LeftFrontWheelCollider);

        // cached bounds stay until Clear; a collider without a renderer is never cached
        Program.Press("ReadBounds");
        Engine.Run(1);
        Program.Press("ReadBounds");
        Program.Press("ClearBounds");
        Program.Press("ReadBounds");
        string[] soldier = log.ToString().Split('\n').Where(l => l.StartsWith("Bounds of DeadSoldier")).ToArray();
        Assert.Equal(3, soldier.Length);
        Assert.True(soldier[0] == soldier[1] && soldier[1] != soldier[2]);
        Assert.Equal(3, Count("Bounds of TriggerZone: no renderer"));
    }
}
