/// <summary>
/// Three states, numbered 0, 1 and 2 in the order declared.
/// </summary>
public enum BacayStatus
{
    ChoVanMoi,
    DatCuoc,
    LatBai
}
