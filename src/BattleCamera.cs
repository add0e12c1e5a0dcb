using UnityEngine;

/// <summary>
/// The camera of the battle; the local player's vehicle takes it as a child.
/// </summary>
public class BattleCamera : MonoBehaviour
{
    public static BattleCamera Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
