/// <summary>
/// The Tài Xỉu round as the popup shows it. Unity's serializer creates it with the popup, and a
/// serialized string starts empty, never null.
/// </summary>
[System.Serializable]
public class TaiXiuModel
{
    public string MatchID = "";
    public int MatchStatus;
    public int MatchNumb;
    public int TimeRemain;
    public string History = "";
    public int NumbTai;
    public int NumbXiu;
    public double TotalTaiBet;
    public double TotalXiuBet;
    public double TaiBet;
    public double XiuBet;
}
