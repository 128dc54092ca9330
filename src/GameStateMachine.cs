/*
 * Runs the global game flow as one persistent state machine: SetState hides every UI canvas,
 * stores the new state, then shows that state's canvas and sets Time.timeScale. Menu and level
 * scripts drive it through Instance, usually loading a scene first and then entering Loading,
 * which moves to Playing by itself after two seconds. The object survives scene loads, and the P
 * key pauses during play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStateMachine : MonoBehaviour
{
    public static GameStateMachine Instance;
    public Canvas deathCanvas;
    public Canvas mainCanvas;
    public Canvas pauseCanvas;
    public Canvas loadCanvas;

    public Canvas clearCanvas;

    public enum GameState
    {
        MainMenu,
        Loading,
        Playing,
        Paused,
        GameOver,
        Cleared
    }

    public GameState currentState;

    private void Awake()
    {
        // The first instance persists through scene loads; a copy that arrives with a reloaded
        // scene destroys itself, so Instance keeps its canvas references.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // Applies the state chosen in the Inspector, so its canvas and time scale are set at
        // launch.
        SetState(currentState);
    }

    private void Update()
    {
        // Checked only in Playing, so this key pauses but never resumes; unpausing goes through
        // SetState from the pause menu.
        if (currentState == GameState.Playing && Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log("paused");
            TogglePause();
        }
    }

    public void SetState(GameState newState)
    {
        ExitState(currentState);
        currentState = newState;
        EnterState(newState);
    }

    private void EnterState(GameState state)
    {
        switch (state)
        {
            case GameState.MainMenu:
                SetMainScreenVisibility(true);
                Time.timeScale = 1f;
                SceneManager.LoadScene("TitleScreen");
                break;
            case GameState.Loading:
                SetLoadScreenVisibility(true);
                // Invoke follows scaled time, so timeScale must be 1 here or ExitLoad would not
                // fire after a frozen state.
                Time.timeScale = 1f;
                Invoke("ExitLoad", 2f);
                break;
            case GameState.Playing:
                Time.timeScale = 1f;
                break;
            case GameState.Paused:
                Time.timeScale = 0f;
                SetPauseScreenVisibility(true);
                break;
            case GameState.GameOver:
                Time.timeScale = 0f;
                SetDeathScreenVisibility(true);
                break;
            case GameState.Cleared:
                Time.timeScale = 0f;
                SetClearScreenVisibility(true);
                break;
        }
    }

    /// <summary>
    /// Ignores its argument and hides all five canvases, so each EnterState starts from a blank
    /// screen, and Playing shows none.
    /// </summary>
    private void ExitState(GameState state)
    {
        SetDeathScreenVisibility(false);
        SetMainScreenVisibility(false);
        SetPauseScreenVisibility(false);
        SetLoadScreenVisibility(false);
        SetClearScreenVisibility(false);
    }

    private void TogglePause()
    {
        if (currentState == GameState.Playing)
        {
            SetState(GameState.Paused);
        } else if (currentState == GameState.Paused)
        {
            SetState(GameState.Playing);
        }
    }

    private void SetDeathScreenVisibility(bool visible)
    {
        deathCanvas.gameObject.SetActive(visible);
    }

    private void SetMainScreenVisibility(bool visible)
    {
        mainCanvas.gameObject.SetActive(visible);
    }

    private void SetPauseScreenVisibility(bool visible)
    {
        pauseCanvas.gameObject.SetActive(visible);
    }

    private void SetLoadScreenVisibility(bool visible)
    {
        loadCanvas.gameObject.SetActive(visible);
    }

    private void SetClearScreenVisibility(bool visible)
    {
        clearCanvas.gameObject.SetActive(visible);
    }

    public void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void LoadSceneWithName(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    private void ExitLoad()
    {
        SetState(GameState.Playing);
    }
}
