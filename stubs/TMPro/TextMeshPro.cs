// Stands in for TextMeshPro (TMPro): text components holding their text, font size and alignment; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions { Center }

	public abstract class TMP_Text : MaskableGraphic
	{
		public string text { get; set; }
		public float fontSize { get; set; }
		public TextAlignmentOptions alignment { get; set; }
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TextMeshPro : TMP_Text { }
}
