/*
 * Wires the pause menu: resume re-enters Playing, which restores normal time; restart reloads the
 * scene under Loading; menu returns to MainMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{
    public Button resumeBtn;
    public Button restartBtn;
    public Button menuBtn;

    private void Start()
    {
        resumeBtn.onClick.AddListener(resumeLevel);
        restartBtn.onClick.AddListener(restartLevel);
        menuBtn.onClick.AddListener(mainMenu);
    }

    private void resumeLevel()
    {
        // SetState hides the pause canvas as part of leaving Paused.
        GameStateMachine.Instance.SetState(GameStateMachine.GameState.Playing);
    }

    private void restartLevel()
    {
        GameStateMachine.Instance.ReloadScene();
        GameStateMachine.Instance.SetState(GameStateMachine.GameState.Loading);
    }

    private void mainMenu()
    {
        GameStateMachine.Instance.SetState(GameStateMachine.GameState.MainMenu);
    }
}
