/*
 * Runs a seven-day login reward panel that keeps its progress in PlayerPrefs under Days and
 * LastDayPlayed, counting days as whole days of DateTime ticks. Start compares today with the
 * stored day. On the same day it hides itself and opens the main menu; otherwise it draws the
 * strip of seven days. EarnReward advances the streak, saves it and starts the claim coroutine,
 * which grants diamonds, tweens the panel away and opens the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DailyBonus : MonoBehaviour {
	public Button claimBtn;
	public Sprite earedSpr;
	public Sprite waitingSpr;
	public CanvasGroup[] days;
	int soNgay;
	long lastDayPlayed;
	long currentDay;
	void Start () {
		lastDayPlayed =PlayerPrefs.GetInt("LastDayPlayed");

		soNgay=PlayerPrefs.GetInt("Days");
		currentDay = System.DateTime.Now.Ticks/System.TimeSpan.TicksPerDay;
		// A missed day, or no saved day at all (read as 0), resets the displayed streak to the
		// first slot.
		if(currentDay-lastDayPlayed>1)
			soNgay=0;
		if(currentDay-lastDayPlayed<=0){
			gameObject.SetActive(false);
			MainMenu.Instance.Open0();
			GameController.Instance.diamondText.transform.parent.gameObject.SetActive(true);
		}
		else
			showReward(soNgay%7);
	}
	public void EarnReward(){
		// Example: stored Days 3 with yesterday's date gives 4, which grants getRewardAmount(4) =
		// 28 from days[3]. A gap resets the count to 1, and a count past 7 wraps to 1.
		if(currentDay-lastDayPlayed>1){
				soNgay=1;
		} else if(currentDay-lastDayPlayed==1){
			soNgay++;
			if(soNgay>7)
				soNgay=1;
		}
		
		PlayerPrefs.SetInt("Days",soNgay);
		PlayerPrefs.SetInt("LastDayPlayed",(int)currentDay);
		StartCoroutine(nhanThuong(soNgay));
	}

	void showReward (int day) {
		{
		for(int i=0;i<days.Length;i++){
			days[i].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = getRewardAmount(i+1).ToString();
			// Slots before today are marked earned, today's slot is shown at full opacity, and
			// later slots are faded to 0.4.
			if(i<day){
				days[i].transform.GetChild(1).GetComponent<Image>().sprite=earedSpr;
				days[i].transform.GetChild(2).gameObject.SetActive(true);
			} else if(i==day){
				days[i].alpha = 1;
				days[i].transform.GetChild(1).GetComponent<Image>().sprite=waitingSpr;
				days[i].transform.GetChild(2).gameObject.SetActive(false);
			} else {
				days[i].alpha=0.4f;
				days[i].transform.GetChild(1).GetComponent<Image>().sprite=waitingSpr;
				days[i].transform.GetChild(2).gameObject.SetActive(false);
			}
		}
		transform.GetChild(1).localScale= new Vector3(0.7f,0.7f,1f);
		transform.GetChild(1).gameObject.SetActive(true);
		iTween.ScaleTo(transform.GetChild(1).gameObject,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",.3f,"easeType",iTween.EaseType.easeOutElastic ));
	}	}

	int getRewardAmount(int day){
		switch(day){
			case 1:
			return 10;
			case 2:
			return 14;
			case 3:
			return 20;
			case 4:
			return 28;
			case 5:
			return 39;
			case 6:
			return 54;
			case 7:
			return 76;
			default:
			return 10;
		}
	}
	IEnumerator nhanThuong (int day) {
		GameObject earnedImg = days[day-1].transform.GetChild(2).gameObject;
		earnedImg.SetActive(true);
		iTween.ScaleFrom(earnedImg,iTween.Hash("scale",new Vector3(0.7f,0.7f,1f),"time",.5f,"easeType",iTween.EaseType.easeOutElastic ));
        claimBtn.interactable=false;
        days[day-1].transform.GetChild(1).GetComponent<Image>().sprite=earedSpr;
        int amount = getRewardAmount(day);
        GameController.Instance.AddDiamondWEffect(days[day-1].transform.position,GameController.Instance.diamondText.transform.parent.position,amount);
        // The wait grows with the amount: 28 diamonds waits 1.9 s, then one more second passes
        // before the exit tween.
        yield return new WaitForSeconds(.5f+amount*.05f);
        yield return new WaitForSeconds(1);
        iTween.MoveTo(transform.GetChild(1).gameObject,iTween.Hash("position",new Vector3(0f,8f,0f),"time",.5f,"easeType",iTween.EaseType.easeInBack ));
        yield return new WaitForSeconds(.5f);
        MainMenu.Instance.Open0();
        gameObject.SetActive(false);
	}
}
