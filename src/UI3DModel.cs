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
					// The renderer's own copy, made once, so the shared original is not changed.
					Material newMaterial = rend.material;
					newMaterial.SetFloat("_Visibility", alpha);

					rend.sharedMaterial = newMaterial;
				}
			}
		}
	}
}
