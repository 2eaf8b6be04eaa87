/// <summary>
/// Declares no named values, so only the default 0 exists.
/// </summary>
public enum FoodType
{
}
