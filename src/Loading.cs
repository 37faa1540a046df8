/*
 * Loads the scene named level in the background with activation held while the load image fills,
 * then shows the black screen and lets the scene switch after wait_after_loading seconds. Without
 * a load image the scene activates as soon as it loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Loading : MonoBehaviour {
	
	public Image load;
	public Image blackscreen;
	private AsyncOperation async;
	public string level;
	public float wait_after_loading = 1f;
	void Start(){

        Time.timeScale = 1;
       
         async = SceneManager.LoadSceneAsync (level);
		async.allowSceneActivation = false;

        if (load)
        {
            
            _Loading();
        
        }
		else
		{
			async.allowSceneActivation = true;
		}
		ZalrefenSdk.Instance.HideBanner ();
	}

	public static void startDialog()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator ();
	}

    public void _Loading()
    {


		// Unity reports at most 0.9 progress while activation is held, so 0.9 marks a finished
		// load; below it the bar tweens to the current progress and this method polls again half a
		// second later.
		if (async.progress >= 0.9f) {
			load.DOFillAmount (1f, 5f).OnComplete (
				() => {blackscreen.enabled = true; ZalrefenSdk.Instance.HideBanner (); Invoke("LoadingCompleted", wait_after_loading);}).WaitForCompletion ();
			
		} else {
			load.DOFillAmount (async.progress, 1f).OnComplete (() => Invoke ("_Loading",0.5f)).WaitForCompletion ();
		}
        
    }

	public void LoadingCompleted(){
		async.allowSceneActivation = true;
	}
	public void OnClick(string level){
        Time.timeScale = 1;
        load.fillAmount = 0f; 
		// A held load stalls any load queued after it, so it is let go first.
		if (async != null)
			async.allowSceneActivation = true;
		async = SceneManager.LoadSceneAsync (level);
	}
}
