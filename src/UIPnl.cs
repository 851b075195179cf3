/*
 * When the pointer enters, flashes the panel and plays the GameManager click sound. On exit,
 * rewinds the "ButtonFlashing" state to its first frame, then freezes and disables the animator.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIPnl : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Animator UIPnlAnimator;

    void Start()
    {
        UIPnlAnimator = GetComponent<Animator>();
    }

    void Update()
    {
        
    }

    public void OnPointerEnter (PointerEventData eventData)
    {
        if (UIPnlAnimator != null)
        {
            // Exit leaves the animator at speed 0 and disabled, so both are restored before the
            // trigger.
            UIPnlAnimator.speed = 1f;
            UIPnlAnimator.enabled = true;
            UIPnlAnimator.SetTrigger("ButtonFlashing");
        }

        GameManager.GMinstance.PlayClickSound();
    }

    public void OnPointerExit (PointerEventData eventData)
    {
        if (UIPnlAnimator != null)
        {
            UIPnlAnimator.Play("ButtonFlashing", -1, 0f); // Force reset to first frame.
            UIPnlAnimator.speed = 0f; // Pause the animation.
            UIPnlAnimator.enabled = false;
        }
    }
}
