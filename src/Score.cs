/*
 * Tracks score and level progress by polling the player's x position every physics step, with
 * different rules for the "Main" and "Endless" scenes. In Main the score counts down as the player
 * moves right, and dropping below zero advances the level, saves, and plays checkpoint feedback,
 * while level 50 fades out to the end scene instead. Persistent values live in the shared
 * GameStateControl (gsc), and LoadScore keeps polling it until it is initialized before copying
 * them in. Starfish and pearls add currency to gsc, and UpdateStarfishCount refreshes the label
 * with a pulse that FixedUpdate shrinks back.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
	public AudioClip checkpoint;
	public AudioClip starfishBell;

	[Header("Object References")]
	public GUIEvents gui;
	public Transform player;
    public FlingMovement flMov;
	public Text scoreText; 
	public Text levelText;
	public Text starfishText;
	public Transform starfishGroup;
	public GameStateControl gsc;
	public ScreenFader sf;
   
   [Header("Scores")]
	public int starfishCount;
	/// <summary>
	/// Score from the previous physics step; the difference from currentScore is the distance
	/// covered since then.
	/// </summary>
	private int lastScore;
	public int currentScore;
	public int currentKills;
	public int currentEndlessHighScore;
   public int currentLevel;
   public int maxLevel;

   [Header("Spawn Levels")]
	private int highestLevel;

	/// <summary>
	/// Furthest x the player has reached; the score only changes when this is exceeded, so moving
	/// back left has no effect.
	/// </summary>
	private float lastPosition;
   /// <summary>
   /// Level that this scene session started on, used as the zero point of the Main score formula.
   /// </summary>
   private int startingLevel;

	private float starfishGroupScale;
	private float originalStarfishGroupScale;
	private bool highScoreDisplayed;

	/// <summary>
	/// Set once the final level is cleared, so the scoring block stops running during the fade to
	/// the end scene.
	/// </summary>
	private bool switchToEnd;
	private int finishLevelCount;
	private bool soCloseAchievementReported;

	bool octopusHighScore;

	int currentLifeStarfishCount;

	void Start()
	{
		LoadScore();
      // If gsc was not ready, LoadScore has not filled highestLevel yet and these read its
      // default; the later retry in LoadScore sets both levels again for that case.
      startingLevel = highestLevel;
      currentLevel = highestLevel;

		ResetScoreText();
		originalStarfishGroupScale = starfishGroup.localScale.x;
		starfishGroupScale = originalStarfishGroupScale;

        // Capped at 10 so the delay stops growing after level 10; the same expression is reapplied
        // whenever the level or score changes.
        flMov.TutorialFingerDelay = Mathf.Min(10, currentLevel);
	}

	void FixedUpdate()
	{
		if (Application.loadedLevelName == "Main")
		{
			if(player != null) {
				if (player.position.x > lastPosition && !flMov.isDead && !switchToEnd) {
					lastPosition = player.position.x;
					lastScore = currentScore;
					// The score is the distance left to the end of the current level. Example:
					// startingLevel 3, currentLevel 3, x 100 gives 4*500 - (100 + 3*500) = 400, so
					// it reaches zero at x 500 and the next level ends 500 units further on.
					currentScore = Mathf.RoundToInt(GetTotalScoreForLevel(currentLevel + 1) - (player.position.x + GetTotalScoreForLevel(startingLevel)));

					// A lower score means forward progress, and the distance covered in score
					// units is passed on.
					if (currentScore < lastScore) {
                        flMov.TutorialFingerDelay = Mathf.Min(10, currentLevel);
						flMov.ReduceFlateByDistance(lastScore - currentScore);
					}
					scoreText.text = currentScore.ToString();

					if (currentScore < 0) {
						// Clearing level 50 ends the game: the body is frozen, the saved max level
						// goes back to 0, a 500 starfish bonus is saved, and the end scene loads
						// after the 1.5 second fade.
						if (currentLevel == 50) {
							player.GetComponent<Rigidbody2D>().isKinematic = true;
							gsc.maxLevel = 0;
							gsc.starfishCount += 500;
							gsc.Save();
							sf.FadeToBlack();
							Invoke("SwitchToEnd", 1.5f);
							switchToEnd = true;
							scoreText.text = "0";
						} else {
							currentLevel += 1;
                            flMov.TutorialFingerDelay = Mathf.Min(10, currentLevel);
							currentKills = 0;
							ResetScoreText();
							SaveScore();
							gui.DisplayCheckpointGUI();
							AudioSource.PlayClipAtPoint(checkpoint, Camera.main.transform.position, 0.5f);

							GameObject[] octopi = GameObject.FindGameObjectsWithTag("Octopus");
							foreach (GameObject o in octopi)
							{
								o.SendMessage("Wave");
							}
							// Counts levels cleared since this component started, so "noProblem"
							// needs two in one session.
							finishLevelCount += 1;
							
							if(finishLevelCount >= 2) {
								GameStateControl.UnlockAchievementByName("noProblem");
							}
							if(flMov.jumpCount <= 4) {
								GameStateControl.UnlockAchievementByName("efficiency");
							}
							// The jump count is reset per level, so "efficiency" judges each level
							// on its own jumps.
							flMov.jumpCount = 0;
						}
					}
				}
			}
			else {
				// Runs only once the player reference is gone; a death within 25 units of the end
				// unlocks "soClose" once.
				if (flMov.isDead && currentScore <= 25 && !soCloseAchievementReported) {
					GameStateControl.UnlockAchievementByName("soClose");
					soCloseAchievementReported = true;
				}
			}
		}
		else if (Application.loadedLevelName == "Endless")
		{
			if (player != null) {
				if (player.position.x > lastPosition && !flMov.isDead) {
					lastPosition = player.position.x;
					lastScore = currentScore;
					// In Endless the score is simply the rounded x distance.
					currentScore = Mathf.RoundToInt(player.position.x);

					if(currentScore > currentEndlessHighScore) {
						// The octopi wave only the first time the old record is passed in this
						// session.
						if(!octopusHighScore) {
							GameObject[] octopi = GameObject.FindGameObjectsWithTag("Octopus");
							foreach (GameObject o in octopi)
							{
								o.SendMessage("Wave");
							}
							octopusHighScore = true;
						}
						levelText.text = currentScore.ToString();
					}
					scoreText.text = currentScore.ToString();
				}
				else if (flMov.isDead && currentScore > currentEndlessHighScore && !highScoreDisplayed) {
					AudioSource.PlayClipAtPoint(checkpoint, Camera.main.transform.position, 0.5f);
					gui.DisplayCheckpointGUI();
					highScoreDisplayed = true;
					currentEndlessHighScore = currentScore;
					if(currentEndlessHighScore >= 1000) {
						GameStateControl.UnlockAchievementByName("itIsAStart");
					}
					if(currentEndlessHighScore >= 2500) {
						GameStateControl.UnlockAchievementByName("feelingIt");
					}
					if(currentEndlessHighScore >= 5000) {
						GameStateControl.UnlockAchievementByName("poser");
					}
					gsc.endlessHighScore = currentEndlessHighScore;
					gsc.Save();
				}
			}
		}


		// Decays the starfish pulse by 0.01 per physics step; from 1.2 times an original scale of
		// 1 it takes 20 steps to settle.
		if (starfishGroupScale > originalStarfishGroupScale) {
			starfishGroup.localScale = new Vector3(starfishGroupScale, starfishGroupScale, starfishText.transform.localScale.z);
			starfishGroupScale = Mathf.Max(originalStarfishGroupScale, starfishGroupScale - 0.01f);
		}
	}

	public void SwitchToEnd() {
		Application.LoadLevel("EndScene");
	}
	public void Reset()
	{
		PlayerPrefs.SetInt("highScore", 0);
		PlayerPrefs.SetInt("Level", 0);
	}

	public void UpdateStarfishCount(bool animate = true)
	{
		if(gsc != null) {
			if(animate) {
				AnimateStarfish();

				//play a nice bell for gamble bar
				int currentStarfishCount;
				// This reads the count still shown on the label before the assignment below
				// overwrites it, so the bell plays only when the total crosses the gamble fee.
				if(int.TryParse(starfishText.text, out currentStarfishCount)) {
					if(currentStarfishCount < gsc.gambleFee && gsc.starfishCount >= gsc.gambleFee) {
						AudioSource.PlayClipAtPoint(starfishBell, Camera.main.transform.position, 0.75f);
					}
				}
			}

			starfishText.text = gsc.starfishCount.ToString();

			if(gsc.starfishCount >= 500) {
				GameStateControl.UnlockAchievementByName("savinIt");
			}
		}
	}

	public int GetNextScore()
	{
		// For any level of 0 or above this is at least 500 and is capped there, so the starting
		// score shown is 500.
		int nextScore = 450 + ((currentLevel + 1) * 50);
		
		if (nextScore > 500) {
			nextScore = 500;
		}
		return nextScore;
	}

	public int GetTotalScoreForLevel(int level) {
		return level * 500;
	}

	public void IncreaseKill() {
		currentKills += 1;
		gsc.numberOfDeaths += 1;
	}

	public void ResetScoreText()
	{
		if (Application.loadedLevelName == "Endless") {
			currentScore = 0;
			scoreText.text = currentScore.ToString();
			levelText.text = currentEndlessHighScore.ToString();
		} else {
			currentScore = GetNextScore();
			scoreText.text = currentScore.ToString();
			levelText.text = currentLevel.ToString();
		}
	}

	/// <summary>
	/// highestLevel only grows, so replaying a lower level never lowers the saved max; kills are
	/// stored under a per-level key.
	/// </summary>
	public void SaveScore()
	{
        if (highestLevel < currentLevel)
		{
            highestLevel = currentLevel;
        }
		gsc.maxLevel = highestLevel;

		if(gsc.endlessHighScore < currentEndlessHighScore) {
			gsc.endlessHighScore = currentEndlessHighScore;
		}

        gsc.Save();

		gsc.PostLeaderBoardScore(gsc.endlessHighScore);

		PlayerPrefs.SetInt("Kills-" + currentLevel.ToString(), currentKills);
    }
	public void    StarfishCollected()
	{
		gsc.starfishCount += 1;
		currentLifeStarfishCount += 1;
		// Uses equality so the achievement fires on the tenth starfish only, not on later ones.
		if(currentLifeStarfishCount == 10) {
			GameStateControl.UnlockAchievementByName("pennyPincher");
		}
	}
    /// <summary>
    /// Pearls add to the same counter as starfish but don't refresh the label; UpdateStarfishCount
    /// does that.
    /// </summary>
    public void PearlCollected()
    {
        gsc.starfishCount += 10;
    }

	public void brownPearlCollected()
    {
        gsc.starfishCount += 50;
    }
	public void redPearlCollected()
    {
        gsc.starfishCount += 100;
    }

	public void greenPearlCollected()
    {
        gsc.starfishCount += 150;
    }

	public void bluePearlCollected()
    {
        gsc.starfishCount += 200;
    }

	public void blackPearlCollected()
    {
        gsc.starfishCount += 300;
    }
    
	public void AnimateStarfish()
	{
		// The pulse starts at 1.2 times the original size, and FixedUpdate shrinks it back.
		starfishGroupScale = originalStarfishGroupScale * 1.2f;
		starfishGroup.GetComponent<Animator>().SetBool("wobble", true);
		Invoke("StopWobble", 2f);
	}

	public void StopWobble() {
		starfishGroup.GetComponent<Animator>().SetBool("wobble", false);
	}



	/// <summary>
	/// Retries every 0.1 seconds through Invoke until gsc reports it is initialized, so Start may
	/// run with default values first.
	/// </summary>
	void LoadScore()
	{
		if(gsc.isInitialized) {
			highestLevel = gsc.maxLevel;
			startingLevel = highestLevel;
			currentLevel = highestLevel;
			currentEndlessHighScore = gsc.endlessHighScore;
			currentKills = PlayerPrefs.GetInt("Kills-" + highestLevel.ToString());
			UpdateStarfishCount(false);
			ResetScoreText();
		}
		else { //try again
			Invoke("LoadScore", 0.1f);
		}
	}
}
