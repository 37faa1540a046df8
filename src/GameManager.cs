/*
 * Keeps scene-level game state as a singleton: mission briefing, pause, game-over and
 * level-complete panels, background music, and ad calls through ZalrefenSdk. Awake covers the
 * screen with bg_Black and requests ad sequence 0. Start fades the cover out at once unless the
 * SDK reports an interstitial as Loaded. In that case Update waits for the Closed state and fades
 * it then. GameOver and LevelComplete share call_Once, so only the first of them to run in a scene
 * shows its panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject pnMissionBriefing, pnMissingTxt, pnLevelComplete, pnGameOver, pnPause, nextButton, bg_Black;
	public AudioSource mySource;
	 public AudioClip gamPlayMusic;

    bool call_Once = false;

    public GameObject gamePlay_Ui;

    bool adinternetcheck, adbool;

    private void Awake()
    {
        instance = this;
        bg_Black.SetActive(true);
        ZalrefenSdk.Instance.ShowSequence(0);

    }


    void Start()
    {
        // Time.timeScale carries over between scene loads, so a load made from the paused state
        // would otherwise start frozen.
        Time.timeScale = 1f;
	 call_Once = false;
        // Clears the static briefing text kept from the previous scene.
        TyppingText.saveMyText = null;
        AudioListener.pause = false;
        mySource = GetComponent<AudioSource> ();
		mySource.clip = gamPlayMusic;
       mySource.Play();
		mySource.volume = 0.3f;

        if (ZalrefenSdk.Instance.DoneWithAds == InterstitalState.Loaded)
        {
            adinternetcheck = true;
        }
        else
        {
            bg_Black.GetComponent<Image>().DOFade(0f, 1f).SetEase(Ease.Linear).OnComplete(() => { bg_Black.GetComponent<Image>().gameObject.SetActive(false); });
        }
        
        
    }

    // Update is called once per frame
    void Update()
    {        
        // adbool makes the fade start only once, even though the Closed state stays true on later
        // frames.
        if(adinternetcheck && ZalrefenSdk.Instance.DoneWithAds == InterstitalState.Closed && adbool == false)
        {
            adbool = true;
            bg_Black.GetComponent<Image>().DOFade(0f, 1f).SetEase(Ease.Linear).OnComplete(() => { bg_Black.GetComponent<Image>().gameObject.SetActive(false);
                Debug.Log("time: " + Time.time);
            });
        }   
    }   


    public void btn_Next()
    {
        // Raises the level and then reloads scene 1, which reads the new level.
        Preferences.Instance.Level++;
        SceneManager.LoadScene(1);
    }

    public void btn_MainMenu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
    }
    public void OnReplay()
	{
		SceneManager.LoadScene (1);
		Time.timeScale = 1f;
	}
    public void btn_pause()
    {
        pnPause.SetActive(true);
        // Pausing also mutes all audio and stops scaled time until btn_resume undoes both.
        AudioListener.pause = true;
        ZalrefenSdk.Instance.ShowBanner();
        ZalrefenSdk.Instance.ShowSequence(1);
        Time.timeScale = 0f;
                
    }
    public void btn_resume()
    {
        Time.timeScale = 1f;
        pnPause.SetActive(false);
        AudioListener.pause = false;
        ZalrefenSdk.Instance.HideBanner();
    }
    IEnumerator WaitForResume()
    {
        yield return new WaitForSeconds(2f);
        pnPause.SetActive(false);
        AudioListener.pause = false;
    }
    public void GameOver()
    {
        if (call_Once == false)
        {
            call_Once = true;
            pnGameOver.SetActive(true);
            ZalrefenSdk.Instance.ShowSequence(1);
            ZalrefenSdk.Instance.ShowBanner();
        }
    }

    public void LevelComplete()
    {
        if (call_Once == false)
        {
            call_Once = true;
            Debug.Log("Level Complete");
            pnLevelComplete.SetActive(true);

            // At level 10 or above the Next button is hidden, so the player cannot go past the
            // last level from here.
            if (Preferences.Instance.Level >= 10)
            {
                nextButton.SetActive(false);
            }

            // The next level unlocks only when the highest unlocked level is finished: with Level
            // 3 and LevelUnlock 3 it becomes 4, and replaying level 2 changes nothing.
            if (Preferences.Instance.Level == Preferences.Instance.LevelUnlock)
            {
                Preferences.Instance.LevelUnlock++;
            }

            // Audio stays paused until the next scene's Start sets AudioListener.pause back to
            // false.
            AudioListener.pause = true;
            ZalrefenSdk.Instance.ShowSequence(1);
            ZalrefenSdk.Instance.ShowBanner();
        }
    }

    public void SetmissionStat(string st)
    {
        // Hides the gameplay UI while the briefing panel is shown; OnGamePlayUi reverses this.
        gamePlay_Ui.SetActive(false);
        pnMissionBriefing.SetActive(true);
        pnMissingTxt.GetComponent<TyppingText>().text = st;
    }
    public void GetmissionStat()
    {
        gamePlay_Ui.SetActive(false);
        pnMissionBriefing.SetActive(true);
        pnMissingTxt.GetComponent<Text>().text = TyppingText.saveMyText;
    }

    public void OnGamePlayUi()
    {
        gamePlay_Ui.SetActive(true);
        pnMissionBriefing.SetActive(false);
    }
}
