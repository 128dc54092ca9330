/*
 * Tracks the player's lives, shows them as a score and hands death to PlayerManager. Hits go
 * through TakeDamage, which ignores them while an invincibility window is open; staying inside a
 * DamageSource1 trigger repeats hits every frame, which that window limits to one per
 * invincibleDuration, and a Void trigger removes all remaining lives at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    private PlayerManager playerManager;
    private PlayerAnimation playerAnimation;
    private Coroutine invincibilityCoroutine;
    private bool isInvincible;
    public float invincibleDuration = 0.5f;
    public int maxLives = 3;
    private int currentLives;
    private bool isTakingDamage;
    private Text livesText;

    private void Start()
    {
        playerManager = GetComponent<PlayerManager>();

        playerAnimation = GetComponentInChildren<PlayerAnimation>();

        currentLives = maxLives;

        if (GameStateMachine.Instance != null)
        {
            // The Lives text is looked up only when a GameStateMachine exists.
            livesText = GameObject.Find("Lives").GetComponent<Text>();
        }

        UpdateLivesUI();
    }

    private void UpdateLivesUI()
    {
        if (livesText != null)
        {
            // Example: 3 lives display as Score: 300.
            livesText.text = "Score: " + (currentLives * 100).ToString();
        }
    }

    public void TakeDamage(int damage)
    {
        if (!isInvincible)
        {
            currentLives -= damage;

            invincibilityCoroutine = StartCoroutine(InvincibilityDuration(invincibleDuration));

            if (!playerAnimation.isFlashing)
            {
                StartCoroutine(playerAnimation.DamageIndicator());
            }

            if (currentLives <= 0)
            {
                UpdateLivesUI();
                playerManager.TransitionToState(PlayerManager.PlayerState.Death);
            }
            else
            {
                UpdateLivesUI();
            }
        }
    }

    private IEnumerator TakeDamageOverTime()
    {
        // Example: with 3 lives and 0.5 s invincibility, standing in a source causes hits at about
        // 0, 0.5 and 1 s, and the last one causes death.
        while (isTakingDamage)
        {
            TakeDamage(1);
            yield return null;
        }
    }

    private IEnumerator InvincibilityDuration(float duration)
    {
        isInvincible = true;

        yield return new WaitForSeconds(duration);

        isInvincible = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DamageSource1"))
        {
            isTakingDamage = true;
            StartCoroutine(TakeDamageOverTime());
        }

        if (other.CompareTag("Void"))
        {
            // Clearing invincibility first makes the fall always apply, taking lives to exactly
            // zero.
            isInvincible = false;
            isTakingDamage = true;
            TakeDamage(currentLives);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("DamageSource1"))
        {
            isTakingDamage = false;
        }
    }
}
