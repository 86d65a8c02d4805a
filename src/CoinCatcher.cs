/*
 * Tracks coins collected through this object's trigger and completes the level at a checkpoint
 * once the score meets that level's threshold. Completion shows the levelComplet panel and freezes
 * time. Unless the saved progress already covers the next level, it also saves the unlock under
 * "LevelsLock", swaps the audio and shows an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;
public class CoinCatcher : MonoBehaviour
{

    public Text scoreText;
    /// <summary>
    /// The count starts at 2, and each coin adds coinscore. With coinscore 3, six coins give 20,
    /// which is level 1's threshold.
    /// </summary>
    int countscore = 2;
    public Transform levelComplet;
    /// <summary>
    /// Copied once when the component is created, so later changes to the static field don't reach
    /// this instance.
    /// </summary>
    int levelnumber = LevelSlectionListener.levelsNumber;
    public int coinscore;
    public AudioSource audio;
   public AudioSource audio2;


    int lastUnlockedLevel;
    // Use this for initialization
    void Start()
    {
        // Read only here, so the unlock checks compare against the progress saved when the level
        // started.
        lastUnlockedLevel = PlayerPrefs.GetInt("LevelsLock");

    }
    void OnTriggerEnter(Collider other)
    {


        if (other.tag == "Coin")
        {
            countscore += coinscore;
            ScoreUpdater();
            Destroy(other.gameObject);
        }

       
        
        if (other.tag == "checkPoint" && levelnumber == 1  && countscore >= 20)
        {
            levelComplet.gameObject.SetActive(true);
            Time.timeScale = 0;
            // Replaying a level that is already unlocked returns here, after the panel and the
            // freeze but before the audio and the ad.
            if (lastUnlockedLevel >= 2)
            {
                return;
            }

            PlayerPrefs.SetInt("LevelsLock", 2);
            PlayerPrefs.Save();

            audio.Stop();
            audio2.Play();

            AdMobAds.ShowInterstitial();
           
        }
       
        if (other.tag == "checkPoint" && levelnumber == 2 && countscore >= 25)
        {
         
            levelComplet.gameObject.SetActive(true);
            Time.timeScale = 0;
            if (lastUnlockedLevel >= 3)
            {
                return;
            }
            PlayerPrefs.SetInt("LevelsLock", 3);
            PlayerPrefs.Save();

            audio.Stop();
            audio2.Play();
            AdMobAds.ShowInterstitial();
        }

        if (other.tag == "checkPoint" && levelnumber == 3  && countscore >= 30)
        {

            levelComplet.gameObject.SetActive(true);
            Time.timeScale = 0;
            if (lastUnlockedLevel >= 4)
            {
                return;
            }
            PlayerPrefs.SetInt("LevelsLock", 4);
            PlayerPrefs.Save();

            audio.Stop();
            audio2.Play();

            AdMobAds.ShowInterstitial();

        }

        if (other.tag == "checkPoint" && levelnumber == 4 && countscore >= 30)
        {

            levelComplet.gameObject.SetActive(true);
            Time.timeScale = 0;
            if (lastUnlockedLevel >= 5)
            {
                return;
            }
            PlayerPrefs.SetInt("LevelsLock", 5);
            PlayerPrefs.Save();

            audio.Stop();
            audio2.Play();

            AdMobAds.ShowInterstitial();

        }

        // The last level stores no unlock, so reaching it always plays the audio and the ad.
        if (other.tag == "checkPoint" && levelnumber == 5 && countscore >= 40)
        {

            levelComplet.gameObject.SetActive(true);
            Time.timeScale = 0;
           
            audio.Stop();
            audio2.Play();
            AdMobAds.ShowInterstitial();
        }

    }
    void ScoreUpdater()
    {
        scoreText.text = "Credits :" + countscore.ToString();

    }

}
