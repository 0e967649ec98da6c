/*
 * Turns one reward panel into one of three screens: a present, an ad reward or a rating reward.
 * Each screen sets the two text lines and shows or hides the oyster, the reward object, the
 * spinner and the three buttons. Activate plays a prize sound, shows the spinner and starts a
 * firework loop that keeps calling itself, and Deactivate stops it. The `active` flag is shared by
 * the spinner rotation and that loop. SwitchNotification flips the reminder flag stored on `gsc`,
 * saves it, and then refreshes the button sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class PachinkoWin : MonoBehaviour
{
    public ParticleSystem ps;
    public AudioClip prizewin;
    public Transform shinySpinner;
    public GameStateControl gsc;
    public GUIEvents gui;

    public Sprite notificationEnabledButtonImage;
    public Sprite notificationDisabledButtonImage;

    public GameObject adReward;
    public GameObject presentOyster;

    public bool notificationScheduled = false;

    public AudioClip fireworks1;
    public AudioClip fireworks2;
    public AudioClip fireworks3;
    public AudioClip fireworks4;
    public AudioClip fireworks5;

    public Button AdReturnButton;
    public Button PresentReturnButton;
    public Button NotificationButton;

    public Text consolationPriceText;
    public Text textTop;
    public Text textBottom;

    /// <summary>
    /// Set by Activate and cleared by Deactivate; it controls both the spinner rotation and whether
    /// EmitWithSound keeps rescheduling itself.
    /// </summary>
    private bool active = false;

    // Use this for initialization
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if (active)
        {
            // Turns one degree per physics step, so the speed depends on the fixed timestep: at
            // 0.02 s per step that is 50 degrees per second.
            shinySpinner.Rotate(0, 0, 1);
        }
    }

    /// <summary>
    /// Shows the present screen: the oyster is visible, the reward object and the spinner are
    /// hidden, and AdReturnButton is the only one of the three buttons shown.
    /// </summary>
    public void ShowPresent()
    {
        textTop.text = "Thanks for playing Blowy Fish!";
        textBottom.text = "Click seashell to claim your present";

        presentOyster.SetActive(true);
        adReward.SetActive(false);
        shinySpinner.gameObject.SetActive(false);

        AdReturnButton.gameObject.SetActive(true);
        PresentReturnButton.gameObject.SetActive(false);
        NotificationButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the same layout as ShowRatingReward, with the adReward object visible; the two methods
    /// differ only in their texts.
    /// </summary>
    public void ShowAdReward()
    {
        textTop.text = "Thanks for watching the ad!";
        textBottom.text = "You earned 20 starfish!";
        consolationPriceText.text = "x 20";

        AdReturnButton.gameObject.SetActive(true);
        presentOyster.SetActive(false);
        adReward.SetActive(true);

        PresentReturnButton.gameObject.SetActive(false);
        NotificationButton.gameObject.SetActive(false);
        shinySpinner.gameObject.SetActive(false);
    }

    public void ShowRatingReward()
    {
        textTop.text = "Thanks for rating Blowy Fish!";
        textBottom.text = "Here is 100 starfish in return!";
        consolationPriceText.text = "x 100";

        AdReturnButton.gameObject.SetActive(true);
        presentOyster.SetActive(false);
        adReward.SetActive(true);

        PresentReturnButton.gameObject.SetActive(false);
        NotificationButton.gameObject.SetActive(false);
        shinySpinner.gameObject.SetActive(false);
    }

    /// <summary>
    /// `active` must be set before EmitWithSound runs, because that method does nothing while
    /// `active` is false.
    /// </summary>
    public void Activate()
    {
        AudioSource.PlayClipAtPoint(prizewin, transform.position, 0.75f);

        shinySpinner.gameObject.SetActive(true);

        active = true;
        EmitWithSound();
    }

    public void SwitchNotification()
    {
        // Disabling also clears pending local notifications; enabling only changes the flag and
        // the text, and schedules nothing here.
        gsc.presentNotifcationsEnabled = !gsc.presentNotifcationsEnabled;

        if (gsc.presentNotifcationsEnabled)
        {
            textBottom.text = "Reminder enabled!";
        }
        else
        {
            NativeToolkit.ClearLocalNotifications();
            textBottom.text = "Reminder disabled!";
        }
        // Saves right after the toggle so the choice lasts beyond this session.
        gsc.Save();

        UpdateNotificationButton();
    }

    private void ClosePresentPanel()
    {
        gui.HidePachinkoWinGUI();
    }

    private void UpdateNotificationButton()
    {
        if (gsc.presentNotifcationsEnabled)
        {
            // Uses overrideSprite, so the Image keeps its assigned sprite underneath and only the
            // displayed one changes.
            NotificationButton.GetComponent<Image>().overrideSprite = notificationEnabledButtonImage;
        }
        else
        {
            NotificationButton.GetComponent<Image>().overrideSprite = notificationDisabledButtonImage;
        }
    }

    public void Deactivate()
    {
        active = false;
        // Removes the pending scheduled call; clearing `active` first also ends the loop if a call
        // is already running.
        CancelInvoke("EmitWithSound");
    }

    private void EmitWithSound()
    {
        if (active)
        {
            ps.Emit(1);
            AudioClip clip;
            // The integer overload of Random.Range excludes its upper bound, so this returns 1 to
            // 5 and the default case never runs.
            switch (Random.Range(1, 6))
            {
                case 1: clip = fireworks1; break;
                case 2: clip = fireworks2; break;
                case 3: clip = fireworks3; break;
                case 4: clip = fireworks4; break;
                case 5: clip = fireworks5; break;
                default: clip = fireworks1; break;
            }
            AudioSource.PlayClipAtPoint(clip, transform.position, Random.Range(0.25f, 0.75f));
            // Reschedules itself 0.2 to 2 s later, so each interval fires one particle and one
            // randomly chosen sound at random volume.
            Invoke("EmitWithSound", Random.Range(0.2f, 2f));
        }
    }

}
