using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager GMinstance;

    public GameObject loadingScreen;
    public TextMeshProUGUI textField;
    public ProgressBar bar;
    public GameObject UICamera;
    public GameObject UICanvas;
    public AudioClip clickClip;

    void Awake()
    {
        GMinstance = this;
        // The manager scene stays loaded; the title is loaded beside it.
        SceneManager.LoadSceneAsync((int)Pause_GameOver.SceneIndexes.TITLE_SCREEN, LoadSceneMode.Additive);
    }

    public void PlayClickSound()
    {
        GetComponent<AudioSource>().PlayOneShot(clickClip);
    }

    /// <summary>
    /// The title's start button. The map becomes the active scene once loaded, so the enemies
    /// spawned later belong to it.
    /// </summary>
    public void LoadGame()
    {
        UICanvas.SetActive(false);
        UICamera.SetActive(false);
        SceneManager.UnloadSceneAsync((int)Pause_GameOver.SceneIndexes.TITLE_SCREEN);
        StartCoroutine(SetMapActive(SceneManager.LoadSceneAsync((int)Pause_GameOver.SceneIndexes.MAP, LoadSceneMode.Additive)));
    }

    IEnumerator SetMapActive(AsyncOperation loading)
    {
        while (!loading.isDone)
        {
            yield return null;
        }
        SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex((int)Pause_GameOver.SceneIndexes.MAP));
    }
}
