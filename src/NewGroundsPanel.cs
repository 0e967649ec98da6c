/*
 * Shows a medal on a panel. LoadAchievementDetails stores the medal's picture URL, starts a
 * coroutine that downloads it into the RawImage, and sets the name text at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NewGroundsPanel : MonoBehaviour {


    public RawImage img;
    public Text medalText;



    private string url = "http://www.studio-site.example/Logo.png";

    IEnumerator LoadTexture () {
        WWW www = new WWW (url);
        // Suspends until the download finishes, so the texture is assigned only after its data
        // arrives.
        yield return www;

        img.texture = www.texture;
    }

    // Update is called once per frame
    void Update () {

    }

    public void LoadAchievementDetails (BFAchievement ach) {

        // Load Medal Details
        url = ach.imgURL;
        StartCoroutine(LoadTexture());
        medalText.text = ach.displayName;
    }
}
