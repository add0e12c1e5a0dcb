using System;
using System.Collections.Generic;
using Assets.Scripts.Battle.VehicleControllers;

/// <summary>
/// The battle screen's controls.
/// </summary>
public static class BattleGUI
{
    /// <summary>One fire button for each kind of shell.</summary>
    public static readonly Dictionary<GunShellInfo.ShellType, FireButton> FireButtons = new Dictionary<GunShellInfo.ShellType, FireButton>();

    static BattleGUI()
    {
        foreach (GunShellInfo.ShellType shellType in Enum.GetValues(typeof(GunShellInfo.ShellType)))
        {
            FireButtons[shellType] = new FireButton();
        }
    }
}
