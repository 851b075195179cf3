/*
 * Runs a timed tutorial. At 3 seconds panel 0 is shown and panel 1 hidden; at 10 seconds panel 0
 * is hidden and panel 1 shown, and each step fires the "PlayTutorial" trigger. Each flag lets its
 * step run once, and the component disables itself when GameManager2 reports game over.
 */
using UnityEngine;
using System.Collections.Generic;


public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Indexed directly at 0 and 1, so it needs at least two panels.
    /// </summary>
    public List<GameObject> TutorialPnl;
    public Animator Tutorialanimator;

    public bool KeyBoardState = true;
    public bool MouseState = true;

    [SerializeField] float TutorialTimer;
    void Start()
    {
        Tutorialanimator = GetComponent<Animator>();
        TutorialTimer = 0f;
        KeyBoardState = true;
        MouseState = true;
    }

    void Update()
    {
        if(GameManager2.GameIsOver)
        {
            this.enabled = false;
            return;
        }
        if((!KeyBoardState) && (!MouseState)) { return; }
            if(TutorialTimer >= 0)
            {
                TutorialTimer += Time.deltaTime;
            }
            // The else-if lets at most one step fire per frame, and the 3-second step always fires
            // first.
            if((TutorialTimer >= 3f) && (KeyBoardState == true))
            {
                KeyBoardState = false;
                TutorialPnl[1].SetActive(false);
                TutorialKeyBoard();
                Debug.Log("3f");
            }
            else if((TutorialTimer >= 10f) && (MouseState == true))
            {
                MouseState = false;
                TutorialPnl[0].SetActive(false);
                TutorialMouse();
                Debug.Log("10f");
            }

    }

    void TutorialKeyBoard()
    {
        TutorialPnl[0].SetActive(true);
        Tutorialanimator.SetTrigger("PlayTutorial");
    }

    void TutorialMouse()
    {
        TutorialPnl[1].SetActive(true);
        Tutorialanimator.SetTrigger("PlayTutorial");
    }
}
