using System;
using System.Reflection;
using OldPeopleAwarenessProgram;
using UnityEngine;

/// <summary>
/// Plays the engine's part for one scene: builds it on the stand-in, then runs it frame by
/// frame while scripted input plays the user's part.
/// </summary>
public static class Program
{
    private static GameObject Inactive(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        return go;
    }

    private static T Guard<T>(string name, Vector3 position, float hearing, Transform patrolPoint) where T : AwarenessBase
    {
        GameObject go = Inactive(name, position);
        SphereCollider trigger = go.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = hearing;
        T guard = go.AddComponent<T>();
        guard.m_AwarenessTrigger = trigger;
        guard.m_Exclamationmark = new GameObject(name + "'s exclamation mark");
        guard.m_Exclamationmark.SetActive(false);
        guard.m_AwarenessChangeCallback = state => Console.WriteLine("{0:F2}s {1}: {2} at {3}", Time.time, name, state, go.transform.position);
        // A protected serialized field, filled as the engine's loader fills it.
        typeof(AwarenessBase).GetField("m_patrolPoint", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(guard, patrolPoint);
        return guard;
    }

    public static void Main()
    {
        GameObject playerGo = Inactive("Player", new Vector3(13, 0, 0));
        playerGo.AddComponent<Rigidbody>();
        playerGo.AddComponent<CapsuleCollider>();
        GameObject model = new GameObject("Player model");
        model.transform.SetParent(playerGo.transform);
        model.AddComponent<Animator>();
        PlayerController player = playerGo.AddComponent<PlayerController>();
        player.moveSpeed = 4f;
        player.rotSpeed = 10f;
        player.IsActive = true;

        AwarenessBase guard = Guard<AwarenessBase>("Guard", Vector3.zero, 8f, null);

        Transform patrolPoint = new GameObject("Patrol point").transform;
        patrolPoint.position = new Vector3(8, 0, -20);
        PatrolAwareness patrol = Guard<PatrolAwareness>("Patrol guard", new Vector3(0, 0, -20), 5f, patrolPoint);
        patrol.m_OriginalState = AwarenessState.Patrolling;
        patrol.m_secondBase = patrolPoint;

        GameObject tvGo = Inactive("TV", new Vector3(7, 0, 0));
        tvGo.AddComponent<Animator>();
        SphereCollider tvTrigger = tvGo.AddComponent<SphereCollider>();
        tvTrigger.isTrigger = true;
        tvTrigger.radius = 2f;
        TV tv = tvGo.AddComponent<TV>();
        tv.audioEvents = new[] { "SFX/TV/On", "SFX/TV/Show", "SFX/TV/Laughter" };
        tv.audioOffset = new GameObject("TV speaker");
        tv.m_noiseLevel = 8f;
        tv.m_carryDistance = 14f;

        foreach (GameObject go in new[] { playerGo, guard.gameObject, patrol.gameObject, tvGo })
        {
            go.SetActive(true);
        }

        for (int frame = 1; frame <= 600; frame++)
        {
            float t = frame * Time.deltaTime;
            Input.SetAxis("Horizontal", t <= 1f ? -1 : t > 1.5f && t <= 3.5f ? 1 : 0);
            if (frame == 25)
            {
                Input.Press(KeyCode.I);
            }
            if (frame == 60)
            {
                Input.Press(KeyCode.E);
            }

            World.Step();

            if (frame % 50 == 0)
            {
                Console.WriteLine("{0:F2}s player at {1} facing {2:F0} degrees; patrol guard at {3}", Time.time, playerGo.transform.position, playerGo.transform.rotation.eulerAngles.y, patrol.transform.position);
            }
        }
    }
}
