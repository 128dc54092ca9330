/*
 * Hooks up the title screen's buttons: start and tutorial each load their scene by name and then
 * enter Loading, while exit quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Button startBtn;
    public Button tutBtn;
    public Button exitBtn;

    private void Start()
    {
        Debug.Log("startfrmmain");
        startBtn.onClick.AddListener(startGame);
        tutBtn.onClick.AddListener(startTutorial);
        exitBtn.onClick.AddListener(exitGame);
    }

   private void startGame()
    {
        GameStateMachine.Instance.LoadSceneWithName("Level1");
        GameStateMachine.Instance.SetState(GameStateMachine.GameState.Loading);
    }

    private void startTutorial()
    {
        GameStateMachine.Instance.LoadSceneWithName("Tutorial");
        GameStateMachine.Instance.SetState(GameStateMachine.GameState.Loading);
    }

    private void exitGame()
    {
        // Application.Quit is ignored when running inside the Unity Editor.
        Application.Quit();
    }
}
