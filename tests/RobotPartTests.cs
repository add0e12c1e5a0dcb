/*
 * Tests three robot parts without spawning a robot: the aiming-point container's choice of points
 * by range, the step-effect player's cooldown, and the step visual-effects library's lookup by
 * map. Each test builds its part directly, sets private fields through Inspector and checks the
 * results. The constructor clears the current map, so the library test starts with no map chosen.
 */
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Aiming;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.AnimationEvents;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController.Steps;
using UnityEngine;
using Xunit;
using MapId = GameManager.MapId;

public class RobotPartTests : SceneTest
{
    public RobotPartTests()
    {
        GameManager.CurrentMap = MapId.Undefined;
    }

    private static Transform Child(Transform parent, string name)
    {
        var child = new GameObject(name).transform;
        child.SetParent(parent);
        return child;
    }

    [Fact]
    public void AimingPointsComeByRangeAndAreFilledByName()
    {
        var robot = new GameObject("robot");
        // The robot stays inactive while its fields are set and OnValidate fills the named points.
        // It is activated before the queries.
        robot.SetActive(false);
        var points = robot.AddComponent<SpecialPointsForAimingContainerStandart>();
        Transform body = Child(robot.transform, "Body"), aim = Child(robot.transform, "Aim"), deepAim = Child(body, "Aim");
        Transform hand = Child(body, "Hand"), far = Child(body, "Far"), middle = Child(body, "Middle"), near = Child(body, "Near");
        // Both the top-level Aim and the Aim under Body match this name. Autofill starts empty.
        Inspector.Set(points, "_namesForFindInHierarchy", new[] { "Aim" });
        Inspector.Set(points, "_autofillPoints", new Transform[0]);
        Inspector.Set(points, "_handsetPoints", new[] { hand });
        Inspector.Set(points, "_handsetPointsLongRange", new[] { far });
        Inspector.Set(points, "_handsetPointsMiddleRange", new[] { middle });
        Inspector.Set(points, "_handsetPointsLowRange", new[] { near });

        robot.SendMessage("OnValidate");
        robot.SetActive(true);

        // At 15 every list is returned, in this order: long, middle and short range, then the
        // autofilled points (the root's Aim before the one under Body), then the handset points.
        Assert.Equal(new[] { far, middle, near, aim, deepAim, hand }, points.GetPointsForRangeToTarget(15));
        // Up to 50, only the long and middle points remain. From 51, only the long ones remain.
        Assert.Equal(new[] { far, middle }, points.GetPointsForRangeToTarget(50));
        Assert.Equal(new[] { far }, points.GetPointsForRangeToTarget(51));
    }

    [Fact]
    public void StepEffectPlaysAtMostOnceInAFifthOfASecond()
    {
        var particles = Fx.Add<ParticleSystem>("step");
        // The cooldown counts from construction, so a call five frames in is refused and leaves
        // the particles stopped.
        var player = new EffectPlayerWithCallingCd(particles);

        EngineHost.RunFrames(5);
        Assert.False(player.PlayStepEffect());
        Assert.False(particles.isPlaying);

        EngineHost.RunFrames(7);
        // Twelve frames in, the call plays. After a play, five frames are too few and eleven are
        // enough.
        Assert.True(player.PlayStepEffect());
        Assert.True(particles.isPlaying);

        EngineHost.RunFrames(5);
        Assert.False(player.PlayStepEffect());
        EngineHost.RunFrames(6);
        Assert.True(player.PlayStepEffect());
    }

    [Fact]
    public void StepLibraryGivesTheCurrentMapsEffectsAndKeepsTheLastWhenNoneMatch()
    {
        GameObject desertSmall = EngineHost.CreatePrefab("a"), desertAfter = EngineHost.CreatePrefab("b"), desertBig = EngineHost.CreatePrefab("c"), citySmall = EngineHost.CreatePrefab("d");
        var library = ScriptableObject.CreateInstance<StepVisualEffectsLibrary>();
        Inspector.Set(library, "_specialSptepEffectsForMaps", new[]
        {
            new StepVisualEffectsContainerForSpecialMap { Map = MapId.Desert, SmallStep = desertSmall, SmallAfterStep = desertAfter, BigStep = desertBig },
            new StepVisualEffectsContainerForSpecialMap { Map = MapId.City, SmallStep = citySmall },
        });

        GameManager.CurrentMap = MapId.Desert;
        // FindEffectsForMap reports whether the current map has an entry. The getters then serve
        // that entry by vehicle class, with null for None.
        Assert.True(library.FindEffectsForMap());
        Assert.Same(desertSmall, library.GetStepEffectForType(VehicleClass.Small));
        Assert.Same(desertAfter, library.GetAfterStepEffectForType(VehicleClass.Small));
        Assert.Same(desertBig, library.GetStepEffectForType(VehicleClass.Big));
        Assert.Null(library.GetStepEffectForType(VehicleClass.None));

        GameManager.CurrentMap = MapId.Snow;
        // Snow has no entry, so the call returns false and the desert effects stay selected.
        Assert.False(library.FindEffectsForMap());
        Assert.Same(desertSmall, library.GetStepEffectForType(VehicleClass.Small));

        GameManager.CurrentMap = MapId.City;
        Assert.True(library.FindEffectsForMap());
        // City's entry replaces the desert one.
        Assert.Same(citySmall, library.GetStepEffectForType(VehicleClass.Small));
    }
}
