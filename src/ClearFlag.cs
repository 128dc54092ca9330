/*
 * Any collider entering this trigger ends the level as Cleared, with no tag check.
 */
using UnityEngine;

public class ClearFlag : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        GameStateMachine.Instance.SetState(GameStateMachine.GameState.Cleared);
    }
}
