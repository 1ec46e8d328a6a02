using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class LoadingScript : MonoBehaviour 
{
	public Camera SelfCamera;
	public UILabel ProgressPercent;

	void Start()
	{
		StartCoroutine(LoadGameScene());
	}

	IEnumerator LoadGameScene()
	{
		float TimeWaited = 0.0f;
		GoogleAnalytics.Instance.Init();
		//Wait for first frame to be done.
		yield return new WaitForEndOfFrame();

		AdMob_Manager.Instance.Init();
	
		// Wait for 2 frames for ads to init
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		// Wait for some time before loading the menu
		while(TimeWaited < 2.0f)
		{
			TimeWaited += Time.unscaledDeltaTime;
			yield return null;
		}

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
			
		AsyncOperation LoadLevelAsync = SceneManager.LoadSceneAsync("scene_menu");

		while (!LoadLevelAsync.isDone)
		{
			// Progress is scaled by 1.1 and capped at 100%: 0.5 shows 55%, and 0.9 shows 99%.
			ProgressPercent.text = "Loading [FFFF00]please wait![-] (" + Mathf.RoundToInt(Mathf.Clamp((LoadLevelAsync.progress + (LoadLevelAsync.progress / 10.0f)), 0.0f, 1.0f) * 100.0f) + "%)";
			yield return null;
		}
	}
}
