// A plain stand-in of Unity's UI, event system and TextMeshPro, not the packages: only the members
// the game's scripts call. It draws nothing; it prints a line when a text or a fill changes.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1f;
        public float fillAmount { get => fill; set => Set(ref fill, value, $"{gameObject.name} fill {value:0.00}"); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace TMPro
{
    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        string value;
        public string text { get => value; set => Set(ref this.value, value, $"{gameObject.name}: \"{value}\""); }
    }
}
