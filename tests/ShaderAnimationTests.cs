/*
 * Tests a shader-animation component that puts a copy of an animated material into a renderer's
 * material slot, drives float properties toward an end value over frames, starts linked animations
 * inside a time window, and then puts the original material back. Make builds each fixture and
 * Slot reads the animated slot. The tests cover playback, a repeated play call, preview toggling,
 * editing the animated-property list and syncing link settings.
 */
using ShaderAnimation;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class ShaderAnimationTests : SceneTest
{
    /// <summary>
    /// Every fixture's slot 1 holds this same material, so each test can compare a slot with it by
    /// reference.
    /// </summary>
    private readonly Material _original = new Material(Shader.Find("Standard")) { name = "body" };

    // Animates a float 0 to 10 on slot 1 of [plain, _original]; a link plays in the second half.
    private ShaderAnimationStandart Make(string name, string property, ShaderAnimationStandart link = null)
    {
        // Red is set here so the tests can check that the animated copy receives the original's
        // synced colour.
        _original.SetColor("_Color", Color.red);
        var renderer = Fx.Add<MeshRenderer>(name);
        renderer.sharedMaterials = new[] { new Material(Shader.Find("Standard")), _original };
        var anim = renderer.gameObject.AddComponent<ShaderAnimationStandart>();
        anim._rendererForImpact = renderer;
        anim._materialForSwapIndex = 1;
        anim._materialWithAnimatedShader = new Material(Shader.Find("FX/" + name));
        anim._materialPropertyForSyncInfos = new[] { new MaterialPropertyInfo("_Color", 0, ShaderPropertyType.Color) };
        anim._propertysForAnimation = new[] { new MaterialPropertyAnimationSettings { InShaderName = property, EndParamValue = 10 } };
        anim._otherShaderAnimationCallSettingses = link == null ? new OtherShaderAnimationCallSettings[0]
            : new[] { new OtherShaderAnimationCallSettings { Handler = link.gameObject, TimeFrame = new Vector2(0.5f, 1) } };
        return anim;
    }

    private static Material Slot(ShaderAnimationStandart anim) { return anim._rendererForImpact.sharedMaterials[1]; }

    [Fact]
    public void PlayAnimatesSyncedCopyAndLinksThenSwapsBack()
    {
        var linked = Make("linked", "_Fade");
        var anim = Make("main", "_Slice", linked);
        var other = Make("other", "_Slice");

        // The array call starts both components, not only the first.
        new ShaderAnimationBase[] { anim, other }.PlayEffect();
        Assert.True(other.IsInProgress);
        var copy = Slot(anim);
        Assert.Equal("FX/main", copy.shader.name);
        // Red shows that _Color was copied from the original material into the animated copy.
        Assert.Equal(Color.red, copy.GetColor("_Color"));

        RunFrames(38);
        // 7.6 of the end value 10 is 76% progress; the link's 0.5–1 window maps 0.76 to (0.76 −
        // 0.5) / 0.5 = 0.52, which gives 5.2 on the linked slot.
        Assert.Equal(7.6, copy.GetFloat("_Slice"), 3);
        Assert.Equal(5.2, Slot(linked).GetFloat("_Fade"), 3);

        anim.PlayEffect();
        // Playing a component that is still running must log exactly one error, which also shows
        // that nothing was logged earlier.
        Assert.Equal(LogType.Error, Assert.Single(Logs).type);

        // The 38 + 13 = 51 frames in total go past the end of the run, so the slots must be
        // restored.
        RunFrames(13);
        Assert.False(anim.IsInProgress);
        Assert.Equal("body (Instance)", Slot(anim).name);
        Assert.Equal("Standard", Slot(linked).shader.name);
    }

    [Fact]
    public void PreviewEditAndSyncFrames()
    {
        var linked = Make("linked", "_Fade");
        var anim = Make("main", "_Slice", linked);
        anim.ChangePreviewState();
        Assert.Equal(("FX/main", "FX/linked"), (Slot(anim).shader.name, Slot(linked).shader.name));
        anim.ChangePreviewState();
        // Turning preview off again must restore the original material reference on both the main
        // and the linked slot.
        Assert.True(Slot(anim) == _original && Slot(linked) == _original);

        anim.AddPropertyAnimation(new MaterialPropertyAnimationSettings { InShaderName = "_Glow" });
        // Index 0 is the _Slice entry from Make, so only the newly added _Glow entry remains.
        anim.RemovePropertyAnimation(0);
        Assert.Equal("_Glow", Assert.Single(anim._propertysForAnimation).InShaderName);

        anim._otherShaderAnimationCallSettingses = new[] { anim._otherShaderAnimationCallSettingses[0], new OtherShaderAnimationCallSettings() };
        anim.SyncAllOtherShaderAnimationCallSettingses();
        // The appended default entry is expected to take the first entry's 0.5–1 window after the
        // sync.
        Assert.Equal(new Vector2(0.5f, 1), anim._otherShaderAnimationCallSettingses[1].TimeFrame);
    }
}
