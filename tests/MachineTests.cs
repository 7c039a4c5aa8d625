using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class MachineTests : GameTest
{
    // Driving (all five): pedals, tilt, a touch on no control stops and pans, no touch stops; a second finger pans without stopping, and lifting it ends the pan.
    [Theory]
    [InlineData("Level1", MissionType.LOADER, "Loader")]
    [InlineData("Level1", MissionType.MIXER, "Mixer")]
    [InlineData("Level2", MissionType.STEAMROLLER, "Steamroller")]
    [InlineData("Level1", MissionType.EXCAVATOR, "Excavator")]
    [InlineData("Level2", MissionType.CRANE, "Crane")]
    public void DrivesWithPedalsAndTilt(string scene, MissionType vehicle, string machine)
    {
        Play(scene, Job(vehicle, 2));
        Run("hold AccelerateButton 1");
        Assert.Equal(-1.77f, At(machine).z, 2);
        Run("hold BrakeButton 0.4");
        Assert.Equal(-3.77f, At(machine).z, 2);
        Run("tilt 0.5", "hold AccelerateButton 1", "tilt 0", "wait 1");
        Assert.Equal(30f, Angles(machine).y, 1);
        Vector3 before = At(machine);
        Run("hold 1000 300 0.5");
        Assert.Equal(before, At(machine));
        Assert.Equal(45f, Angles("Cameras").y, 1);
        Run("hold 600 300 0.5", "wait 1");
        Assert.Equal(0f, Angles("Cameras").y, 1);
        Run("press AccelerateButton", "hold 1000 300 0.5", "wait 0.5", "lift");
        Assert.Equal(5.3f, Vector3.Distance(before, At(machine)), 2);
        Assert.Equal(45f, Angles("Cameras").y, 1);
    }

    // Loader: the lift moves up and down with the hydraulics sound; a box in the drop area counts.
    [Fact]
    public void LoaderLiftsAndCountsBoxes()
    {
        Play("Level1", Job(MissionType.LOADER, 3));
        Run("hold LiftUp 0.5");
        Assert.Equal(1.75f, At("Lift").y, 2);
        Assert.Equal("HydraulicsOn", MasterAudio.LastCustomEvent);
        Run("hold LiftDown 0.2", "wait 0.2");
        Assert.Equal(1.25f, At("Lift").y, 2);
        Assert.Equal("HydraulicsOff", MasterAudio.LastCustomEvent);
        Run("enter Box Zone");
        Assert.Equal("1/3", Text("Objective/Count"));
    }

    // Mixer: the drum turns; start and stop pour the sand with their sounds; the step ends once the whole amount is poured.
    [Fact]
    public void MixerTurnsAndPoursSand()
    {
        Play("Level1", Job(MissionType.MIXER, 10));
        Quaternion drum = Commands.Find("Drum").transform.localRotation;
        Run("wait 0.1", "hits Sand Arrow0 2");
        Assert.NotEqual(drum, Commands.Find("Drum").transform.localRotation);
        Run("hold ActivateMixer 0.1");
        Assert.Equal("CementPourStart", MasterAudio.LastCustomEvent);
        Run("hits Sand Arrow0 5", "hold StopMixer 0.1", "hits Sand Arrow0 2");
        Assert.Equal("CementPourStop", MasterAudio.LastCustomEvent);
        Assert.Equal("5/10", Text("Objective/Count"));
        Assert.False(Find<LevelWon>("LevelWon").Container.activeSelf);
        Run("hold ActivateMixer 0.1", "hits Sand Arrow0 5");
        Assert.Equal("10/10", Text("Objective/Count"));
        Assert.True(Find<LevelWon>("LevelWon").Container.activeSelf);
    }

    // Steamroller: the roller turns with the throttle; driving over a road tile counts one road.
    [Fact]
    public void SteamrollerRollsAndPaves()
    {
        Play("Level2", Job(MissionType.STEAMROLLER, 3));
        Run("hold AccelerateButton 0.2");
        Assert.Equal(100f, Angles("Roller").z, 1);
        Run("hold BrakeButton 0.1");
        Assert.Equal(50f, Angles("Roller").z, 1);
        Run("enter Roller Road");
        Assert.Equal("1/3", Text("Objective/Count"));
    }

    // Excavator: arm joints, a scoop by the bucket's turn in the pile, the mountain's step, pouring into the container; pause hides its controls.
    [Fact]
    public void ExcavatorDigsAndPours()
    {
        Play("Level1", Job(MissionType.EXCAVATOR, 200));
        Run("hold LockToGround 0.1", "hold RotateLeft 1", "hold LeanForward 1", "hold Expand 1", "enter Shovel Mountain", "hold ShovelDown 1", "exit Shovel Mountain");
        Assert.Equal(330f, Angles("Base").y, 1);
        Assert.Equal(330f, Angles("Arm1").z, 1);
        Assert.Equal(330f, Angles("Arm2").z, 1);
        Assert.Equal(30f, Angles("Shovel").z, 1);
        Assert.Equal(0.25f, At("Load").y, 2);
        Run("wait 1");
        Assert.InRange(At("Mountain").y, -0.5f, -0.45f);
        Run("hold ShovelDown 3", "hits Dirt Can 5", "wait 3", "hits Dirt Can 2");
        Assert.Equal("5/200", Text("Objective/Count"));
        Assert.False(Find<Shovel>("Shovel").DirtTaken.gameObject.activeSelf);
        Run("hold UnlockFromGround 0.1", "hold AccelerateButton 1");
        Assert.Equal(-1.77f, At("Excavator").z, 2);
        Run("key Escape");
        Assert.Empty(GUI.Drawn);
    }

    // Crane: lock, rotate, lean and extend; the hook joins a box; a box in the crane area counts; pause hides its controls.
    [Fact]
    public void CraneLiftsBoxes()
    {
        Play("Level2", Job(MissionType.CRANE, 2));
        Run("hold LockToGround 0.1", "hold Expand 1", "hold RotateRight 1", "hold Lift 1");
        Assert.Equal(2f, At("Arm1").z, 2);
        Assert.Equal(30f, Angles("Turret").y, 1);
        Assert.Equal(330f, Angles("Boom").z, 1);
        Run("enter Hook CraneBox");
        Assert.Equal(Find<Rigidbody>("Hook"), Find<FixedJoint>("CraneBox").connectedBody);
        Run("enter CraneBox Zone");
        Assert.Equal("1/2", Text("Objective/Count"));
        Run("hold UnlockFromGround 0.1", "hold AccelerateButton 1");
        Assert.Equal(-1.77f, At("Crane").z, 2);
        Run("key Escape");
        Assert.Empty(GUI.Drawn);
    }

    // Context menus of CraneArm and DirtMountain record the local position.
    [Fact]
    public void ContextMenusRecordPositions()
    {
        Play("Level2", Job(MissionType.CRANE, 2), Job(MissionType.EXCAVATOR, 200));
        Run("hold LockToGround 0.1", "hold Expand 1", "menu Arm1 Set Initial Pos", "hold Expand 1.1", "menu Arm1 Set End Pos");
        Assert.Equal(new Vector3(0, 0, 2), Find<CraneArm>("Arm1").InitialPosition);
        Assert.Equal(At("Arm1"), Find<CraneArm>("Arm1").EndPosition);
        Assert.True(At("Arm1").z > 4);
        Commands.Find("Mountain").transform.localPosition = new Vector3(0, -3, 0);
        Run("menu Mountain Set End Pos");
        Assert.Equal(new Vector3(0, -3, 0), Find<DirtMountain>("Mountain").EndPosition);
    }

    // Loader: the lift is clamped at its limits.
    [Fact]
    public void LoaderLiftStopsAtItsLimits()
    {
        Play("Level1", Job(MissionType.LOADER, 3));
        Run("hold LiftUp 2");
        Assert.Equal(new Vector3(0, 2.13f, -1.558f), At("Lift"));
        Run("hold LiftDown 3");
        Assert.Equal(new Vector3(0, 0.5f, -1.68f), At("Lift"));
    }

    // Crane: the first arm out fully before the second, back in reverse order.
    [Fact]
    public void CraneArmsGoOutInOrderAndBackInReverse()
    {
        Play("Level2", Job(MissionType.CRANE, 2));
        Run("hold LockToGround 0.1", "hold Expand 1.98");
        Assert.Equal(0f, At("Arm2").z, 2);
        Run("hold Expand 1");
        Assert.Equal(4f, At("Arm1").z, 1);
        Assert.InRange(At("Arm2").z, 1.8f, 2f);
        Run("hold Contract 1");
        Assert.Equal(4f, At("Arm1").z, 1);
        Assert.Equal(0f, At("Arm2").z, 1);
        Run("hold Contract 2.2");
        Assert.Equal(0f, At("Arm1").z, 1);
    }

    // Excavator: leaving at 50 degrees or more takes nothing; the mountain ignores a step while it animates.
    [Fact]
    public void ShovelAndMountainRules()
    {
        Play("Level1", Job(MissionType.EXCAVATOR, 200));
        Run("hold LockToGround 0.1", "hold ShovelDown 2");
        Scoop();
        Run("wait 1", "hits Dirt Can 2");
        Assert.Equal(0f, At("Load").y);
        Assert.Equal(0f, At("Mountain").y);
        Assert.Equal("0/200", Text("Objective/Count"));
        Run("hold ShovelUp 1.5");
        Scoop();
        Scoop();
        Run("wait 2");
        Assert.InRange(At("Mountain").y, -0.5f, -0.45f);
        Scoop();
        Run("wait 2");
        Assert.InRange(At("Mountain").y, -1f, -0.95f);
    }

    // A touch on no control pans by screen half (x above the middle pans right); locked arms ignore pedals and pans.
    [Fact]
    public void TouchChain()
    {
        Play("Level1", Job(MissionType.EXCAVATOR, 200));
        Run("hold 641 300 0.5");
        Assert.Equal(45f, Angles("Cameras").y, 1);
        Run("hold 640 300 1");
        Assert.Equal(315f, Angles("Cameras").y, 1);
        Run("tilt 3", "hold AccelerateButton 0.5");
        Assert.Equal(30f, Angles("Excavator").y, 1);
        Run("hold LockToGround 0.1");
        Vector3 camera = Angles("Cameras"), at = At("Excavator");
        Run("hold AccelerateButton 1", "hold 1100 300 1");
        Assert.Equal(at, At("Excavator"));
        Assert.Equal(camera, Angles("Cameras"));
    }

    static void Scoop()
    {
        Run("enter Shovel Mountain", "exit Shovel Mountain");
    }

    static Vector3 At(string name)
    {
        return Commands.Find(name).transform.localPosition;
    }

    static Vector3 Angles(string name)
    {
        return Commands.Find(name).transform.localEulerAngles;
    }
}
