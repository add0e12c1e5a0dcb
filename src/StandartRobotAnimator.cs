/*
 * Implements the robot animation contract by setting parameters and triggers on one Animator. It
 * uses integer Walk and float WalkSpeed for motion, Fall and JetPackEnd triggers around root
 * motion, a fire trigger picked from the weapon's hand and type, Death, and a direct jump to the
 * IDLE state for reset.
 */
using UnityEngine;

public class StandartRobotAnimator : BaseRobotAnimator
{
    [Header("Основной аниматор для вызова всего")]
    [SerializeField]
    protected Animator MainAnimator;


    public override void MoveForwardOn()
    {
        MainAnimator.SetInteger("Walk", 1);
    }

    public override void MoveForwardOff()
    {
        MainAnimator.SetInteger("Walk", 0);
    }

    public override void SetMoveSpeed(float newSpeed)
    {
        MainAnimator.SetFloat("WalkSpeed", newSpeed);
    }

    public override void StartFalling()
    {
        // Root motion is off while falling, so the animation does not move the body; EndFalling
        // turns it back on after firing its trigger.
        MainAnimator.applyRootMotion = false;
        MainAnimator.SetTrigger("Fall");
    }

    public override void EndFalling()
    {
        MainAnimator.SetTrigger("JetPackEnd");
        MainAnimator.applyRootMotion = true;
    }

    public override void WeaponUsing(WeaponWWR weaponForAnim)
    {
        string triggerName = GetAnimatorTriggerKeyByWeapon(weaponForAnim);

        if (triggerName != null)
        {
            MainAnimator.SetTrigger(triggerName);
        }
    }

    public override void Death()
    {
        // Unity's null check also catches a destroyed Animator, so Death is ignored in that case.
        if (MainAnimator == false) { return; }
        MainAnimator.SetTrigger("Death");
    }

    public override void ResetAllToDefault()
    {
        MainAnimator.Play("IDLE");
    }


    private string GetAnimatorTriggerKeyByWeapon(WeaponWWR weaponForAnim)
    {
        // Default and Head hands, and None or Machinegun types, get no trigger. Example: a
        // Right-hand weapon of any other type yields "Fire_Big_R".
        if(weaponForAnim.hand == WeaponHand.Default || weaponForAnim.hand == WeaponHand.Head)
        {
            return null;
        }

        switch(weaponForAnim.type)
        {
            case UsualWeaponTypes.None:
            case UsualWeaponTypes.Machinegun:
                {
                    return null;
                }
        }

        string resultAnimationName = "Fire_Big";

        // A hand other than Left or Right leaves the plain "Fire_Big" name.
        switch (weaponForAnim.hand)
        {
            case WeaponHand.Left:
                {
                    resultAnimationName += "_L";
                    break;
                }
            case WeaponHand.Right:
                {
                    resultAnimationName += "_R";
                    break;
                }
        }

        return resultAnimationName;
    }
}
