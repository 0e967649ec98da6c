using UnityEngine;

public class GameOverPanel : MonoBehaviour {

	public GameStateControl gsc;
	public GameObject tipText;
	public GameObject AndroidPromotion;
	public GameObject AdPromotion;
	public GameObject fullscreenButton;
	public GameObject backButton;
	public GameObject WinGroup;
	public GameObject PresentGroup;


	// Use this for initialization
	void Start () {
		//check if gsc is available
		if(gsc.isInitialized)
		{
			//activate fullscreen button
			fullscreenButton.SetActive(true);
			//randomly show tips or promotion
			if(Random.Range(1,101) < 30)
			{
				AndroidPromotion.SetActive(true);
			}
			else
			{
				tipText.SetActive(true);
			}

			//check which banner to display
			CheckTipState();

			//check which group to display
			CheckPresentState();
		}
		else
		{
			Invoke ("Start",0.1f);
		}
	}
	
	public void CheckPresentState()
	{
		//check present group
		if(GameStateControl.getUnixTimestamp() >= gsc.presentAvailableTime)
		{
			PresentGroup.SetActive(true);
			WinGroup.SetActive(false);
		}
		else
		{
			PresentGroup.SetActive(false);
			WinGroup.SetActive(true);
		}
	}
	
	public void CheckTipState()
	{
		if(tipText.activeInHierarchy)
		{
			tipText.SendMessage("CheckState");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void SwitchToText()
	{
		//deactivate other text
		AndroidPromotion.SetActive(false);
		AdPromotion.SetActive(false);

		//activate utility text
		tipText.SetActive(true);
	}
}
