/*
 * Runs a bet slider with plus and minus buttons. setBetValue must run first: it sets the minimum,
 * derives the slider's range and labels the tick texts. After that, every slider move or button
 * step recomputes Curbet as MinBet plus the slider's fraction of that range, then pushes Curbet to
 * the bet label. Numb caps the range as a multiple of the match minimum bet.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetCallController : MonoBehaviour
{
  
	[SerializeField]
	private Slider SliderBet;

	[SerializeField]
	private GameObject BetText;

	[SerializeField]
	private long MinBet;

	[SerializeField]
	private long MaxBet;

    [SerializeField]
    public long Curbet;

	[SerializeField]
	private Button BtnCall;

	[SerializeField]
	private Button BtnAllIn;

	// Bet
	[SerializeField]
	private long MatchMinbet;

	[SerializeField]
	private Text[] ListMajorTick;

	private int Numb = 50;

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public void SelectBtnPlus()
	{
		// Each press moves the slider a fifth of its 0–1 travel and clamps it at the ends. For
		// example, 0.9 plus a step gives 1.
		SliderBet.value = SliderBet.value + 0.2f;
		if (SliderBet.value > 1)
		{
			SliderBet.value = 1;
		}
		// MaxBet holds the span above MinBet, not the highest bet. With MinBet 100, MaxBet 5000
		// and the slider at 0.4, Curbet is 100 + 2000 = 2100.
		long val = (long)Mathf.Round(SliderBet.value * MaxBet);
        Curbet = MinBet + val;
		BetText.GetComponent<BetViewComponent>().UpdateBetMoney(Curbet);
	}

	public void SelectBtnMinus()
	{

		SliderBet.value = SliderBet.value - 0.2f;
		if (SliderBet.value < 0)
		{
			SliderBet.value = 0;
		}
		long val = (long)Mathf.Round(SliderBet.value * MaxBet);
        Curbet = MinBet + val;
		BetText.GetComponent<BetViewComponent>().UpdateBetMoney(Curbet);
	}

	public void SliderChange()
	{
		long val = (long)Mathf.Round(SliderBet.value * MaxBet);
        Curbet = MinBet + val;
		BetText.GetComponent<BetViewComponent>().UpdateBetMoney(Curbet);
	}

	public void setMaxNumb(int num)
	{
		Numb = num;
	}

	public void setBetValue(long minbet, long maxbet, long matchMinbet)
	{
		MinBet = minbet;
		MatchMinbet = matchMinbet;
		SliderBet.value = 0;

		// The range is capped at Numb (50 unless setMaxNumb changed it) times the match minimum
		// bet. With min 100, max 10000 and matchMinbet 100, the range is 5000, not 9900.
		long total = maxbet - minbet;
        if (total < Numb * matchMinbet)
        {
            MaxBet = total;
        }
        else
        {
            MaxBet = Numb * matchMinbet;
        }
		Curbet = MinBet;
		BetText.GetComponent<BetViewComponent>().UpdateBetMoney(Curbet);

		for (int i = 0; i < ListMajorTick.Length; i++)
		{
			// Ticks are labelled at (1.5·i + 1)·(MaxBet/5). With MaxBet 5000 they read 1000, 2500,
			// 4000 for i = 0, 1, 2. The divisor is raised to 1 when MaxBet is below 5, so tiny
			// ranges still get labels.
			long divide = (MaxBet / 5);
			if (divide == 0)
			{
				divide = 1;

			}
			ListMajorTick[i].text = MPHelper.FormatMoney(((i * 1.5 + 1)*divide));
		}

	}
}
