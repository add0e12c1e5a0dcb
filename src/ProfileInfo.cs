/// <summary>
/// The player's profile as the server last sent it.
/// </summary>
public static class ProfileInfo
{
    public static int profileId;

    public static VehicleClass currentVehicle;

    public static int Level { get; set; }

    public static int Silver { get; set; }

    public static int Gold { get; set; }

    public static bool IsPlayerVIP { get; set; }
}
