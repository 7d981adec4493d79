// Stand-in for UnityEngine.UI.Text, TextGenerator and UnityEngine.TextAnchor: a UI label and the font size that best fit chose for it.
namespace UnityEngine {
	public enum TextAnchor {
		UpperLeft,
		MiddleLeft,
		MiddleCenter
	}
}

namespace UnityEngine.UI {
	public class Text : Graphic {
		// The smallest size best fit goes down to (the engine's default).
		const int bestFitMinSize = 10;

		[SerializeField]
		string m_Text = "";

		public bool resizeTextForBestFit;
		public int resizeTextMaxSize = 40;

		readonly TextGenerator generator;

		protected Text () {
			generator = new TextGenerator (this);
		}

		public virtual string text {
			get { return m_Text; }
			set {
				if (m_Text == value)
					return;
				m_Text = value ?? "";
				SetVerticesDirty ();
			}
		}

		public TextGenerator cachedTextGenerator => generator;

		// With no font here, a plain measure: a character is half the size wide and a line is the
		// size high; best fit takes the largest size up to resizeTextMaxSize at which every line fits the rect.
		internal int BestFitSize () {
			string[] lines = m_Text.Split ('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max (longest, line.Length);
			Rect r = rectTransform != null ? rectTransform.rect : new Rect (0f, 0f, 0f, 0f);
			float size = Mathf.Min (resizeTextMaxSize, r.height / lines.Length);
			if (longest > 0)
				size = Mathf.Min (size, r.width / (0.5f * longest));
			return Mathf.Max (Mathf.FloorToInt (size), bestFitMinSize);
		}
	}

	public class TextGenerator {
		readonly Text owner;

		internal TextGenerator (Text owner) {
			this.owner = owner;
		}

		public int fontSizeUsedForBestFit => owner.BestFitSize ();
	}
}
