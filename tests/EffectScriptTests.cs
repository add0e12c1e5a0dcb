/*
 * Fx builds the scene objects the effect tests need. Add creates a named object at a position
 * carrying one component, and OnRenderer puts a script onto a mesh renderer that already has an FX
 * material. The tests then step frames and read material values, particle emission, blits and
 * logs.
 */
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

// Builds the host's scene for the effect tests.
static class Fx
{
    public static T Add<T>(string name, Vector3 position = default) where T : Component
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    // A renderer with a material, then the script that reads it on Awake.
    public static T OnRenderer<T>(out Material material) where T : MonoBehaviour
    {
        var renderer = Add<MeshRenderer>("fx");
        renderer.sharedMaterial = new Material(Shader.Find("FX"));
        var script = renderer.gameObject.AddComponent<T>();
        // renderer.material is read only after AddComponent. In Unity the first read of .material
        // copies the shared material and later reads return that same copy, so if the script read
        // .material in Awake, the test gets its instance rather than sharedMaterial.
        material = renderer.material;
        return script;
    }
}

public class EffectScriptTests : SceneTest
{
    [Fact]
    public void CollisEventLogsOnlyHitsOnItsObject()
    {
        var target = new GameObject("target");
        var listener = Fx.Add<Collis_Event>("listener");
        listener.obj = target;
        var particles = Fx.Add<ParticleSystem>("particles");
        Frame();

        // Only the collision with target may be logged, not the one with "other" at (9, 9, 9). The
        // position prints in Vector3's one-decimal format.
        particles.AddCollisionByHost(target, new Vector3(1, 2, 3));
        particles.AddCollisionByHost(new GameObject("other"), new Vector3(9, 9, 9));
        listener.gameObject.SendMessage("OnParticleCollision", particles.gameObject);

        Assert.Equal("(1.0, 2.0, 3.0)", Assert.Single(Logs).message);
    }

    [Fact]
    public void RainFollowsMainCameraYaw()
    {
        var camera = Fx.Add<Camera>("camera");
        camera.gameObject.tag = "MainCamera";
        // Emission follows the camera's yaw: 53 at 45 degrees and 5 at 180 degrees.
        camera.transform.rotation = Quaternion.Euler(0, 45, 0);
        var rain = Fx.Add<FXRainInTheCamera>("rain");
        rain.drops = Fx.Add<ParticleSystem>("drops");
        rain.drippingDrops = Fx.Add<ParticleSystem>("dripping");

        RunFrames(2);
        Assert.Equal(53, rain.drops.emissionRate);

        camera.transform.rotation = Quaternion.Euler(0, 180, 0);
        RunFrames(2);
        Assert.Equal(5, rain.drops.emissionRate);
    }

    [Fact]
    public void ShieldSliceAppearsAndDisappearsAlongCurveAndRestarts()
    {
        var shield = Fx.OnRenderer<FX_Shield_Animator>(out var mat);
        shield.TimeAnimation = 1;
        shield.TimeEnd = 2.5f;
        shield.SliceAnimationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        // The slice passes 0.5 three times: rising after 25 frames, on the way back down after 100
        // frames, and rising again after 176 frames once the animation has restarted. The last
        // check holds only to one decimal.
        RunFrames(25);
        Assert.Equal(0.5, mat.GetFloat("_Slice"), 2);
        RunFrames(75);
        Assert.Equal(0.5, mat.GetFloat("_Slice"), 2);
        RunFrames(76);
        Assert.Equal(0.5, mat.GetFloat("_Slice"), 1);
    }

    [Fact]
    public void ScanSetsMaterialEachFrameAndBlits()
    {
        var scan = Fx.Add<Camera>("camera").gameObject.AddComponent<ScanTest>();
        scan.intensity = 0.5f;
        scan.size = 0.2f;

        Frame();
        var drawn = Screen.LastBlitMaterial;
        Assert.Equal("Hidden/Scan", drawn.shader.name);
        // _Distance is drawn as 3 both before and after distance is set to 336, while intensity
        // and size pass through unchanged.
        Assert.Equal(3, drawn.GetFloat("_Distance"), 3);
        Assert.Equal((0.5f, 0.2f), (drawn.GetFloat("_Intensity"), drawn.GetFloat("_Size")));
        Assert.Equal(Color.red, drawn.GetColor("_ScanColor"));

        scan.distance = 336;
        Frame();
        Assert.Equal(3, Screen.LastBlitMaterial.GetFloat("_Distance"), 3);
    }

    [Fact]
    public void SpawnRunsSliceOnceFromMinToMax()
    {
        Fx.OnRenderer<SpawnShaderAnimator>(out var mat).PlaySpawnEffect();

        RunFrames(25);
        // The slice runs only once PlaySpawnEffect is called and sits at 7.62 after 55 frames.
        // When it is overwritten with 0, a further frame leaves it at 0, so the animation does not
        // run again.
        Assert.InRange(mat.GetFloat("_Slice"), 2.15f, 2.16f);
        RunFrames(30);
        Assert.Equal(7.62, mat.GetFloat("_Slice"), 4);

        mat.SetFloat("_Slice", 0);
        Frame();
        Assert.Equal(0, mat.GetFloat("_Slice"));
    }

    [Fact]
    public void OpacityFadesOnceTrackedParticlesStop()
    {
        var fader = Fx.OnRenderer<testFX_Shader_Opacity_Animator>(out var mat);
        fader.Opacity = 1;
        fader.TimeStart = fader.TimeEnd = 0.5f;
        fader.Tracking = Fx.Add<ParticleSystem>("tracked");
        fader.Tracking.Play();

        RunFrames(10);
        // While the tracked particles play, _Opacity is 0.04 after 10 frames. After Stop it reads
        // 0.8 twenty frames later, and about 0 fifty frames after that.
        Assert.Equal(0.04, mat.GetFloat("_Opacity"), 3);

        fader.Tracking.Stop();
        RunFrames(20);
        Assert.Equal(0.8, mat.GetFloat("_Opacity"), 3);
        RunFrames(50);
        Assert.InRange(mat.GetFloat("_Opacity"), -0.05f, 0.05f);
    }
}
