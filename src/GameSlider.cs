/*
 * Shows the current game state of The.gameLogic as text in a UI Text element every frame. At Start
 * it also records the names of canvasTrans's direct children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameSlider : MonoBehaviour {
    public Transform canvasTrans;
    public Text text;
    List < string > names = new List < string > ();

    void Start() {
        for (int i = 0; i < canvasTrans.childCount; i++) {
            // activeInHierarchy skips any child that is inactive itself or has an inactive
            // ancestor.
            if (canvasTrans.GetChild(i).gameObject.activeInHierarchy) {
                names.Add(canvasTrans.GetChild(i).name);
            }
        }
    }

    // Update is called once per frame
    void Update() {
        text.text = The.gameLogic.gameState.ToString();
    }
}
