// Stand-in for UnityEngine.TextMesh: text shown in the 3D world.
namespace UnityEngine {
	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}
}
