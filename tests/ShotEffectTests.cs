/*
 * Tests shot and landing effects by placing particle systems, running frames and checking their
 * play state, timing, positions and sizes. Shells get a lifetime from distance over speed, shell
 * shots play their shell effect and then their hit effect on a timer, landing dust shrinks and
 * stops with height, and a weapon replays on a timer.
 */
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class ShotEffectTests : SceneTest
{
    [Fact]
    public void ShellLifetimeIsDistanceOverSpeed()
    {
        var shells = Fx.Add<ParticleSystem>("shells");
        var main = shells.main;
        main.startSpeed = 20;
        var script = shells.gameObject.AddComponent<test_MachineGuns_Shell>();
        script.ReadTransform = new GameObject("end");
        script.ReadTransform.transform.localPosition = new Vector3(0, 0, 10);

        Frame();

        // The end point is 10 units away and the start speed is 20, so the expected lifetime is 10
        // / 20 = 0.5.
        Assert.Equal(0.5f, shells.main.startLifetime.constant);
    }

    [Fact]
    public void ShellShotsFlyThenPlayShotAndHit()
    {
        var shot = Fx.Add<ParticleSystem>("gun").gameObject.AddComponent<test_ShellShotAutoPlay>();
        shot.shellEffect = Fx.Add<ParticleSystem>("shell");
        shot.hitEffect = Fx.Add<ParticleSystem>("hit");
        shot.path = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        var old = Fx.Add<ParticleSystem>("old gun").gameObject.AddComponent<test_ShellShotAutoPlayOLD>();
        old.shellEffect = Fx.Add<ParticleSystem>("old shell").gameObject;
        old.hitEffect = Fx.Add<ParticleSystem>("old hit").gameObject;
        // Both the new and the old shot scripts share the same 0.09 timers, so their hit positions
        // can be compared after the same frames.
        shot.timer = shot.timerHit = old.timer = old.timerHit = 0.09f;

        // Five frames are expected to pass the timer, so the shell flies while the hit effect has
        // not started yet.
        RunFrames(5);
        Assert.True(shot.shellEffect.isPlaying && !shot.hitEffect.isPlaying);
        Assert.Equal(7, shot.shellEffect.transform.position.z, 3);

        RunFrames(4);
        Assert.True(shot.hitEffect.isPlaying && old.hitEffect.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(12.6, shot.hitEffect.transform.position.z, 3);
        Assert.Equal(5.6, old.hitEffect.transform.position.z, 3);
    }

    [Fact]
    public void ShuttleDustShrinksAndStopsHigh()
    {
        var shuttle = Fx.Add<test_ShuttleLanding>("shuttle");
        shuttle._ps = Fx.Add<ParticleSystem>("dust");
        shuttle.maxPosition = new Vector3(0, 10, 0);
        shuttle.initRadius = 5;
        // Moves the shuttle to the given height, runs one frame, and reports whether the dust is
        // playing.
        bool PlaysAt(float y)
        {
            shuttle.transform.position = new Vector3(0, y, 0);
            Frame();
            return shuttle._ps.isPlaying;
        }

        Assert.True(PlaysAt(0) && PlaysAt(4));
        // At height 4 of the maximum 10, the initial radius of 5 shrinks to 5 × (1 − 4/10) = 3.
        Assert.Equal(3, shuttle._ps.shape.radius, 4);
        // Above the maximum height the dust must stop, and dropping back to 2 must start it again.
        Assert.False(PlaysAt(11));
        Assert.True(PlaysAt(2));
    }

    [Fact]
    public void WeaponReplaysEveryTimer()
    {
        var weapon = Fx.Add<ParticleSystem>("weapon");
        var main = weapon.main;
        main.loop = false;
        main.duration = 0.05f;
        weapon.gameObject.AddComponent<test_WeaponAutoPlay>().timer = 0.09f;

        RunFrames(5);
        Assert.True(weapon.isPlaying);
        // A duration of 0.05 and no looping means the weapon stops before the next timer tick, and
        // it plays again by frame ten.
        RunFrames(3);
        Assert.False(weapon.isPlaying);
        RunFrames(2);
        Assert.True(weapon.isPlaying);
    }
}
