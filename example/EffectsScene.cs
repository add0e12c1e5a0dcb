/*
 * Builds the scene's effects on the engine host and returns an action that prints their live state
 * each time it is called. The main camera carries the movers, the scan and the rain. Its rain
 * finder looks for barriers on layer 8, which is the layer the roof is put on. A shield is placed
 * from a walking robot, and a gun carries a shell prefab and a hit effect. The returned action
 * reads the objects it captured and searches the scene for the shell's clone, so it only shows
 * something after the host has run.
 */
using System;
using Assets._11_WWR.Effects.Scripts;
using UnityEngine;

// The effects: rain and scan on the main camera, which turns and walks out from under a roof, a
// shield on a walking robot and a shot.
public static class EffectsScene
{
    public static Action Build()
    {
        var camera = Add<Camera>("Main Camera", Vector3.zero);
        // Unity's Camera.main looks cameras up by this tag.
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<test_MovePosition>().speed = new Vector3(2, 0, 0);
        camera.gameObject.AddComponent<test_SpinningMachineGuns>().speed = new Vector3(0, -40, 0);
        camera.gameObject.AddComponent<ScanTest>().intensity = 0.5f;
        var rain = camera.gameObject.AddComponent<FXRainInTheCamera>();
        // Both particle systems are children of the camera, so they move and turn with it.
        rain.drops = Add<ParticleSystem>("drops", Vector3.zero, camera.transform);
        rain.drippingDrops = Add<ParticleSystem>("dripping drops", Vector3.zero, camera.transform);
        rain.drops.Play();

        // The roof is 6 wide and centred at x 0 and z 0, so it covers x from -3 to 3, 5 units
        // above the camera's start.
        var roof = Add<BoxCollider>("roof", new Vector3(0, 5, 0));
        roof.size = new Vector3(6, 0.5f, 6);
        roof.gameObject.layer = 8;
        var finder = rain.drops.gameObject.AddComponent<RoofForRainFinder>();
        Inspector.Set(finder, "_rootParticleSystem", rain.drops);
        Inspector.Set(finder, "_checkPoint", camera.transform);
        // 1 << 8 is 256, a mask with only layer 8 in it, which is the roof's layer.
        Inspector.Set(finder, "_barriersLayers", (LayerMask)(1 << 8));
        // The check point is the camera itself, so the roof is looked for from where the camera is
        // at each check.
        Inspector.Set(finder, "_checkInterval", 0.5f);

        var robot = new GameObject("robot");
        robot.transform.position = new Vector3(0, 0, 10);
        robot.AddComponent<test_MovePosition>().speed = new Vector3(0, 0, 1);
        // The shield is not parented to the robot. FX_Shield_Kostyl gets the robot and a 1.5 up
        // offset, and the report prints where the shield ends up.
        var shield = Add<MeshRenderer>("shield", Vector3.zero);
        shield.sharedMaterial = new Material(Shader.Find("FX/Shield"));
        var kostyl = shield.gameObject.AddComponent<FX_Shield_Kostyl>();
        kostyl.Robot = robot;
        kostyl.PositionShield = new Vector3(0, 1.5f, 0);
        var animator = shield.gameObject.AddComponent<FX_Shield_Animator>();
        animator.TimeAnimation = 0.8f;
        animator.TimeEnd = 3;
        // The slice curve runs from -1 at time 0 to 1 at time 1. The report prints the material's
        // _Slice value.
        animator.SliceAnimationCurve = new AnimationCurve(new Keyframe(0, -1), new Keyframe(1, 1));

        var gun = Add<ParticleSystem>("gun", new Vector3(0, 1, 20));
        var shot = gun.gameObject.AddComponent<test_WeaponFX>();
        shot.shellEffect = EngineHost.CreatePrefab("shell");
        // The prefab gets a ParticleSystem so that its instantiated copy, named "shell(Clone)" by
        // Unity, is found by the report's search over particle systems.
        shot.shellEffect.AddComponent<ParticleSystem>();
        var hit = Add<ParticleSystem>("hit", Vector3.zero);
        shot.hitEffect = hit.gameObject;
        shot.Speed = 10;
        shot.LifeTimeShell = 0.8f;
        shot.DelayAfterDeath = 0.7f;
        // The vertical curve peaks at 1 halfway and returns to 0. The horizontal curve and the
        // multiplier's x are both 0.
        shot.PathVertical = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        shot.PathHorizontal = new AnimationCurve(new Keyframe(0, 0));
        shot.PathMultiplier = new Vector2(0, 3);

        // The closure holds the camera, rain, shield and hit built above and reads them fresh on
        // each call. The shell has no captured reference and is found by name.
        return () =>
        {
            var eye = camera.transform;
            Console.WriteLine($"rain: playing {rain.drops.isPlaying}, {rain.drops.emissionRate} drops (camera yaw {eye.eulerAngles.y:F0}, x {eye.position.x:F1})");
            // This reads _Distance from whichever material was last blitted to the host's screen.
            Console.WriteLine($"scan: _Distance {EngineHost.Screen.LastBlitMaterial.GetFloat("_Distance"):F0}");
            Console.WriteLine($"shield: at {shield.transform.position}, _Slice {shield.material.GetFloat("_Slice"):F2}");
            var shell = Array.Find(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "shell(Clone)");
            Console.WriteLine($"shot: shell at {shell.transform.position}, hit playing {hit.isPlaying} at {hit.transform.position}");
        };
    }

    /// <summary>
    /// The object is parented first and then given a world position, so the position is in world
    /// space even under a parent. With a null parent it stays at the scene root.
    /// </summary>
    private static T Add<T>(string name, Vector3 position, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go.AddComponent<T>();
    }
}
