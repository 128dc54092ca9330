/*
 * Adds visual feedback to the player mesh: a squash of the pivot when PlayerMovement reports a
 * landing, a trail whose width curve shifts over time, and an emission flash on damage. Update
 * compares this frame's ground state with the last frame's to start the squash, and
 * DamageIndicator is started from outside, with isFlashing marking a flash in progress.
 */
using System.Collections;
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    private PlayerMovement movement;
    public Transform pivot;

    [Header("Squash Stretch")]
    public float squashScale = 0.8f;
    public float stretchScale = 1.2f;
    public float animationDuration = 0.2f;

    [Header("Trail")]
    public float startWidth = 1f;
    public float endWidth = 0.1f;
    public float fadeInDuration = 0.3f;
    public float fadeOutDuration = 0.3f;

    [Header("DamageEffect")]
    public Material playerMaterial;
    private Color originalColor;
    public Color flashColor = Color.red;
    public float flashDuration = 0.2f;
    [HideInInspector]
    public bool isFlashing;

    private TrailRenderer trailRenderer;
    private Vector3 originalScale;
    private bool wasInAir;

    private void Start()
    {
        Renderer renderer = GetComponent<Renderer>();

        if (renderer != null)
        {
            // Replaces the Inspector material with this renderer's own instance, so emission
            // changes affect only the player; without a Renderer, setup stops here and the
            // remaining references stay unset.
            playerMaterial = renderer.material;
        }
        else
        {
            Debug.LogError("Renderer not found on the player.");
            return;
        }

        originalColor = playerMaterial.color;

        movement = GetComponentInParent<PlayerMovement>();

        originalScale = pivot.localScale;

        trailRenderer = GetComponent<TrailRenderer>();

        trailRenderer.widthCurve = new AnimationCurve(
            new Keyframe(0, startWidth),
            new Keyframe(1, endWidth)
        );
    }

    private void Update()
    {
        // wasInAir holds last frame's state, so the squash starts only on the frame the ground
        // check turns true.
        if (wasInAir && movement.isTrueGrounded)
        {
            StartCoroutine(SquashAnimation());
        }

        wasInAir = !movement.isTrueGrounded;

        WiggleTrail();
    }

    IEnumerator SquashAnimation()
    {
        // Example: an original scale of (1, 1, 1) with the defaults gives (1.2, 0.8, 1), wider and
        // shorter; each of the two phases lasts animationDuration, 0.4 s in total.
        Vector3 squashScaleVector = new Vector3(stretchScale * originalScale.x, squashScale * originalScale.y, originalScale.z);

        float elapsedTime = 0f;

        while (elapsedTime < animationDuration)
        {
            float t = elapsedTime / animationDuration;

            pivot.localScale = Vector3.Lerp(originalScale, squashScaleVector, t);

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // The loop exits before t reaches 1, so the end scale is set exactly here.
        pivot.localScale = squashScaleVector;

        elapsedTime = 0f;

        while (elapsedTime < animationDuration)
        {
            float t = elapsedTime / animationDuration;

            pivot.localScale = Vector3.Lerp(squashScaleVector, originalScale, t);

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        pivot.localScale = originalScale;
    }

    void WiggleTrail()
    {
        // Example: with 0.3 + 0.3, the middle key travels from 0 to 1 along the trail in 0.6 s and
        // back; at Time.time 0.3 it sits at 0.5 with width 0.55.
        float pingPongValue = Mathf.PingPong(Time.time / (fadeInDuration + fadeOutDuration), 1f);

        trailRenderer.widthCurve = new AnimationCurve(
            new Keyframe(0, startWidth),
            new Keyframe(pingPongValue, Mathf.Lerp(startWidth, endWidth, pingPongValue)),
            new Keyframe(1, endWidth)
        );
    }

    public IEnumerator DamageIndicator()
    {
        isFlashing = true;

        float elapsedTime = 0f;

        // Fades from the current emission and then restores it, rather than holding flashColor.
        Color startEmissionColor = playerMaterial.GetColor("_EmissionColor");

        while (elapsedTime < flashDuration)
        {
            Color targetEmissionColor = Color.Lerp(startEmissionColor, flashColor, elapsedTime / flashDuration);
            playerMaterial.SetColor("_EmissionColor", targetEmissionColor);

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        playerMaterial.SetColor("_EmissionColor", startEmissionColor);

        isFlashing = false;
    }
}
