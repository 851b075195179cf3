using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    /// <summary>
    /// 0 to 100, shown as the fill of the mask image.
    /// </summary>
    public int current;
    public Image mask;

    void Update()
    {
        mask.fillAmount = current / 100f;
    }
}
