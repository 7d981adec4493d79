/*
 * Animates one coin or gem icon flying to a UI target. Start captures the position and runs
 * MoveToTargetSequence, which waits briefly and then drives targetInterpolation and the scale
 * along the two curves. LateUpdate applies a damped drift to a private position and blends it
 * toward the target by that interpolation, then updates the sorting order and the shadow. When the
 * sequence ends, Kill flashes the matching counter if addsScore is set and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyParticle : MonoBehaviour
{
    public CurrencyType type;
    internal bool pauseBeforeMovement = true;
    internal bool addsScore = true;
    internal bool useVelocity = true;
    internal Vector3 velocity;
    public Transform target;
    public AnimationCurve targetCurve;
    internal float targetSpeed = 1.5f;
    internal float targetInterpolation;
    public AnimationCurve scaleCurve;
    public Image image;
    public Image shadowImage;
    public Canvas canvas;

    Vector3 position;

    void Start()
    {
        position = transform.position;
        StartCoroutine(MoveToTargetSequence());
    }

    void LateUpdate()
    {
        //Update velocity
        if (useVelocity)
        {
            // The drift pulls down at 10 and left at 3 units/s², and drag removes 5 × deltaTime of
            // the velocity each frame.
            velocity.y -= 10 * Time.deltaTime;
            velocity.x -= 3 * Time.deltaTime;
            velocity -= velocity * Time.deltaTime * 5;
            position += velocity * Time.deltaTime;
        }

        // At interpolation 0 the icon sits at its drifting position; at 1 it sits exactly on the
        // target.
        transform.position = Vector3.Lerp(position, target.position, targetInterpolation);

        // While the screen fades, the icon's alpha runs opposite to the fade image's alpha.
        if (The.guiControl.fading)
            image.color = new Color(1, 1, 1, 1 - The.guiControl.fadeImage.color.a);

        // Larger absolute local z sorts in front: z = -40 gives order 45.
        canvas.sortingOrder = 5 + (int)Mathf.Abs(transform.localPosition.z);

        if (shadowImage)
        {
            float shadowOffset = transform.localPosition.z * 0.003f;
            // The shadow is offset by 0.003 per unit of local z and sits on the parent's z plane.
            shadowImage.transform.position = new Vector3(transform.position.x + shadowOffset * 0.3f, transform.position.y + shadowOffset, transform.parent.position.z);
            shadowImage.color = new Color(0, 0, 0, (.5f - Mathf.Abs(transform.localPosition.z) * 0.001f * image.color.a) * .2f);
        }
    }

    /// <summary>
    /// Picks the GUI's current coin or gem sprite by type, and the shadow copies it.
    /// </summary>
    public void Refresh()
    {
        switch (type)
        {
            case CurrencyType.Primary:
                image.sprite = The.guiControl.activeCoinSprite;
                break;
            case CurrencyType.Secondary:
                image.sprite = The.guiControl.activeGemSprite;
                break;
        }

        if (shadowImage)
            shadowImage.sprite = image.sprite;
    }

    IEnumerator MoveToTargetSequence()
    {
        // Random real-time pause of 0.3–0.75 s before moving.
        if (pauseBeforeMovement)
            yield return new WaitForSecondsRealtime(Random.Range(0.3f, 0.75f));

        float t = 0;

        while (t < 1)
        {
            targetInterpolation = targetCurve.Evaluate(t);
            transform.localScale = Vector3.one * scaleCurve.Evaluate(t);

            // At the default targetSpeed of 1.5 the run lasts about 0.67 s.
            t += Time.deltaTime * targetSpeed;
            yield return null;
        }

        Kill();
    }

    void Kill()
    {
        if(addsScore)
        {
            Audio.PlayClip(The.sound.coinCount, 1f);

            Vibration.Impact(ImpactType.Soft);

            

            switch (type)
            {
                case CurrencyType.Primary:
                    The.guiControl.primaryCurrencyAnimator.SetTrigger("Flash");
                    break;
                case CurrencyType.Secondary:
                    The.guiControl.secondaryCurrencyAnimator.SetTrigger("Flash");
                    break;
            }
        }

        Destroy(gameObject);
    }
}
