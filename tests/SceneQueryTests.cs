/*
 * Checks two components that probe the scene with physics: rain that stops under a roof, and a
 * camera mover that stops short of walls along its axis. Wall places a box collider on a given
 * layer, so each component's layer mask decides what it sees.
 */
using Assets._11_WWR.Effects.Scripts;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class SceneQueryTests : SceneTest
{
    private static BoxCollider Wall(Vector3 position, Vector3 size, int layer)
    {
        var wall = Fx.Add<BoxCollider>("wall", position);
        wall.size = size;
        wall.gameObject.layer = layer;
        return wall;
    }

    [Fact]
    public void RainStopsUnderRoofAndPlaysWithout()
    {
        var rain = Fx.Add<ParticleSystem>("rain");
        var finder = rain.gameObject.AddComponent<RoofForRainFinder>();
        rain.gameObject.SendMessage("OnValidate");
        // Only layer 8 counts as a roof, and the roof made below is on that layer.
        Inspector.Set(finder, "_barriersLayers", (LayerMask)(1 << 8));
        var roof = Wall(new Vector3(0, 10, 0), new Vector3(4, 0.2f, 4), 8);
        rain.Play();

        Frame();
        Assert.False(rain.isPlaying);

        roof.enabled = false;
        // The test waits 1.1 s, expecting the roof check to run again within that time.
        RunSeconds(1.1f);
        Assert.True(rain.isPlaying);
    }

    [Fact]
    public void ObstacleMoverStopsShortOfWallUnlessIgnored()
    {
        var mover = Fx.Add<ObstacleMoveAlongAxis>("camera");
        Inspector.Set(mover, "_hitMask", (LayerMask)(1 << 9));
        var standart = new GameObject("standart").transform;
        standart.rotation = Quaternion.Euler(0, 180, 0);
        mover.SetAxisTransforms(standart, new GameObject("forward").transform);
        mover._forwardPointOnAxis.position = new Vector3(0, 0, 10);
        var wall = Wall(new Vector3(0, 0, 4), new Vector3(4, 4, 0.2f), 9);

        mover.CustomLateUpdate();
        // The wall's near face is at z 4.1, which is 5.9 from the forward point at 10. The mover
        // goes 95% of that distance, to 10 - 5.605 = 4.395.
        Assert.Equal(10 - 5.9 * 0.95, mover.transform.position.z, 3);

        wall.gameObject.tag = "IgnoreCameraCollision";
        mover.CustomLateUpdate();
        // The tagged wall is skipped, so the mover reaches the origin of the standart transform.
        Assert.Equal(0, mover.transform.position.z, 3);

        // A wall whose edge passes 0.35 from the axis leaves the 0.3 sphere by.
        Wall(new Vector3(2.25f, 2.25f, 6), new Vector3(4, 4, 0.2f), 9);
        mover.CustomLateUpdate();
        Assert.Equal(0, mover.transform.position.z, 3);
    }
}
