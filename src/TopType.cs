/// <summary>
/// TypeMoney is 1 and TypeLevel follows as 2; TopUserModel stores the value as an int.
/// </summary>
public enum TopType
{
    TypeMoney = 1,
    TypeLevel
}
