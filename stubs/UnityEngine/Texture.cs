// Stand-in for UnityEngine.Texture: a blank placeholder image with a name.
namespace UnityEngine {
	public class Texture : Object {
		// For the host (not Unity API): a named blank texture.
		public Texture (string name) {
			this.name = name;
		}
	}
}
