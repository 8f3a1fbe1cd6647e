/*
 * Drives the HUD: a crosshair that fades and shrinks, swapping with a lock-on marker as
 * SetCursorLock changes; a shield bar scaled by SetShieldLevel; and an objective panel that slides
 * out and back in with new text.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    Canvas canvas;
    public Image cursor;
    public Image cursorLock;
    public Image shieldLevel;
    public TextMeshProUGUI objectiveText;
    public GameObject objectiveContainer;

    bool isCursorLocked;
    Vector2 cursorBaseScale, cursorLockBaseScale;
    Vector3 initialObjectiveContainerPosition;

    void Awake()
    {
        canvas = GetComponent<Canvas>();
        cursorBaseScale = cursor.transform.localScale;
        cursorLockBaseScale = cursorLock.transform.localScale;
        initialObjectiveContainerPosition = objectiveContainer.transform.position;
        // Clearing the text also makes the first SetObjective skip the slide-out, because
        // DoSetObjective only slides out when text is present.
        objectiveText.text = "";    // Remove label from editor
    }

    void Start()
    {
        OffsetAlphaAndScale(cursor, cursorBaseScale, 1);
        // Offsets of ±1 are clamped, so the crosshair starts fully shown and the lock marker fully
        // hidden.
        OffsetAlphaAndScale(cursorLock, cursorLockBaseScale, -1);        
    }

    public void SetCursorLock(bool locked)
    {
        isCursorLocked = locked;
    }

    /// <summary>
    /// Dims both markers by 0.2 alpha; Update recovers that at 0.05 per frame, in about four
    /// frames.
    /// </summary>
    public void AnimateFire()
    {
        // Already at minimum scale, but missing the alpha change
        OffsetAlphaAndScale(cursor, cursorBaseScale, -0.2f);
        OffsetAlphaAndScale(cursorLock, cursorLockBaseScale, -0.2f);
    }

    public void SetObjective(string objective)
    {
        StartCoroutine(DoSetObjective(objective));
    }

    IEnumerator DoSetObjective(string objective)
    {
        var steps = 400;
        var dx = 1f;
        // The panel moves 1 unit right per frame for 400 frames and waits half a second. It then
        // takes the new text and moves back over 401 frames to its start.
        if (objectiveText.text.Length > 0)
        {
            for (var i = 0; i < steps; ++i)
            {
                objectiveContainer.transform.position = initialObjectiveContainerPosition + new Vector3(i * dx, 0, 0);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(0.5f);
        }

        objectiveText.text = objective;

        for (var i = steps; i >= 0; --i)
        {
            objectiveContainer.transform.position = initialObjectiveContainerPosition + new Vector3(i * dx, 0, 0);
            yield return new WaitForEndOfFrame();
        }
    }

    public void SetShieldLevel(float ratio)
    {
        // Only the x scale changes, so 0.5 shows half the bar's width.
        shieldLevel.transform.localScale = new Vector3(ratio, 1, 1);
    }

    void Update()
    {
        // The step is per frame, so a full fade from 0 to 1 takes 20 frames at any frame rate.
        float recoveryRate = 0.05f;
        if (isCursorLocked)
        {
            OffsetAlphaAndScale(cursor, cursorBaseScale, -recoveryRate);
            OffsetAlphaAndScale(cursorLock, cursorLockBaseScale, recoveryRate);
        }
        else
        {
            OffsetAlphaAndScale(cursor, cursorBaseScale, recoveryRate);
            OffsetAlphaAndScale(cursorLock, cursorLockBaseScale, -recoveryRate);
        }
    }

    void OffsetAlphaAndScale(Image image, Vector2 baseScale, float offset)
    {
        // Scale follows alpha, e.g. alpha 0.5 gives half the base scale, so a hidden image also
        // has zero size.
        float newAlpha = Mathf.Clamp(image.color.a + offset, 0, 1);
        image.color = new Color(image.color.r, image.color.g, image.color.b, newAlpha);
        image.transform.localScale = baseScale * newAlpha;
    }
}
