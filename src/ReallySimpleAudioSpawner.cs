using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleAudioSpawner : MonoBehaviour
{
    public float spawnInterval = 2;

    public AudioSource prefab;

    public AudioSource musicPrefab;

    SpawnPool pool;

    void Start()
    {
        // The SpawnPool must be on this same GameObject.
        pool = GetComponent<SpawnPool>();
        StartCoroutine(Spawner());

        // This spanws a musicPrefab only when it has one.
        if (musicPrefab != null)
            StartCoroutine(MusicSpawner());
    }

    /// <summary>
    /// Demonstrates three ends for a music instance: returned to the pool, or stopped while staying
    /// spawned.
    /// </summary>
    IEnumerator MusicSpawner()
    {
        // It's just an example, but you get the idea.
        var music = pool.Spawn(musicPrefab);
        yield return new WaitForSeconds(2);
        pool.Despawn(music.transform);

        yield return new WaitForSeconds(1);
        music = pool.Spawn(musicPrefab);
        yield return new WaitForSeconds(2);
        // Stop only silences the source. The instance remains spawned in the pool.
        music.Stop();

        yield return new WaitForSeconds(1);
        music = pool.Spawn(musicPrefab);
        yield return new WaitForSeconds(2);
        music.Stop();
    }

    IEnumerator Spawner()
    {
        // This will spawn a new prefab at the location of this object at the
        // interval specified.  The spawned prefab is in the pool.
        while (true)
        {
            // Spawns at this object's current position each time, so moving the spawner moves
            // later sounds.
            var sound = pool.Spawn(prefab, transform.position, transform.rotation);

            // Make the pitch of the sound random.
            sound.pitch = Random.Range(0.7f, 1.4f);

            // One sound every spawnInterval seconds, indefinitely. Instances are never despawned
            // here.
            yield return new WaitForSeconds( spawnInterval );
        }
    }
}
