/*
 * Abstract contract for robot animation: movement on, off and speed, falling start and end, weapon
 * use, death, and reset to defaults.
 */
using UnityEngine;

public abstract class BaseRobotAnimator : MonoBehaviour
{
    public abstract void MoveForwardOn();

    public abstract void MoveForwardOff();

    public abstract void SetMoveSpeed(float newSpeed);


    public abstract void StartFalling();

    public abstract void EndFalling();


    public abstract void WeaponUsing(WeaponWWR weaponForAnim);


    public abstract void Death();

    public abstract void ResetAllToDefault();
}
