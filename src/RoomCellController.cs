/*
 * Fills one room-list cell from a RoomModel with the table label, the minimum bet and the seat
 * occupancy. Tables of up to six seats show one icon per seat. Larger tables show a
 * "players/capacity" count and a fill slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomCellController : MonoBehaviour {

	[SerializeField]
	public Text LblMatchID;

	[SerializeField]
	public Text LblMinBet;

	[SerializeField]
	public Text NumbPlayer;

	[SerializeField]
	public GameObject  PlayerImage;

	[SerializeField]
	public GameObject  PlayerText;

	[SerializeField]
	public Slider SliderPlayer;

	[SerializeField]
	private Sprite ImgPlayerPlaying;

	[SerializeField]
	private Sprite ImgPlayerNormal;

	[SerializeField]
	private Sprite ImgPlayerEmty;

	public void LoadDataMatch(RoomModel MatchData){
		LblMatchID.text = "Bàn " + MatchData.MatchID.ToString ();
		LblMinBet.text  =  MPHelper.FormatMoney( MatchData.MinBet);
		if (MatchData.Capacity <= 6) {


			PlayerImage.SetActive (true);
			PlayerText.SetActive (false);

			// Removes icons from an earlier load, so reusing the cell does not stack extra seats.
			foreach (Transform child in PlayerImage.transform){
				Destroy(child.gameObject) ;
			}

			GameObject  ImgPlayerPrefabs = (GameObject)Resources.Load ("UI/PlayerImage"); 

			for (int i = 0; i < MatchData.Capacity; i++) {
				GameObject ImgPlay = (GameObject)GameObject.Instantiate (ImgPlayerPrefabs);
				// The first NumberPlayer seats count as taken. For example, capacity 4 with 2
				// players gives two filled icons and two empty ones.
				if(i < MatchData.NumberPlayer ){
					if (MatchData.IsPlaying) {
						ImgPlay.GetComponent<Image>().sprite= ImgPlayerPlaying;
					} else {
						ImgPlay.GetComponent<Image>().sprite = ImgPlayerNormal;
					}

				}else{
					ImgPlay.GetComponent<Image>().sprite = ImgPlayerEmty;
				}
				ImgPlay.transform.SetParent (PlayerImage.transform);
			}
		} else {
			PlayerImage.SetActive (false);
			PlayerText.SetActive (true);
			NumbPlayer.text  =  MatchData.NumberPlayer.ToString ()+ "/" + MatchData.Capacity.ToString();
			// Float division gives a fill fraction, so 9 of 20 players shows 0.45 instead of the 0
			// that integer division would give.
			SliderPlayer.value = (MatchData.NumberPlayer*1.0f)/(MatchData.Capacity*1.0f);
            
		}


	}

}
