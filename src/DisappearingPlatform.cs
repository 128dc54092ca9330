/*
 * Makes a platform fade out once the player enters its trigger, vanish for a while, then reappear.
 * OnTriggerEnter starts the Disappear coroutine, which fades the outer object's material alpha and
 * emission over disappearDuration, then hides both renderers and disables the outer collider for
 * respawnDuration before restoring everything. Leaving the trigger during the fade cancels it and
 * restores the colors; isDisappearing and isRespawning keep these paths from overlapping, and
 * canDisappear turns the whole behaviour off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisappearingPlatform : MonoBehaviour
{
    public Transform innerObject;
    public Transform outerObject;
    public float disappearDuration = 3f;
    public float respawnDuration = 5f;
    public bool canDisappear;

    private Material platformMaterial;
    private Color originalColor;
    private Color originalEmissionColor;
    private Collider platformCollider;
    private bool isDisappearing = false;
    private bool isRespawning = false;

    void Start()
    {
        Renderer renderer = outerObject.GetComponent<Renderer>();
        if (renderer != null)
        {
            // Renderer.material gives this renderer its own material instance, so fading one
            // platform leaves others that share the asset untouched.
            platformMaterial = renderer.material;
            originalColor = platformMaterial.color;
            originalEmissionColor = platformMaterial.GetColor("_EmissionColor");
        }
        else
        {
            Debug.LogError("Renderer component not found on the platform.");
        }

        platformCollider = outerObject.GetComponent<Collider>();

        if (platformCollider == null)
        {
            Debug.LogError("Collider component not found on the platform.");
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // isDisappearing stops a second entry from starting another fade while one is running.
        if (other.CompareTag("Player") && !isDisappearing && canDisappear)
        {
            StartDisappear();
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Cancels only during the fade; once isRespawning is set, the platform stays hidden until
        // the timer ends.
        if (other.CompareTag("Player") && isDisappearing && !isRespawning && canDisappear)
        {
            StopAllCoroutines();
            platformMaterial.color = originalColor;
            platformMaterial.SetColor("_EmissionColor", originalEmissionColor);
            isDisappearing = false;
        }
    }

    void StartDisappear()
    {
        isDisappearing = true;
        StartCoroutine(Disappear());
    }

    IEnumerator Disappear()
    {
        MeshRenderer innerObjectRenderer = innerObject.GetComponent<MeshRenderer>();

        float elapsedTime = 0f;

        while (elapsedTime < disappearDuration)
        {
            // Example: with disappearDuration 3, at 1.5 s elapsed the alpha is 0.5 and the
            // emission is halfway to black.
            float targetAlpha = Mathf.Lerp(1f, 0f, elapsedTime / disappearDuration);
            Color targetColor = new Color(originalColor.r, originalColor.g, originalColor.b, targetAlpha);
            platformMaterial.color = targetColor;

            Color targetEmissionColor = Color.Lerp(originalEmissionColor, Color.black, elapsedTime / disappearDuration);
            platformMaterial.SetColor("_EmissionColor", targetEmissionColor);

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        platformCollider.enabled = false;
        innerObjectRenderer.enabled = false;
        outerObject.GetComponent<MeshRenderer>().enabled = false;

        isRespawning = true;

        // WaitForSeconds uses scaled time, so a paused game (timeScale 0) keeps the platform
        // hidden.
        yield return new WaitForSeconds(respawnDuration);

        outerObject.GetComponent<MeshRenderer>().enabled = true;
        innerObjectRenderer.enabled = true;

        platformCollider.enabled = true;

        platformMaterial.color = originalColor;
        platformMaterial.SetColor("_EmissionColor", originalEmissionColor);

        isRespawning = false;
        isDisappearing = false;
    }
}
