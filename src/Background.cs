using UnityEngine;

public class Background : MonoBehaviour {
    public Camera cam;
    public SpriteRenderer skyGradient;
    // Use this for initialization
    void Awake() {
        // The last Background to wake overwrites the shared reference.
        The.background = this;
    }

}
