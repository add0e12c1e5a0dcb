/*
 * Exercises one effect script at a time in the host scene. Each test builds objects with Fx, steps
 * time with EngineHost.Frame or RunSeconds, then reads back particle state, material values,
 * camera settings or transforms. Scripts that drive a material get it through Fx.OnRenderer, which
 * hands back the renderer's material for reading.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectObjectTests : SceneTest
{
    [Fact]
    public void EffectPlayKeepsItsParentsParticlesPlaying()
    {
        var particles = Fx.Add<ParticleSystem>("shot");
        var child = new GameObject("child");
        child.transform.SetParent(particles.transform);
        child.AddComponent<EffectPlay>();

        EngineHost.Frame();
        Assert.True(particles.isPlaying);

        // After Stop, one frame is enough for EffectPlay on the child to start its parent's
        // particles again.
        particles.Stop();
        EngineHost.Frame();
        Assert.True(particles.isPlaying);
    }

    [Fact]
    public void ShaderTimeRunsFromZeroToMinusOneThenDestroysItsObject()
    {
        var animation = Fx.OnRenderer<WWR_ShaderTimeAnimation>(out var material);
        animation.variablesName = "_Dissolve";
        animation.destroyTime = 0.5f;
        animation.DestroyThisObject = true;

        // After 0.5 s the value is -0.5. By 1.4 s it has reached -1 while the object still exists,
        // and the script compares as null only after a further 0.2 s.
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(-0.5f, material.GetFloat("_Dissolve"), 3);
        EngineHost.RunSeconds(0.9f);
        Assert.Equal(-1f, material.GetFloat("_Dissolve"), 1);
        Assert.True(animation != null);

        EngineHost.RunSeconds(0.2f);
        Assert.True(animation == null);
    }

    [Fact]
    public void DepthTextureRenderSetsTheCameraDepthModeWhenEnabled()
    {
        var camera = Fx.Add<Camera>("camera");
        var holder = new GameObject("depth");
        holder.SetActive(false);
        // The script is added while its object is inactive, so the depth mode must come from the
        // SetActive(true) that follows.
        holder.AddComponent<testFX_CameraDepthTextureRender>()._camera = camera;

        holder.SetActive(true);

        Assert.Equal(DepthTextureMode.Depth, camera.depthTextureMode);
    }

    [Fact]
    public void HitsGoToTheArrayAndFadeTheSixthOverwritingTheOldest()
    {
        var shield = Fx.OnRenderer<test_col>(out var material);
        shield.target = new GameObject("target").transform;
        EngineHost.Frame();

        // The sixth point, (0, 0, -3), must end up in slot 0 as (0, 0, -1), replacing the first
        // hit, while slot 1 still holds the second hit, (0, 1, 0). Each new entry starts with w =
        // 0.03.
        var points = new[] { Vector3.right, Vector3.up, Vector3.forward, -Vector3.right, -Vector3.up, Vector3.forward * -3 };
        foreach (var point in points)
        {
            shield.gameObject.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { point = point } } });
        }
        EngineHost.Frame();

        var array = material.GetVectorArray("_Array");
        Assert.Equal(new Vector4(0, 0, -1, 0.03f), array[0]);
        Assert.Equal(new Vector4(0, 1, 0, 0.03f), array[1]);

        EngineHost.RunSeconds(1);
        // After one more second every entry's w has risen into the range 1 to 1.03.
        Assert.All(material.GetVectorArray("_Array"), hit => Assert.InRange(hit.w, 1f, 1.03f));
    }

    [Fact]
    public void WeaponFxFliesTheShellDropsTheHitAndRestarts()
    {
        var weapon = Fx.Add<ParticleSystem>("weapon", new Vector3(0, 1, 0));
        var fx = weapon.gameObject.AddComponent<test_WeaponFX>();
        var prefab = EngineHost.CreatePrefab("shell");
        prefab.AddComponent<ParticleSystem>();
        var hit = Fx.Add<ParticleSystem>("hit");
        fx.shellEffect = prefab;
        fx.hitEffect = hit.gameObject;
        fx.PathVertical = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        fx.PathHorizontal = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
        fx.PathMultiplier = new Vector2(0, 2);
        fx.LifeTimeShell = 1;
        fx.DelayAfterDeath = 0.5f;

        EngineHost.RunSeconds(0.5f);
        // The spawned shell flies; the prefab stays where it is.
        var shell = Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "shell(Clone)");
        // Half a second in, the shell fired from the weapon at (0, 1, 0) is expected at (0, 2, 3).
        Assert.True((shell.transform.position - new Vector3(0, 2, 3)).magnitude < 1e-3f);
        Assert.Equal(Vector3.zero, prefab.transform.position);

        // At 1.1 s the shell's LifeTimeShell of 1 s has run out: the hit effect plays at the
        // shell's landing point, with y set to 0.
        EngineHost.RunSeconds(0.6f);
        var landed = shell.transform.position;
        Assert.True(hit.isPlaying);
        Assert.Equal(new Vector3(landed.x, 0, landed.z), hit.transform.position);

        // Moving the weapon and then waiting past DelayAfterDeath (0.5 s) restarts the cycle, and
        // the shell starts again from the weapon's new x of 5.
        weapon.transform.position = new Vector3(5, 1, 0);
        EngineHost.RunSeconds(0.6f);
        Assert.True(weapon.isPlaying && shell.isPlaying);
        Assert.Equal(4, fx.Debbug1);
        Assert.Equal(5, shell.transform.position.x);
    }
}
