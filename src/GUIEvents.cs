/*
 * Slides the overlay panels in and out with 2D physics forces instead of setting their positions.
 * These are the game over, pachinko, pachinko win, inventory, achievement, checkpoint, NG and
 * pause panels. Start pushes the panels off screen and records where each one rests relative to
 * the canvas. The Display, Leave and Hide methods then set paired fly-in and fly-out flags, and
 * FixedUpdate turns each set flag into a force toward its target. Those methods also lock or
 * unlock the game over buttons, refresh the gamble button against the starfish count, and save
 * through the shared GameStateControl. Delayed steps run through Invoke by method name, so
 * renaming those methods silently stops them from firing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIEvents : MonoBehaviour 
{
	/// <summary>
	/// Each panel has an in flag and an out flag. The methods below set one true and the other
	/// false, and FixedUpdate keeps pushing the panel for as long as a flag stays set.
	/// </summary>
	private bool gameOverPanelFlyOut;
	private bool gameOverPanelFlyIn;
	private bool inventoryPanelFlyIn;
	private bool inventoryPanelFlyOut;
	private bool pachinkoPanelFlyIn;
	private bool pachinkoWinPanelFlyIn;
	private bool pachinkoWinPanelFlyOut;
	private bool pachinkoPanelFlyOut;
	private bool checkpointPanelFlyIn;
	private bool checkpointPanelFlyOut;
	private bool achievementPanelFlyIn;
	private bool achievementPanelFlyOut;
	private bool NGPanelFlyIn;
	private bool NGPanelFlyOut;
	/// <summary>
	/// Set when the game over or pachinko panel is shown, and cleared once pachinko is unlocked.
	/// </summary>
	public bool panelsDisplayed;
	public bool paused;
	/// <summary>
	/// Chooses which reward DisplayPachinkoWinGUI shows outside the Pachinko level. Present and
	/// rating reward are one-shot: each switches the mode back to Advertisement after it is shown.
	/// </summary>
	private pachinkoMode pachMode;


	/// <summary>
	/// Opacity applied to every CanvasRenderer under the game over panel, moved in steps of 0.1 per
	/// physics step and kept between 0 and 1.
	/// </summary>
	private float gameOverPanelAlpha = 1;
	/// <summary>
	/// Offsets from this canvas (or from the overlay canvas for the NG panel) to each panel's
	/// starting off-screen spot, captured in Start. Fly-out targets add them back, so a panel
	/// returns to that spot relative to where the canvas is now.
	/// </summary>
	private float originalAchievementHeightDifference;
	private float originalInventoryHeightDifference;
	private float originalPachinkoWidthDifference;
	private float originalPachinkoWinWidthDifference;
	private float originalGameOverWidthDifference;
	private float originalCheckPointPanelHeightDifference;
	private float originalNGPanelWidthDifference;

	public GameObject overlayCanvas;
	public GameObject modelFish;
	public GameObject scoreGroup;
	public GameObject starfishGroup;
	/// <summary>
	/// Gain that turns the distance to a target into a force every physics step; larger values move
	/// the panels faster.
	/// </summary>
	public float flyInSpeed = 10;
	public Transform NGPanelTarget;
	public Transform checkPointTarget;
	public Transform pachinkoPanel;
	public Transform pachinkoWinPanel;
	public Transform gameOverPanel;
	public Transform inventoryPanel;
	public Transform checkpointPanel;
	public Transform achievementPanel;
	public Transform NGPanel;
	public Transform pausePanel;
	public PolaroidImage polaroid;
	public Button gambleButton;
	public GameObject gambleArrows;
	public Text gambleText;
	public Button gamblePachinkoButton;
	public Button gamblePachinkoWinButton;
	public Text scoreValueText;
	public Text highScoreValueText;
	public Score score;
	public GameStateControl gsc;
	/// <summary>
	/// While true, gambling in the Pachinko level has not been paid for yet; UnlockPachinko clears
	/// it.
	/// </summary>
	public bool pachinkoLocked;

	// Use this for initialization
	void Start () 
	{
		//set up game over/pachinko panel position x
		gameOverPanel.position = new Vector3(this.transform.position.x+GetComponent<RectTransform>().rect.width*1.2f,gameOverPanel.position.y,gameOverPanel.position.z);
		// Moves the pachinko panel to the same off-screen x as the game over panel and reuses the
		// game over panel's y and z.
		pachinkoPanel.position = new Vector3(this.transform.position.x+GetComponent<RectTransform>().rect.width*1.2f,gameOverPanel.position.y,gameOverPanel.position.z);

		//setup NG achievement panel
		NGPanel.GetComponent<RectTransform>().localPosition = new Vector3(overlayCanvas.GetComponent<RectTransform>().rect.width*1.2f,NGPanel.GetComponent<RectTransform>().localPosition.y,NGPanel.GetComponent<RectTransform>().localPosition.z);

		//setup checkpoint panel position y
		checkpointPanel.GetComponent<RectTransform>().localPosition = new Vector3(checkpointPanel.GetComponent<RectTransform>().localPosition.x,overlayCanvas.GetComponent<RectTransform>().rect.height*0.75f,0);

		//determine original panel distance
		originalInventoryHeightDifference = inventoryPanel.transform.position.y-this.transform.position.y;
		// Stored as canvas minus panel, unlike the inventory offset, so the fly-out target
		// subtracts it to get back to the panel's start height.
		originalAchievementHeightDifference = (this.transform.position.y-achievementPanel.position.y);
		originalPachinkoWidthDifference = pachinkoPanel.transform.position.x-this.transform.position.x;
		originalGameOverWidthDifference = gameOverPanel.transform.position.x-this.transform.position.x;
		// Also stored as canvas minus panel, so the pachinko win fly-out subtracts it.
		originalPachinkoWinWidthDifference = (this.transform.position.x-pachinkoWinPanel.transform.position.x);
		originalCheckPointPanelHeightDifference = checkpointPanel.transform.position.y-this.transform.position.y;
		// Measured from the overlay canvas, because Start placed the NG panel in that canvas's
		// local space.
		originalNGPanelWidthDifference = NGPanel.transform.position.x-overlayCanvas.transform.position.x;

		//lock pachinko on start in pachinko level
		if(Application.loadedLevelName == "Pachinko")
		{
			pachinkoLocked=true;
		}
		else
		{
			pachinkoLocked=false;
		}
	}

	void FixedUpdate()
	{
		//Fly NG panel in
		if(NGPanelFlyIn)
		{
			if(NGPanel.GetComponent<RectTransform>().position.x != NGPanelTarget.position.x)
			{
				// The force is proportional to the signed distance, like a spring. For example, a
				// panel 40 units right of the target with flyInSpeed 10 gets a force of -400 on x.
				// The exact-equality check skips the push only when the two positions match
				// exactly.
				NGPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(-(NGPanel.GetComponent<RectTransform>().position.x-NGPanelTarget.position.x),0)*flyInSpeed);
			}
		}

		//Fly NG panel out
		if(NGPanelFlyOut)
		{
			// The out target is the overlay canvas x plus the recorded offset, which is the
			// off-screen spot set in Start.
			if(NGPanel.position.x != overlayCanvas.transform.position.x+originalNGPanelWidthDifference)
			{
				NGPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(overlayCanvas.transform.position.x+originalNGPanelWidthDifference-NGPanel.position.x,0)*flyInSpeed);
			}
		}

		//Fly checkpoint panel in
		if(checkpointPanelFlyIn)
		{
			if(checkpointPanel.GetComponent<RectTransform>().position.y != checkPointTarget.position.y)
			{
				checkpointPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,checkPointTarget.position.y-checkpointPanel.GetComponent<RectTransform>().position.y)*flyInSpeed);
			}
		}
		
		//Fly checkpoint panel out
		if(checkpointPanelFlyOut)
		{
			if(checkpointPanel.position.y != this.transform.position.y+originalCheckPointPanelHeightDifference)
			{
				checkpointPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,this.transform.position.y+originalCheckPointPanelHeightDifference-checkpointPanel.position.y)*flyInSpeed);
			}
		}
		
		//Fly game over panel in
		if(gameOverPanelFlyIn)
		{
			if(gameOverPanel.position.x != this.transform.position.x)
			{
				gameOverPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.transform.position.x-gameOverPanel.position.x,0)*flyInSpeed);
			}
		}
		
		//Fly game over panel out
		if(gameOverPanelFlyOut)
		{
			if(gameOverPanel.position.x != this.transform.position.x+originalGameOverWidthDifference)
			{
				gameOverPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.transform.position.x+originalGameOverWidthDifference-gameOverPanel.position.x,0)*flyInSpeed);
			}
		}

		//Fly pachinko panel in
		if(pachinkoPanelFlyIn)
		{
			if(pachinkoPanel.position.x != this.transform.position.x)
			{
				pachinkoPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.transform.position.x-pachinkoPanel.position.x,0)*flyInSpeed);
			}
		}

		//Fly pachinko win panel in
		if(pachinkoWinPanelFlyIn)
		{
			if(pachinkoWinPanel.position.x != this.transform.position.x)
			{
				pachinkoWinPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.transform.position.x-pachinkoWinPanel.position.x,0)*flyInSpeed);
			}
		}

		//Fly pachinko win panel out
		if(pachinkoWinPanelFlyOut)
		{
			if(pachinkoWinPanel.position.x != this.transform.position.x-originalPachinkoWinWidthDifference)
			{
				pachinkoWinPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.transform.position.x-originalPachinkoWinWidthDifference-pachinkoWinPanel.position.x,0)*flyInSpeed);
			}
		}

		//Fly pachinko panel out
		if(pachinkoPanelFlyOut)
		{
			if(pachinkoPanel.position.x != this.transform.position.x+originalPachinkoWidthDifference)
			{
				pachinkoPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.transform.position.x+originalPachinkoWidthDifference-pachinkoPanel.position.x,0)*flyInSpeed);
			}
		}
		
		//Fly inventory panel in
		if(inventoryPanelFlyIn)
		{
			if(inventoryPanel.position.y != this.transform.position.y)
			{
				inventoryPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,this.transform.position.y-inventoryPanel.position.y)*flyInSpeed);
			}
		}
		
		//Fly inventory panel out
		if(inventoryPanelFlyOut)
		{
			if(inventoryPanel.position.y != this.transform.position.y+originalInventoryHeightDifference)
			{
				inventoryPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,this.transform.position.y+originalInventoryHeightDifference-inventoryPanel.position.y)*flyInSpeed);
			}
		}

		//Fly achievement panel in
		if(achievementPanelFlyIn)
		{
			// The fly-in target is five units above this canvas, not its centre, unlike the other
			// panels.
			if(achievementPanel.position.y != this.transform.position.y+5)
			{
				achievementPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,this.transform.position.y+5-achievementPanel.position.y)*flyInSpeed);
			}
		}
		
		//Fly achievement panel out
		if(achievementPanelFlyOut)
		{
			// The offset is subtracted because it was recorded as canvas minus panel.
			if(achievementPanel.position.y != this.transform.position.y-originalAchievementHeightDifference)
			{
				achievementPanel.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,this.transform.position.y-originalAchievementHeightDifference-achievementPanel.position.y)*flyInSpeed);
			}
		}
		
		//Handle transparency of game over panel
		if(inventoryPanelFlyIn || pachinkoWinPanelFlyIn)
		{
			// Fades the game over panel out while the inventory or pachinko win panel covers it.
			// Starting from 1, it reaches 0 after ten physics steps and then stops updating the
			// renderers.
			if(gameOverPanelAlpha > 0)
			{
				gameOverPanelAlpha = Mathf.Max(0,gameOverPanelAlpha-0.1f);
				foreach(CanvasRenderer CR in gameOverPanel.GetComponentsInChildren<CanvasRenderer>())
				{
					CR.SetAlpha(gameOverPanelAlpha);
				}
			}
		}
		
		// Fades the panel back in. The inventory case keeps running while its out flag stays set,
		// and Mathf.Min holds alpha at 1.
		if(inventoryPanelFlyOut || (pachinkoWinPanelFlyOut && gameOverPanelAlpha < 1))
		{
			gameOverPanelAlpha = Mathf.Min(1,gameOverPanelAlpha+0.1f);
			foreach(CanvasRenderer CR in gameOverPanel.GetComponentsInChildren<CanvasRenderer>())
			{
				CR.SetAlpha(gameOverPanelAlpha);
			}
		}
	}
	public void DisplayNGAchievementGUI(BFAchievement ach)
	{
		//ensure panel is visible
		NGPanel.gameObject.SetActive(true);

		//Load details
		NGPanel.GetComponent<NewGroundsPanel>().LoadAchievementDetails(ach);
		
		//fly in achievement panel
		NGPanelFlyIn = true;
		// Clearing the out flag stops an earlier fly-out force from working against the new
		// fly-in.
		NGPanelFlyOut = false;
		
		//wait 5 sec than fly out achievement panel
		CancelInvoke("HideNGAchievementGUI");
		// Cancelling both pending calls first makes a second achievement restart the timer instead
		// of being hidden early by the first one.
		CancelInvoke("DeactivateNGAchievementGUI");
		Invoke("HideNGAchievementGUI",5);
		// Hides at 5 seconds and deactivates at 7, which leaves 2 seconds for the fly-out to move
		// the panel away.
		Invoke("DeactivateNGAchievementGUI",7);
	}
	public void HideNGAchievementGUI()
	{
		NGPanelFlyIn = false;
		NGPanelFlyOut = true;
	}

	public void DeactivateNGAchievementGUI()
	{
		NGPanel.gameObject.SetActive(false);
	}

	public void DisplayCheckpointGUI()
	{

		checkpointPanel.gameObject.SetActive(true);
		checkpointPanelFlyIn = true;
		checkpointPanelFlyOut = false;
		// After 2 seconds, forwards DisplayNewStuff to the checkpoint panel, once the fly-in has
		// had time to run.
		Invoke("DisplayNewStuff",2);
	}
	public void HideCheckpointGUI()
	{
		checkpointPanelFlyIn = false;
		checkpointPanelFlyOut = true;
	}
	public void DisplayNewStuff()
	{		
		checkpointPanel.SendMessage("DisplayNewStuff");
	}
	
	public void DisplayPachinkoGUI()
	{
		panelsDisplayed = true;
		
		//show available game mode
		pachinkoPanel.gameObject.SetActive(true);

		//show win buttons if enough starfish are available
		if(gsc.starfishCount >= gsc.gambleFee)
		{
			gamblePachinkoButton.interactable = true;
			gamblePachinkoButton.GetComponent<Animator>().enabled = true;
		}
		else
		{
			gamblePachinkoButton.interactable = false;
			gamblePachinkoButton.GetComponent<Animator>().enabled = false;
		}
		//play in effect
		pachinkoPanelFlyIn = true;
	}

	public void DisplayPresentGUI()
	{
		// Sets the one-shot present mode before the shared win display reads it.
		pachMode = pachinkoMode.Present;
		DisplayPachinkoWinGUI();
	}

	public void DisplayPachinkoWinGUI()
	{
		// Turns off clicks on the overlay canvas while the win panel is shown; pauseGame is the
		// place that turns them back on.
		overlayCanvas.GetComponent<GraphicRaycaster>().enabled=false;
		pachinkoWinPanel.gameObject.SetActive(true);
		// In the Pachinko level the win panel only offers another paid gamble. Elsewhere it shows
		// a present, a rating reward or an ad reward.
		if(Application.loadedLevelName == "Pachinko")
		{
			if(gsc.starfishCount >= gsc.gambleFee)
			{
				gamblePachinkoWinButton.interactable= true;
			}
			else
			{
				gamblePachinkoWinButton.interactable= false;
			}
			//display win group
			pachinkoWinPanel.SendMessage("Activate");
		}
		else
		{
			switch (pachMode) 
			{
				// The present case does not send Activate, unlike the other two cases.
				case pachinkoMode.Present:	//display present
					pachinkoWinPanel.SendMessage("ShowPresent");
					// Falls back to Advertisement, so the next call that has not set a mode goes
					// to the default branch.
					pachMode = pachinkoMode.Advertisement;
					break;								
				
				case pachinkoMode.RatingReward:	//display rating reward
					pachinkoWinPanel.SendMessage("ShowRatingReward");
					pachinkoWinPanel.SendMessage("Activate");
					pachMode = pachinkoMode.Advertisement;
					break;					
				
				default:	//display ad reward
					pachinkoWinPanel.SendMessage("ShowAdReward");
					pachinkoWinPanel.SendMessage("Activate");
					break;
			}

			//set sorting layer for pachinko win group
			foreach (Canvas c in pachinkoWinPanel.GetComponentsInChildren<Canvas>())
			{
				// Lets the win group's canvases sort on their own, so they can draw above the game
				// over panel.
				c.overrideSorting = true;
			}
			//fly out game over panel
			gameOverPanelFlyIn=false;
			// Sends the game over panel away and locks its buttons until HidePachinkoWinGUI
			// reverses both.
			gameOverPanelFlyOut = true;
			//disable game over panel buttons
			foreach (Button B in gameOverPanel.GetComponentsInChildren<Button>())
			{
				B.interactable = false;
			}
		}
		//fly in effect
		pachinkoWinPanelFlyIn = true;
		pachinkoWinPanelFlyOut = false;
	}

	public void HidePachinkoWinGUI()
	{
		// Saves before the panels change, so any reward granted is written even if the scene
		// changes next.
		gsc.Save();
		//fly effect
		pachinkoWinPanelFlyIn = false;
		pachinkoWinPanelFlyOut = true;
		//deactivate win group
		pachinkoWinPanel.GetComponent<PachinkoWin>().Deactivate();
		//activate all game over panel buttons
		foreach(Button button in gameOverPanel.GetComponentsInChildren<Button>())
		{
			button.interactable=true;	
		}
		//update gambling button
		UpdateGamblingButton();
		//activate game over panel
		gameOverPanel.gameObject.SetActive(true);
		//check ui panel
		gameOverPanel.FindChild("GameOverPanel").SendMessage("CheckPresentState");
		// Lets the game over panel re-check which group and tip to show, since the present time or
		// state may have changed while the win panel was up.
		gameOverPanel.FindChild("GameOverPanel").SendMessage("CheckTipState");
		gameOverPanelFlyOut = false;
		// The fly-in is set last, after the panel has been reactivated and its buttons unlocked.
		gameOverPanelFlyIn = true;
	}
	
	private void UnlockPachinko()
	{
		//make all ramfish and eels non-kinematic
		GameObject[] ramfishArray = GameObject.FindGameObjectsWithTag("Ramfish");
		int j;
		for(j=0;j<ramfishArray.Length;j++)
		{
			if(ramfishArray[j].GetComponent<Rigidbody2D>()!=null)
			{
				ramfishArray[j].GetComponent<Rigidbody2D>().isKinematic=false;
			}
		}
		GameObject[] eelArray = GameObject.FindGameObjectsWithTag("Eel");
		int k;
		for(k=0;k<eelArray.Length;k++)
		{
			if(eelArray[k].GetComponent<Rigidbody2D>()!=null)
			{
				eelArray[k].GetComponent<Rigidbody2D>().isKinematic=false;
			}
		}

		//pay gamble fee in starfish
		gsc.starfishCount = gsc.starfishCount-gsc.gambleFee;
		gsc.Save();
		score.UpdateStarfishCount(true);
		pachinkoLocked=false;
		//fly pachinko panel out
		pachinkoPanelFlyIn=false;
		pachinkoPanelFlyOut=true;
		//hide pachinko panel
		panelsDisplayed=false;
		// Waits 5 seconds before deactivating, giving the fly-out time to move the panel away.
		Invoke ("DeactivatePachinkoPanel",5);
	}

	private void DeactivatePachinkoPanel()
	{
		pachinkoPanel.gameObject.SetActive(false);
	}

	private void DisplayInventory()
	{
		// Points this canvas at the main camera before the inventory panel and model fish appear.
		GetComponent<Canvas>().worldCamera = Camera.main;
		//display model fish
		inventoryPanel.gameObject.SetActive(true);
		modelFish.SetActive(true);
		// Wakes the panel's body before the fly-in forces begin.
		inventoryPanel.GetComponent<Rigidbody2D>().WakeUp();

		//disable game over panel
		foreach(Button button in gameOverPanel.GetComponentsInChildren<Button>())
		{
			button.interactable=false;	
		}

		//hide score and starfish group
		scoreGroup.SetActive(false);
		starfishGroup.SetActive(false);

		//play fly in/out effects
		inventoryPanelFlyIn = true;
		inventoryPanelFlyOut = false;
		gameOverPanelFlyIn = false;
		// The game over panel leaves as the inventory arrives, which also starts its fade in
		// FixedUpdate.
		gameOverPanelFlyOut = true;
	}
	private void DisplayAchievements()
	{
		GetComponent<Canvas>().worldCamera = Camera.main;
		 
		//display achievement panel
		achievementPanel.gameObject.SetActive(true);
		achievementPanel.GetComponent<Rigidbody2D>().WakeUp();
		
		//disable game over panel
		foreach(Button button in gameOverPanel.GetComponentsInChildren<Button>())
		{
			button.interactable=false;	
		}
		
		//play fly in/out effects
		achievementPanelFlyIn = true;
		achievementPanelFlyOut = false;
		gameOverPanelFlyIn = false;
		gameOverPanelFlyOut = true;
		// Starts the achievement sign-in one second after the panel starts flying in.
		Invoke("AchievementSignIn",1);
	}
	private void LeaveInventory()
	{
		inventoryPanel.GetComponent<Rigidbody2D>().WakeUp();
		//play fly out effects
		inventoryPanelFlyIn = false;
		inventoryPanelFlyOut = true;
		
		//enable game over panel
		foreach(Button button in gameOverPanel.GetComponentsInChildren<Button>())
		{
			button.interactable=true;	
		}

		//update gambling button
		UpdateGamblingButton();

		gameOverPanelFlyIn = true;
		gameOverPanelFlyOut = false;

		//save game
		gsc.Save();

		//show score and starfish group
		scoreGroup.SetActive(true);
		starfishGroup.SetActive(true);
	}

	private void LeaveAchievements()
	{
		achievementPanel.GetComponent<Rigidbody2D>().WakeUp();
		gsc.Save();
		//play fly out effects
		achievementPanelFlyIn = false;
		achievementPanelFlyOut = true;
		
		//enable game over panel
		foreach(Button button in gameOverPanel.GetComponentsInChildren<Button>())
		{
			button.interactable=true;	
		}
		
		//update gambling button
		UpdateGamblingButton();
		
		gameOverPanelFlyIn = true;
		gameOverPanelFlyOut = false;
	}
	
	public void DisplayRestartGUI()
	{
		panelsDisplayed = true;
		// After more than five deaths, if currentPresentDelay is under 10, a present is shown
		// instead of the game over panel. The kill is counted and the score saved on this path
		// too, exactly once.
		if(gsc.currentPresentDelay < 10 && gsc.numberOfDeaths > 5)
		{
			score.IncreaseKill();
			score.SaveScore();
			DisplayPresentGUI();
			return;
		}

		//Show game over panel
		overlayCanvas.GetComponent<GraphicRaycaster>().enabled=false;
		gameOverPanel.gameObject.SetActive(true);
		score.IncreaseKill();
		score.SaveScore();
		UpdateGamblingButton();
		//enable pull up effect
		gameOverPanel.GetComponent<Rigidbody2D>().WakeUp();
		gameOverPanelFlyIn = true;
	}

	private void ProcessRatingResult(string result)
	{
		// The string result codes are "0" for never ask again, "1" for later and "2" for rated.
		// Anything else falls to the default branch.
		switch(result)
		{
			case "0":	//user does not want to be asked again
				//save user setting
				gsc.userHasRated = true;
				gsc.Save();
				//kick off failure panel
				DisplayRestartGUI();
			break;
			
			case "1":	//user postponed rating
				//save next time to ask
				gsc.lastRatingDeaths = gsc.numberOfDeaths;
				gsc.Save();
				//kick off failure panel
				DisplayRestartGUI();
			break;
			
			case "2":	//user has opened up for rating
				//save setting in case rating screen appears again
				gsc.userHasRated = true;
				//give reward for rating
				gsc.starfishCount+=100;
				gsc.Save();
				Invoke("RewardForRating",.5f);
			break;

			default: 	//user not logged in or platform other than NG
				//kick off failure panel
				DisplayRestartGUI();
			break;
		}
	}

	private void RewardForRating()
	{
		// Sets the one-shot rating mode, then refreshes the starfish count and gamble button so
		// they include the 100 just added.
		pachMode = pachinkoMode.RatingReward;
		score.UpdateStarfishCount(true);
		UpdateGamblingButton();
		DisplayPachinkoWinGUI();
	}

	private void ShowPolaroid()	//used to show polaroid image on fail panel
	{

		gameOverPanel.SendMessage("ShowPolaroid");
	}

	private void ShowAd()
	{
		gsc.ShowAd();
	}

	public void SwitchToTipText()
	{
		gameOverPanel.FindChild("GameOverPanel").SendMessage("SwitchToText");
	}

	public void UpdateGamblingButton()
	{
		// Enough starfish shows the active gamble button. Otherwise the button is hidden and the
		// text gives one of two messages.
		if(gsc.starfishCount >= gsc.gambleFee)
		{
			gambleArrows.SetActive(true);
			gambleText.text = "Win new items";
			gambleButton.interactable = true;
			gambleButton.GetComponent<Animator>().enabled = true;
			gambleButton.gameObject.SetActive(true);
			
		}
		else
		{
			gambleArrows.SetActive(false);
			gambleButton.interactable = false;

			//randomly display present time or missing starfish
			if(Random.Range(1,3) == 1)
			{
				gambleText.text = (gsc.gambleFee-gsc.starfishCount).ToString() + " more starfish required";
			}
			else
			{
				gambleText.text = "Next present: ";
				// Seconds left until the present, split into hours rounded down and minutes
				// rounded up. Example: 5430 seconds gives 1 h and 1830 seconds, and 1830/60 = 30.5
				// rounds up to 31 m.
				double val = gsc.presentAvailableTime-GameStateControl.getUnixTimestamp();
				gambleText.text = gambleText.text + Mathf.FloorToInt((float)val/3600f).ToString() + " h ";
				gambleText.text = gambleText.text + Mathf.CeilToInt(((float)val%3600f)/60f).ToString() + " m ";
			}
			gambleButton.GetComponent<Animator>().enabled = false;
			gambleButton.gameObject.SetActive(false);
		}
	}
	
	private void StartGambling()
	{
		Application.LoadLevel("Pachinko");
	}

	private void BackToMainGame()
	{
		// Alternates the level: coming from "Main" loads "Endless", and any other last level loads
		// "Main".
		if(GameStateControl.lastLoadedLevelName == "Main")
		{
			Application.LoadLevel("Endless");
		}
		else
		{
			Application.LoadLevel("Main");
		}
	}

	private void AchievementSignIn()
	{
		achievementPanel.SendMessage("SignIn");
	}

	public void pauseGame()
	{
		// Toggles pause. A time scale of 0 also stops FixedUpdate, so panels freeze mid-flight
		// until play resumes.
		if(!paused)
		{
			//enable raycaster for panel
			overlayCanvas.GetComponent<GraphicRaycaster>().enabled=true;
			pausePanel.gameObject.SetActive(true);
			Time.timeScale=0;
			paused=true;
		}
		else
		{
			pausePanel.gameObject.SetActive(false);
			Time.timeScale=1;
			paused=false;
		}
	}
	
	public void OpenPlayStore()
	{
		// Runs script in the hosting web page to open a store page in the top-level window.
		Application.ExternalEval("window.open('https://play.google.com/store/apps/details?id=com.dorlatro.blowyfish','_top')");
	}
	
}
