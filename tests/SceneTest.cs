/*
 * Base for xUnit tests over static World and EventManager state, which the constructor resets
 * before every test; parallel runs are disabled so that no two tests touch those statics at once.
 * Frames advances the world, and the helpers place a configured player or noise source.
 */
using Fabric;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty world and builds its objects as a scene does: inactive, fields
/// set, then activated.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        World.Clear();
        EventManager.Played.Clear();
        // Fixed step, so 50 frames account for 50 × 0.02 = 1 second wherever Step reads deltaTime.
        Time.deltaTime = 0.02f;
    }

    protected static void Frames(int count)
    {
        // A count of zero or less steps nothing.
        for (int i = 0; i < count; i++)
        {
            World.Step();
        }
    }

    protected static GameObject Inactive(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        return go;
    }

    protected static PlayerController Player(Vector3 position)
    {
        GameObject go = Inactive("Player", position);
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<Animator>();
        PlayerController player = go.AddComponent<PlayerController>();
        player.moveSpeed = 5f;
        player.rotSpeed = 100f;
        player.IsActive = true;
        go.SetActive(true);
        return player;
    }

    protected static NoiseTest Noise(Vector3 position, float level)
    {
        GameObject go = Inactive("Noise", position);
        go.AddComponent<SphereCollider>();
        NoiseTest noise = go.AddComponent<NoiseTest>();
        noise.m_noiseLevel = level;
        noise.m_carryDistance = 10f;
        noise.IsActive = true;
        go.SetActive(true);
        return noise;
    }
}
