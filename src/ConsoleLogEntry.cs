/*
 * A row in an on-screen log list. Rows with odd sibling indices show a background, so the list
 * gets alternating stripes, and FlashSequence fades a white overlay from 0.9 alpha to 0 over 0.2
 * s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConsoleLogEntry : MonoBehaviour
{
    public int index;
    public Text textField;
    public Image background;
    public Image flashImage;

    private void OnEnable()
    {
        flashImage.gameObject.SetActive(false);
        background.gameObject.SetActive(Rennotra.Math.Math.IsOdd(transform.GetSiblingIndex()));
    }

    public IEnumerator FlashSequence()
    {
        flashImage.gameObject.SetActive(true);

        float t = 0;

        while(t < 1)
        {
            // Unscaled time keeps the flash running while the game is paused.
            t += Time.unscaledDeltaTime * 5f;
            flashImage.color = Color.Lerp(new Color(1, 1, 1, .9f), new Color(1, 1, 1, 0), t);
            yield return null;
        }

        flashImage.gameObject.SetActive(false);
    }
}
