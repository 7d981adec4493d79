/*
 * A track coin that pays the player, either on direct pickup or after a short pull toward the
 * player. It registers in and unregisters from The.gameLogic.generatedCoins. If it is destroyed
 * while active without being collected, it clears allCoinsCollected.
 */
using UnityEngine;
using System.Collections;

public class CoinItem : Item
{
    int amount = 3;

    bool collected;
    Coroutine distanceCollectingCoroutine;

    void Start()
    {
        The.gameLogic.generatedCoins.Add(this);
    }

    public override void Collect()
    {
        collected = true;

        Vibration.Impact(ImpactType.Oner);


        // The coin pays 3, or 1 at earning level 1, and that value stays in the field.
        if (Var.earningLevel == 1)
            amount = 1;

        The.playerControl.AddCoins(amount);

        Audio.PlayClip(The.sound.coinCollect, 1f);

        if (distanceCollectingCoroutine != null)
            StopCoroutine(distanceCollectingCoroutine);
        


        base.Collect();
    }

    public void DistanceCollect()
    {
        // The inherited flag stops a second pull from starting.
        if (distanceCollecting) return;

        distanceCollecting = true;

        if (distanceCollectingCoroutine != null)
            StopCoroutine(distanceCollectingCoroutine);

        distanceCollectingCoroutine = StartCoroutine(DistanceCollecting());
    }

    IEnumerator DistanceCollecting()
    {
        float t = 0;
        Vector3 origPos = transform.position;

        while (t < 1f)
        {
            // t grows by 5 per second, so the pull toward the player's current position takes
            // about 0.2 s.
            t += Time.deltaTime * 5f;
            transform.position = Vector3.Lerp(origPos, The.playerControl.transform.position, t);

            yield return null;
        }

        Collect();
    }

    void OnDestroy()
    {
        The.gameLogic.generatedCoins.Remove(this);

        // Inactive coins do not clear the all-collected flag.
        if (!collected && gameObject.activeInHierarchy)
        {
            The.gameLogic.allCoinsCollected = false;
            Debug.Log("Coin not collected! Pos: " + transform.position);
        }
    }
}
