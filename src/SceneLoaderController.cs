/*
 * Shows a loading overlay with a progress slider while switching scenes. The async OpenScene
 * overloads start loading with activation held back. A coroutine then fills the slider at
 * sliderSpeed per unscaled second, and only after that lets the new scene activate. The
 * WithoutAsync variants fill the slider first and then load synchronously. OpenSceneWithDialog
 * asks for confirmation first and keeps the requested name until the user answers.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using PolicePatrol;
using PolicePatrol.UI;

public class SceneLoaderController : MonoBehaviourSinglton<SceneLoaderController> {

	public AsyncOperation async;
	public Slider slider;
	public GameObject root;
	public float sliderSpeed = 0.3f;

	public string ChangeSceneDialog = "این عملیات ممکن است موجب حذف دستاوردهای شما شود" +  "\n" + "ادامه می دهید؟";

	public void OpenSceneWithDialog (  string name ) {

		// Only one pending name is kept, so a second request made before the answer replaces the
		// first.
		changeSceneAfterDialogName = name;

		UIPopUpController.Show(ChangeSceneDialog , OpenSceneTrueAnswerDialog , null);
	}

	string changeSceneAfterDialogName;
	void OpenSceneTrueAnswerDialog () {
		OpenScene( changeSceneAfterDialogName );
	}

	public void OpenScene ( string name ) {

		// Called before loading so the game is not left paused.
		TimeManager.ResumeGame();

		root.SetActive(true);

		slider.value = 0;
		async = Application.LoadLevelAsync ( name );
		// Holding activation keeps the current scene until the slider is full, even if loading
		// finishes sooner.
		async.allowSceneActivation = false;
		StartCoroutine( ApplyOpenScene() );

	}

	public void OpenScene ( int index ) {

		TimeManager.ResumeGame();

		root.SetActive(true);

		slider.value = 0;
		async = Application.LoadLevelAsync ( index );
		async.allowSceneActivation = false;
		StartCoroutine( ApplyOpenScene() );
	}

	public void OpenSceneWithoutAsync ( string name ) {
		
		TimeManager.ResumeGame();

		root.SetActive(true);
		
		slider.value = 0;
		StartCoroutine( ApplyOpenSceneWithoutAsync ( name ) );
	}

	public void OpenSceneWithoutAsync ( int index ) {
		
		TimeManager.ResumeGame();

		root.SetActive(true);
		
		slider.value = 0;
		StartCoroutine( ApplyOpenSceneWithoutAsync ( index ) );
	}

	public void SkipScene () {
		// Loads the build index that follows the current scene.
		OpenScene( Application.loadedLevel + 1 );
	}

	public void SkipSceneWithoutAsync () {
		OpenSceneWithoutAsync( Application.loadedLevel + 1 );
	}

	IEnumerator ApplyOpenScene () {


		while ( slider.value < 1 ) {
			// With sliderSpeed 0.3, the bar takes about 3.3 seconds to fill from 0.
			slider.value = Mathf.MoveTowards ( slider.value , 1 , sliderSpeed * TimeManager.deltaTimeUnscaleTime );
			yield return new WaitForEndOfFrame();
		}

		// Activation is allowed only once the slider reaches 1. Root is hidden after the operation
		// completes.
		async.allowSceneActivation = true;
		yield return async;
		root.SetActive(false);
	}	

	IEnumerator ApplyOpenSceneWithoutAsync ( int index ) {

		while ( slider.value < 1 ) {
			
			slider.value = Mathf.MoveTowards ( slider.value , 1 , sliderSpeed * TimeManager.deltaTimeUnscaleTime );
			yield return new WaitForEndOfFrame();
		}

		Application.LoadLevel( index );
		
		yield return async;
		root.SetActive(false);
	}


	IEnumerator ApplyOpenSceneWithoutAsync ( string name ) {
		
		
		while ( slider.value < 1 ) {
			
			slider.value = Mathf.MoveTowards ( slider.value , 1 , sliderSpeed * TimeManager.deltaTimeUnscaleTime );
			yield return new WaitForEndOfFrame();
		}

		Application.LoadLevel(name);
		
		yield return async;

		root.SetActive(false);
	}
}
