/*
 * Wires the game-over screen's buttons: restart reloads the active scene and enters Loading, while
 * menu sets MainMenu, which loads the title scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathUI : MonoBehaviour
{
    public Button restartBtn;
    public Button menuBtn;

    private void Start()
    {
        restartBtn.onClick.AddListener(restartLevel);
        menuBtn.onClick.AddListener(mainMenu);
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
