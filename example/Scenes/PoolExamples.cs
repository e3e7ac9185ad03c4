// Host-only scene "PoolExamples": the PoolManager example scripts on the objects they belong to. Pools:
// "Projectiles" (sparks that despawn themselves), "Particles" (smoke for ParticleWaitTest), "Audio"
// (shots and music). Host-only scene "PoolDeleteAndCreate": DeleteAndCreateInSameFrame creating and
// destroying "Shapes" pools, apart from the pools above, as its DestroyAll ends every pool.
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    static void BuildPoolExamples()
    {
        // registered before any pool wakes, as its comment asks
        Make<OnCreatedDelegateExample>("OnCreatedDelegateExample");

        // prefabs, as assets: under an inactive holder they never wake, their clones do
        Transform prefabs = Make("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        ParticleSystem spark = PoolPrefab<ParticleSystem>("Spark", prefabs);
        spark.duration = 4;
        spark.gameObject.AddComponent<DespawnItself>();
        ParticleSystem smoke = PoolPrefab<ParticleSystem>("Smoke", prefabs);
        smoke.duration = 2.5f;
        smoke.transform.position = new Vector3(0, 2, 5);
        AudioSource shot = PoolPrefab<AudioSource>("Shot", prefabs);
        shot.clip = new AudioClip { name = "shot" };
        AudioSource music = PoolPrefab<AudioSource>("Music", prefabs);
        music.clip = new AudioClip { name = "music" };

        SpawnPool projectiles = Make<SpawnPool>("Projectiles");
        projectiles.poolName = "Projectiles";
        var sparks = Make<ReallySimpleParticleSpawner>("ParticleSpawner");
        sparks.transform.position = new Vector3(-5, 1, 0);
        sparks.poolName = "Projectiles";
        sparks.spawnInterval = 1;
        sparks.prefab = spark;

        SpawnPool particles = Make<SpawnPool>("Particles");
        particles.poolName = "Particles";
        var waitTest = Make<ParticleWaitTest>("ParticleWaitTest");
        waitTest.particlesPoolName = "Particles";
        waitTest.particleSystemPrefab = smoke;

        SpawnPool audio = Make<SpawnPool>("Audio");
        audio.poolName = "Audio";
        var audioSpawner = audio.gameObject.AddComponent<ReallySimpleAudioSpawner>();
        audioSpawner.spawnInterval = 2;
        audioSpawner.prefab = shot;
        audioSpawner.musicPrefab = music;

        Transform canvas = MakeCanvas();
        PoolsStatus(canvas);
        foreach (SpawnPool pool in new[] { projectiles, particles, audio })
        {
            Transform holder = pool.transform;
            Readout(pool.name + "Status", canvas, () => holder == null ? "destroyed" : string.Join(", ", holder.Cast<Transform>().Select(DescribePooled)));
        }
    }

    static void BuildPoolDeleteAndCreate()
    {
        Make<OnCreatedDelegateExample>("OnCreatedDelegateExample");
        Transform prefabs = Make("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        SpawnPool shapes = Make<SpawnPool>("Shapes", prefabs);
        shapes.poolName = "Shapes";
        Make<DeleteAndCreateInSameFrame>("DeleteAndCreateInSameFrame").poolPrefab = shapes;
        PoolsStatus(MakeCanvas());
    }

    static void PoolsStatus(Transform canvas)
    {
        Readout("PoolsStatus", canvas, () => string.Join(", ", UnityEngine.Object.FindObjectsOfType<SpawnPool>().Select(p => p.poolName)));
    }

    // a pooled prefab that logs its spawns and despawns
    static T PoolPrefab<T>(string name, Transform prefabs) where T : Component
    {
        T c = Make<T>(name, prefabs);
        c.gameObject.AddComponent<OnSpawnedExample>();
        return c;
    }

    static string DescribePooled(Transform inst)
    {
        string s = inst.name + (inst.gameObject.activeSelf ? "" : " (despawned)");
        AudioSource a = inst.GetComponent<AudioSource>();
        if (a != null) s += string.Format(System.Globalization.CultureInfo.InvariantCulture, " pitch {0:F2} {1}", a.pitch, a.isPlaying ? "playing" : "stopped");
        return s;
    }
}
