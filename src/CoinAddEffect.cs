/*
 * Keeps the coin effect's canvas tracker aimed at the player's current world position on each
 * physics step.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CoinAddEffect : GameEffect
{
    public Animator anim;
    public WorldToCanvasRect worldToCanvasRect;
    public Text text;

    public void FixedUpdate()
    {
        worldToCanvasRect.vectorTarget = The.playerControl.transform.position;
    }
}
