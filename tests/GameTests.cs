using System;
using System.Linq;
using Fabric;
using OldPeopleAwarenessProgram;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    private static int PlayedCount(string eventName)
    {
        return EventManager.Played.Count(p => p.eventName == eventName);
    }

    [Fact]
    public void PlayerWalksFacingItsWayAndIdlesWithoutInput()
    {
        PlayerController player = Player(Vector3.zero);
        Animator anim = player.GetComponent<Animator>();

        Input.SetAxis("Horizontal", 1);
        Frames(2);
        Assert.Equal(2 * 5f * 0.02f, player.transform.position.x, 4);
        Assert.Equal(0f, player.transform.position.z);
        Vector3 facing = player.transform.rotation.eulerAngles;
        Assert.Equal(90f, facing.y, 2);
        Assert.Equal(0f, facing.x);
        Assert.Equal(0f, facing.z);
        Assert.True(anim.GetBool("Moving"));
        Assert.False(anim.GetBool("Idle"));

        Input.SetAxis("Horizontal", 0);
        Vector3 stopped = player.transform.position;
        Frames(3);
        Assert.Equal(stopped, player.transform.position);
        Assert.True(anim.GetBool("Idle"));
        Assert.False(anim.GetBool("Moving"));
    }

    [Fact]
    public void FootstepsPlayAtMostOncePerIntervalAndOnlyWhileMoving()
    {
        Time.deltaTime = 0.1f;
        PlayerController player = Player(Vector3.zero);
        player.m_footstepInterval = 0.25f;

        Input.SetAxis("Vertical", 1);
        Frames(10);
        Assert.Equal(3, PlayedCount("SFX/Footsteps/Sneakers"));
        Assert.All(EventManager.Played, p => Assert.Same(player.gameObject, p.gameObject));

        Input.SetAxis("Vertical", 0);
        Frames(10);
        Assert.Equal(3, PlayedCount("SFX/Footsteps/Sneakers"));
    }

    [Fact]
    public void KeyIPlaysTheDoorOnThePlayer()
    {
        PlayerController player = Player(Vector3.zero);

        Input.Press(KeyCode.I);
        Frames(2);

        Assert.Equal(("SFX/Doors/Steel", player.gameObject), Assert.Single(EventManager.Played));
    }

    [Fact]
    public void PlayerIsHeardOnlyWhileActiveAndAfterMoving()
    {
        PlayerController player = Player(Vector3.zero);
        Vector3 listener = new Vector3(-8, 0, 0);
        Frames(1);
        Assert.Equal(0f, player.GetAwarenessDrag(listener));

        Input.SetAxis("Horizontal", 1);
        Frames(1);
        float distance = (player.transform.position - listener).magnitude;
        Assert.Equal((1f - distance / 10f) * 5f, player.GetAwarenessDrag(listener), 5);
        Assert.Equal(0f, player.GetAwarenessDrag(new Vector3(-20, 0, 0)));

        player.IsActive = false;
        Assert.Equal(0f, player.GetAwarenessDrag(listener));
    }

    [Fact]
    public void RepositionPutsThePlayerOneRadiusBackFromTheContact()
    {
        PlayerController player = Player(Vector3.zero);

        player.CalculateReposition(new Vector3(2, 0, 0));

        Assert.Equal(new Vector3(1.5f, 0, 0), player.transform.position);
    }

    [Fact]
    public void NoiseTestFadesOutAtItsCarryDistanceAndIsSilentUntilActive()
    {
        NoiseTest noise = Noise(new Vector3(2.5f, 0, 0), 4f);

        Assert.Equal(3f, noise.GetAwarenessDrag(Vector3.zero));
        Assert.Equal(0f, noise.GetAwarenessDrag(new Vector3(20, 0, 0)));
        noise.IsActive = false;
        Assert.Equal(0f, noise.GetAwarenessDrag(Vector3.zero));
    }

    [Fact]
    public void PlayerSwitchesTheTvOnWithEInsideItsTrigger()
    {
        GameObject go = Inactive("TV", Vector3.zero);
        Animator anim = go.AddComponent<Animator>();
        go.AddComponent<SphereCollider>().isTrigger = true;
        TV tv = go.AddComponent<TV>();
        tv.audioEvents = new[] { "TV/On", "TV/Show", "TV/Crowd" };
        tv.audioOffset = new GameObject("Speaker");
        go.SetActive(true);
        PlayerController player = Player(new Vector3(3, 0, 0));

        Input.Press(KeyCode.E);
        Frames(2);
        Assert.Empty(EventManager.Played);
        Assert.False(tv.IsActive);

        player.transform.position = new Vector3(0.5f, 0, 0);
        Frames(1);
        Input.Press(KeyCode.E);
        Frames(1);
        Assert.Contains("TV_on", anim.triggers);
        Assert.True(tv.IsActive);
        Assert.Equal(new[] { ("TV/On", go), ("TV/Show", tv.audioOffset), ("TV/Crowd", tv.audioOffset) }, EventManager.Played);

        tv.audioOffset = null;
        Input.Press(KeyCode.E);
        Frames(1);
        Assert.Equal(new[] { ("TV/On", go), ("TV/Show", go), ("TV/Crowd", go) }, EventManager.Played.Skip(3));
    }

    [Fact]
    public void OldPeopleControllerWalksToItsTargetWhenAllowed()
    {
        GameObject goal = new GameObject("Goal");
        goal.transform.position = new Vector3(0, 0, 3);
        OldPeopleController controller = new GameObject("Guard").AddComponent<OldPeopleController>();
        controller.target = goal.transform;
        int arrivals = 0;
        controller.m_DestinationCallback = () => arrivals++;

        controller.canMove = false;
        Frames(10);
        Assert.Equal(Vector3.zero, controller.transform.position);

        controller.canMove = true;
        Frames(50);
        Assert.Equal(2f, controller.transform.position.z, 4);
        Assert.Equal(0, arrivals);

        Frames(30);
        Assert.True((goal.transform.position - controller.transform.position).magnitude <= controller.stoppingDistance);
        Assert.True(arrivals > 0);
    }
}
