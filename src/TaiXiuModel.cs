[System.Serializable]
public class TaiXiuModel
{
    public string MatchID;
    public int MatchStatus;
    public int MatchNumb;
    public int TimeRemain;
    public string History;
    public int NumbTai;
    public int NumbXiu;
    public double TotalTaiBet;
    public double TotalXiuBet;
    public double TaiBet;
    public double XiuBet;
}
