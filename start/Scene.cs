// The scene "Game" as the Unity scene would hold it: the world (World.cs) and the interface (Gui.cs).
using UnityEngine;

static class Scene {
	public static void Register () {
		Host.RegisterScene ("Game", Build);
	}

	static void Build () {
		Kit.prefabs = Kit.Obj ("Prefabs").transform;
		Kit.prefabs.gameObject.SetActive (false);
		World.Build ();
		Gui.Build ();
	}
}
