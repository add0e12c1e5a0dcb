/*
 * Tests a robot animator wrapper by calling its public methods against a real Animator and
 * checking the integer and float parameters, root motion, fired triggers and the played state. It
 * also checks that a call made after the Animator is destroyed is skipped.
 */
using UnityEngine;
using Xunit;

public class StandartRobotAnimatorTests : SceneTest
{
    [Fact]
    public void PublicCallsSetTheAnimatorsParametersTriggersAndState()
    {
        var main = new GameObject("Robot").AddComponent<Animator>();
        var robotAnimator = main.gameObject.AddComponent<StandartRobotAnimator>();
        // Assigns the MainAnimator member by name, as the inspector would.
        Inspector.Set(robotAnimator, "MainAnimator", main);

        robotAnimator.MoveForwardOn();
        robotAnimator.SetMoveSpeed(1.5f);
        Assert.Equal(1, main.GetInteger("Walk"));
        Assert.Equal(1.5f, main.GetFloat("WalkSpeed"));
        robotAnimator.MoveForwardOff();
        Assert.Equal(0, main.GetInteger("Walk"));

        robotAnimator.StartFalling();
        // Falling turns root motion off, and ending the fall turns it back on and fires
        // JetPackEnd.
        Assert.False(main.applyRootMotion);
        robotAnimator.EndFalling();
        Assert.True(main.applyRootMotion);

        // Default and head weapons, machineguns and no weapon have no fire animation.
        foreach (var (hand, type) in new[] { (WeaponHand.Default, UsualWeaponTypes.Cannon), (WeaponHand.Head, UsualWeaponTypes.Cannon),
                     (WeaponHand.Left, UsualWeaponTypes.Machinegun), (WeaponHand.Right, UsualWeaponTypes.None),
                     (WeaponHand.Left, UsualWeaponTypes.Cannon), (WeaponHand.Right, UsualWeaponTypes.Cannon), (WeaponHand.None, UsualWeaponTypes.Cannon) })
        {
            robotAnimator.WeaponUsing(new WeaponWWR { hand = hand, type = type });
        }

        robotAnimator.Death();
        robotAnimator.ResetAllToDefault();
        // Of the seven weapon calls, only a cannon in the left, right or no hand fires a trigger
        // (Fire_Big_L, Fire_Big_R, Fire_Big), and the reset fires none but plays IDLE.
        Assert.Equal(new[] { "Fall", "JetPackEnd", "Fire_Big_L", "Fire_Big_R", "Fire_Big", "Death" }, main.FiredTriggers);
        Assert.Equal("IDLE", main.PlayedState);

        // A destroyed animator is left alone.
        Object.Destroy(main);
        // Unity destroys objects at the end of the frame, so a frame must run before Death sees
        // the Animator as gone.
        EngineHost.Frame();
        robotAnimator.Death();
    }
}
