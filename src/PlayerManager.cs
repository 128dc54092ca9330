/*
 * Keeps the player's Idle, Moving or Death state and turns PlayerMovement's controls on or off to
 * match, reporting death to the GameStateMachine as GameOver. When no GameStateMachine exists, the
 * controls start enabled; otherwise they stay off during Loading and come back through a delayed
 * HandleIdleState.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public enum PlayerState
    {
        Idle,
        Moving,
        Death,
    }

    private PlayerState currentState;

    private PlayerMovement playerMovement;

    private void Start()
    {
        playerMovement = GetComponent<PlayerMovement>();

        if (GameStateMachine.Instance == null)
        {
            playerMovement.Enable();
        }
        
    }

    private void Update()
    {
        if (GameStateMachine.Instance != null)
        {
            if (GameStateMachine.Instance.currentState == GameStateMachine.GameState.Loading)
            {
                loadIn();
            }
        }
    }

    public void TransitionToState(PlayerState newState)
    {
        currentState = newState;

        switch (currentState)
        {
            case PlayerState.Idle:
                HandleIdleState();
                break;
            case PlayerState.Moving:
                HandleMoveState();
                break;
            case PlayerState.Death:
                HandleDeathState();
                break;
        }
    }

    private void HandleIdleState()
    {
        playerMovement.Enable();
    }

    private void HandleMoveState()
    {
        playerMovement.Enable();
    }

    private void HandleDeathState()
    {
        playerMovement.Disable();

        if (GameStateMachine.Instance != null)
        {
            GameStateMachine.Instance.SetState(GameStateMachine.GameState.GameOver);
        }
    }

    public void loadIn()
    {
        // TransitionToState(Idle) enables the controls, and the next line disables them again.
        TransitionToState(PlayerState.Idle);
        playerMovement.Disable();
        // Runs on every Loading frame, so the timer restarts each time and the controls return 2 s
        // after Loading ends.
        CancelInvoke("HandleIdleState");
        Invoke("HandleIdleState", 2f);
    }
}
