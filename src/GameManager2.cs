using UnityEngine;

public class GameManager2 : MonoBehaviour
{
    /// <summary>
    /// Static so the spawner, the turret and the tutorial can stop without a reference.
    /// </summary>
    public static bool GameIsOver;

    public GameObject gameOverUI;

    void Start()
    {
        GameIsOver = false;
    }

    void Update()
    {
        if (GameIsOver)
            return;

        if (PlayerStats.Lives <= 0)
        {
            EndGame();
        }
    }

    void EndGame()
    {
        GameIsOver = true;
        gameOverUI.SetActive(true);
    }
}
