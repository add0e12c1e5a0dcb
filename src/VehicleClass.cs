/// <summary>
/// Vehicle size classes; None is the default value of an unset field.
/// </summary>
public enum VehicleClass
{
    None,
    Small,
    Medium,
    Big,
    Fighter
}
