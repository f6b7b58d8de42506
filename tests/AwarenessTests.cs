using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OldPeopleAwarenessProgram;
using UnityEngine;
using Xunit;

public class AwarenessTests : SceneTest
{
    private readonly List<AwarenessState> states = new List<AwarenessState>();

    private T Guard<T>(Vector3 position, float hearing, AwarenessState original = AwarenessState.Dormant, Transform patrolPoint = null) where T : AwarenessBase
    {
        GameObject go = Inactive("Guard", position);
        SphereCollider trigger = go.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = hearing;
        T guard = go.AddComponent<T>();
        guard.m_AwarenessTrigger = trigger;
        guard.m_Exclamationmark = new GameObject("!");
        guard.m_Exclamationmark.SetActive(false);
        guard.m_OriginalState = original;
        guard.m_AwarenessChangeCallback = states.Add;
        typeof(AwarenessBase).GetField("m_patrolPoint", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(guard, patrolPoint);
        go.SetActive(true);
        return guard;
    }

    private static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            World.Step();
        }
        Assert.True(done());
    }

    [Fact]
    public void GuardCountsActorsInItsTriggerAndIgnoresADragAtTheThreshold()
    {
        AwarenessBase guard = Guard<AwarenessBase>(Vector3.zero, 5);
        NoiseTest noise = Noise(new Vector3(5, 0, 0), 6);

        Frames(5);
        Assert.Equal(1, guard.NoiseActorCount);
        Assert.Equal(AwarenessState.Dormant, guard.m_CurrentState);

        noise.transform.position = new Vector3(9, 0, 0);
        Frames(1);
        Assert.Equal(0, guard.NoiseActorCount);
    }

    [Fact]
    public void AlertedGuardPausesWalksToTheNoiseLoitersAndReturns()
    {
        AwarenessBase guard = Guard<AwarenessBase>(Vector3.zero, 10);
        NoiseTest noise = Noise(new Vector3(5, 0, 0), 8);
        List<(float time, Vector3 position)> changes = new List<(float, Vector3)>();
        guard.m_AwarenessChangeCallback += state => changes.Add((Time.time, guard.transform.position));

        Frames(1);
        Assert.Equal(AwarenessState.InitiateAlert, guard.m_CurrentState);
        Assert.True(guard.m_Exclamationmark.activeSelf);
        Frames(70);
        Assert.Equal(Vector3.zero, guard.transform.position);

        RunUntil(() => states.Count == 6);
        Assert.Equal(new[] { AwarenessState.InitiateAlert, AwarenessState.Alerted, AwarenessState.RecentlyAlerted, AwarenessState.ReturnToTask, AwarenessState.Dormant, AwarenessState.InitiateAlert }, states);
        Assert.Equal(1.5f, changes[1].time - changes[0].time, 1);
        Assert.True((changes[2].position - noise.transform.position).magnitude <= 0.5f);
        Assert.Equal(2f, changes[3].time - changes[2].time, 1);
        Assert.True(changes[4].position.magnitude <= 0.5f);
    }

    [Fact]
    public void GuardChasesAMovingTargetLouderThanSix()
    {
        PlayerController player = Player(new Vector3(2, 0, 0));
        player.m_NoiseLevel = 10f;
        player.moveSpeed = 1f;
        AwarenessBase guard = Guard<AwarenessBase>(Vector3.zero, 20);
        Input.SetAxis("Vertical", 1);

        RunUntil(() => guard.m_CurrentState == AwarenessState.Chasing);
        Frames(10);

        Assert.Equal(new[] { AwarenessState.InitiateAlert, AwarenessState.Alerted, AwarenessState.Chasing }, states);
        Assert.Equal(player.transform.position, guard.GetComponent<OldPeopleController>().target.position);
        Assert.True(guard.transform.position.x > 0 && guard.transform.position.z > 0);
    }

    [Fact]
    public void LouderActorTakesOverTheTarget()
    {
        AwarenessBase guard = Guard<AwarenessBase>(Vector3.zero, 10);
        int targetChanges = 0;
        guard.m_TargetChange = () => targetChanges++;
        Noise(new Vector3(5, 0, 0), 8);
        RunUntil(() => guard.m_CurrentState == AwarenessState.Alerted);
        Assert.Equal(1, targetChanges);

        NoiseTest louder = Noise(new Vector3(-2, 0, 0), 8);
        Frames(1);

        Assert.Equal(louder, guard.m_CurrentTarget);
        Assert.Equal(2, targetChanges);
    }

    [Fact]
    public void PatrollingGuardsRoundTheirPointsAndPatrolAgainAfterAnAlert()
    {
        Transform patrolPoint = new GameObject("Patrol point").transform;
        patrolPoint.position = new Vector3(6, 0, 0);
        AwarenessBase guard = Guard<AwarenessBase>(Vector3.zero, 2, AwarenessState.Patrolling, patrolPoint);
        Vector3 patrolSpawn = new Vector3(50, 0, 0);
        Transform second = new GameObject("second base").transform;
        second.position = new Vector3(50, 0, 6);
        PatrolAwareness patrol = Guard<PatrolAwareness>(patrolSpawn, 2, AwarenessState.Patrolling, second);
        patrol.m_secondBase = second;
        NoiseTest noise = Noise(new Vector3(52, 0, 3), 8);
        noise.IsActive = false;

        List<Vector3> guardVisits = new List<Vector3>(), patrolVisits = new List<Vector3>();
        void Visit(List<Vector3> visits, AwarenessBase walker, params Vector3[] points)
        {
            foreach (Vector3 point in points.Where(p => (walker.transform.position - p).magnitude <= 0.5f))
            {
                if (visits.Count == 0 || visits[visits.Count - 1] != point)
                {
                    visits.Add(point);
                }
            }
        }
        Func<bool> walk = () =>
        {
            Visit(guardVisits, guard, Vector3.zero, patrolPoint.position);
            Visit(patrolVisits, patrol, patrolSpawn, second.position);
            return patrolVisits.Count >= 4;
        };

        RunUntil(walk);
        Assert.Equal(new[] { Vector3.zero, patrolPoint.position, Vector3.zero, patrolPoint.position }, guardVisits.Take(4));
        Assert.Equal(new[] { patrolSpawn, second.position, patrolSpawn, second.position }, patrolVisits);

        noise.IsActive = true;
        RunUntil(() => patrol.m_CurrentState == AwarenessState.Alerted);
        noise.IsActive = false;
        RunUntil(() => patrol.m_CurrentState == AwarenessState.RecentlyAlerted);
        Assert.True((patrol.transform.position - noise.transform.position).magnitude <= 0.5f);
        RunUntil(() => patrol.m_CurrentState == AwarenessState.Patrolling);
        Assert.Equal(new[] { AwarenessState.Alerted, AwarenessState.RecentlyAlerted, AwarenessState.ReturnToTask, AwarenessState.Patrolling }, states);

        patrolVisits.Clear();
        RunUntil(walk);
        Assert.Equal(new[] { patrolSpawn, second.position, patrolSpawn, second.position }, patrolVisits);
    }
}
