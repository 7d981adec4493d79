// Stand-in for UnityEngine.Projector: projects a material (the boat's shadow) from its transform; only the transform is used.
namespace UnityEngine {
	public class Projector : Behaviour {
	}
}
