/*
 * Pauses play from Escape or P by showing a panel and setting Time.timeScale to zero, and swaps
 * scenes behind the GameManager loading screen. Each scene handler shows that screen, queues an
 * additive load plus an unload in scenesLoading, and starts two coroutines. One reports average
 * progress to the GameManager text and bar, and the other hides the screen a frame later. isGoMain
 * marks a trip to the title scene so the UI camera and canvas return.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;

public class Pause_GameOver : MonoBehaviour
{
    /// <summary>
    /// The int values are passed as build indices, so this order has to match the scenes' build
    /// order: 0, 1, 2.
    /// </summary>
    public enum SceneIndexes : int
    {
        MANAGER,
        TITLE_SCREEN,
        MAP,
    }
    public GameObject ui;
    public bool isGoMain;
    public bool isPause;
    public List<AsyncOperation> scenesLoading = new List<AsyncOperation>();
    float totalSceneProgress;

    void Start()
    {
        isGoMain = false;
        isPause = false;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
        {
            Toggle();

        }
    }

    public void Toggle()
    {
        // The panel is flipped first and its new state is then read, so shown means timeScale 0
        // and hidden means 1.
        ui.SetActive(!ui.activeSelf);
        if(ui.activeSelf == true)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    public void Menu()
    {
        GameManager.GMinstance.loadingScreen.gameObject.SetActive(true);
        isGoMain = true;
        
        scenesLoading.Add(SceneManager.LoadSceneAsync
            ((int)SceneIndexes.TITLE_SCREEN, LoadSceneMode.Additive));

        scenesLoading.Add(SceneManager.UnloadSceneAsync
            ((int)SceneIndexes.MAP));
        StartCoroutine(GetSceneLoadProgress());
        StartCoroutine(HideLoadingScreen());
    }

    /// <summary>
    /// Toggle always runs here, so an open pause panel is closed and timeScale is back at 1 before
    /// the scenes change.
    /// </summary>
    public void PauseMenu()
    {
        GameManager.GMinstance.loadingScreen.gameObject.SetActive(true);
        isPause = true;
        
        if(isPause)
        {
            Toggle();
        }
        isGoMain = true;
        
        scenesLoading.Add(SceneManager.LoadSceneAsync
            ((int)SceneIndexes.TITLE_SCREEN, LoadSceneMode.Additive));

        scenesLoading.Add(SceneManager.UnloadSceneAsync
            ((int)SceneIndexes.MAP));
        StartCoroutine(GetSceneLoadProgress());
        StartCoroutine(HideLoadingScreen());
    }

    /// <summary>
    /// isGoMain is not set here, so the UI camera and canvas stay as they are after the reload.
    /// </summary>
    public void RetryGameOver()
    {
        GameManager.GMinstance.loadingScreen.gameObject.SetActive(true);
        scenesLoading.Add(SceneManager.LoadSceneAsync
            ((int)SceneIndexes.MAP, LoadSceneMode.Additive));
        scenesLoading.Add(SceneManager.UnloadSceneAsync
            ((int)SceneIndexes.MAP));
        StartCoroutine(GetSceneLoadProgress());
        StartCoroutine(HideLoadingScreen());
    }

     public void RetryPause()
    {
        GameManager.GMinstance.loadingScreen.gameObject.SetActive(true);
        isPause = true;
        
        if(isPause)
        {
            Toggle();
        }
        scenesLoading.Add(SceneManager.LoadSceneAsync
            ((int)SceneIndexes.MAP, LoadSceneMode.Additive));
        scenesLoading.Add(SceneManager.UnloadSceneAsync
            ((int)SceneIndexes.MAP));
        StartCoroutine(GetSceneLoadProgress());
        StartCoroutine(HideLoadingScreen());
    }

     /// <summary>
     /// Waits on each queued operation in turn. Every frame, progress is averaged over the whole
     /// queue, so operations at 0.9 and 0.5 show "70%" and a bar of 70.
     /// </summary>
     public IEnumerator GetSceneLoadProgress()
     {
         for (int i = 0; i < scenesLoading.Count; i++)
         {
             while (!scenesLoading[i].isDone)
             {
                 totalSceneProgress = 0;

                 foreach(AsyncOperation operation in scenesLoading)
                 {
                     totalSceneProgress += operation.progress;
                 }

                 totalSceneProgress = (totalSceneProgress/scenesLoading.Count);

                 GameManager.GMinstance.textField.text = string.Format("Loading 進度: {0:0%}", totalSceneProgress);
                 GameManager.GMinstance.bar.current = Mathf.RoundToInt(totalSceneProgress * 100);
                 yield return null;
                 
                 // GetSceneAt indexes the currently loaded scenes, so the MAP value picks the
                 // third loaded scene here, not a build index.
                 if(scenesLoading[0].isDone)
                 {
                     SceneManager.SetActiveScene(SceneManager.GetSceneAt((int)SceneIndexes.MAP));
                 }

             }
            
            if(isGoMain == true)
            {
                GameManager.GMinstance.UICamera.SetActive(true);
                isGoMain = false;
            }
         }
         scenesLoading.Clear();
     }

     /// <summary>
     /// Does not wait for the loads to finish; the canvas is shown again only if isGoMain is still
     /// true one frame in.
     /// </summary>
     public IEnumerator HideLoadingScreen()
     {
         yield return null;
         GameManager.GMinstance.loadingScreen.gameObject.SetActive(false);
         
         if(isGoMain == true)
         {
             GameManager.GMinstance.UICanvas.SetActive(true);
         }
     }

}
