// Stand-in for UnityEngine.Sprite: a blank placeholder image with a name.
namespace UnityEngine {
	public sealed class Sprite : Object {
		// For the host (not Unity API): a named blank sprite.
		public Sprite (string name) {
			this.name = name;
		}
	}
}
