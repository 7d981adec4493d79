using UnityEngine;

[ExecuteInEditMode]
public class UI3DModel : MonoBehaviour {

	public CanvasGroup[] canvasGroups;
	public MeshRenderer[] renderers;

	void LateUpdate()
	{
		if(canvasGroups != null && canvasGroups.Length > 0)
		{
			float alpha = 1;

			foreach(CanvasGroup group in canvasGroups)
			{
				if(group != null)
				{
					alpha *= group.alpha;
				}
			}

			foreach(MeshRenderer rend in renderers)
			{
				if(rend != null)
				{
					// Copies the material every frame so the shared original is not changed; each
					// copy replaces the previous one.
					Material newMaterial = new Material(rend.sharedMaterial);
					newMaterial.SetFloat("_Visibility", alpha);

					rend.sharedMaterial = newMaterial;
				}
			}
		}
	}
}
