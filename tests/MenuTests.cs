/*
 * Checks the game state machine's screens: pausing, the title's Start and Exit buttons, the delay
 * on controls after loading, the pause, game-over and clear screens, and the single instance kept
 * across scene loads. Most tests begin at the title scene set up by the base class and act through
 * button clicks and key presses. The first test instead resets the engine and builds a bare
 * machine with five plain canvases. A canvas counts as shown when GameObject.Find returns it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameStateMachine.GameState;

public class MenuTests : Play
{
    [Fact]
    public void PPausesFromPlayingAndASecondPDoesNothing()
    {
        // The engine is reset again, so this test builds the machine by hand, sets it straight to
        // Playing, and runs one frame for its setup.
        Engine.Reset();
        GameObject root = new GameObject("Game");
        Canvas[] canvases = Enumerable.Range(0, 5).Select(i => new GameObject("Canvas" + i).AddComponent<Canvas>()).ToArray();
        GameStateMachine machine = root.AddComponent<GameStateMachine>();
        machine.mainCanvas = canvases[0];
        machine.loadCanvas = canvases[1];
        machine.pauseCanvas = canvases[2];
        machine.deathCanvas = canvases[3];
        machine.clearCanvas = canvases[4];
        machine.currentState = State.Playing;
        Engine.Frame();

        Press(KeyCode.P);
        Assert.Equal(State.Paused, machine.currentState);
        Assert.Equal(0f, Time.timeScale);
        // Pausing shows only the pause canvas, at index 2, and stops time.
        Assert.Equal(new[] { false, false, true, false, false }, canvases.Select(c => c.gameObject.activeSelf));
        // A second P while Paused leaves the game paused rather than toggling back.
        Press(KeyCode.P);
        Assert.Equal(State.Paused, machine.currentState);
    }

    [Fact]
    public void TitleStartLoadsLevel1ThroughLoadingAndExitQuits()
    {
        Click("Exit");
        Assert.True(Engine.QuitRequested);
        // Start can still be clicked after Exit, so Exit only raises the quit request.
        Click("Start");
        Assert.Equal(State.Loading, State);
        Assert.True(Shown("LoadCanvas") && !Shown("MainCanvas"));
        // At 1.9 s the scene is already Level1 but the state is still Loading; by 2.1 s it is
        // Playing.
        Seconds(1.9f);
        Assert.Equal(("Level1", State.Loading), (Scene, State));
        Seconds(0.2f);
        Assert.Equal(State.Playing, State);
        Assert.False(Shown("LoadCanvas"));
    }

    [Fact]
    public void ControlsStayOffWhileLoadingAndComeOnTwoSecondsAfter()
    {
        Click("Start");
        // D is held through loading and beyond: the state turns Playing by 2.1 s, the player has
        // still not moved in x at 3.6 s, and only by 4.6 s has it rolled past 1.
        Hold(KeyCode.D, 2.1f);
        Assert.Equal(State.Playing, State);
        Hold(KeyCode.D, 1.5f);
        Assert.Equal(0f, Player.transform.position.x);
        Hold(KeyCode.D, 1f);
        Assert.True(Player.transform.position.x > 1f);
    }

    [Fact]
    public void PauseButtonsResumeRestartTheActiveSceneAndGoToTheTitle()
    {
        Enter("Tutorial");
        GameObject firstPlayer = Player;
        Press(KeyCode.P);
        // Resume sets the state back to Playing, sets time to 1 and hides the pause canvas.
        Click("Resume");
        Assert.Equal((State.Playing, 1f), (State, Time.timeScale));
        Assert.False(Shown("PauseCanvas"));

        Press(KeyCode.P);
        Click("Restart");
        // A frame after Restart, the same scene loads again; the old player compares as null and a
        // new one exists.
        Engine.Frame();
        Assert.Equal(("Tutorial", State.Loading), (Scene, State));
        Assert.True(firstPlayer == null && Player != null);

        Seconds(2.1f);
        Press(KeyCode.P);
        Click("Menu");
        Engine.Frame();
        // Menu from the pause screen also restores time to 1, besides loading the title.
        Assert.Equal(("TitleScreen", State.MainMenu, 1f), (Scene, State, Time.timeScale));
        Assert.True(Shown("MainCanvas") && !Shown("PauseCanvas"));
    }

    [Fact]
    public void VoidEndsInGameOverWithRestartAndMenu()
    {
        Enter();
        // Rolling left for 3 s runs the ball off the level; the fall takes every life, shown as
        // Score: 0, and stops time.
        Hold(KeyCode.A, 3f);
        Assert.Equal((State.GameOver, 0f, "Score: 0"), (State, Time.timeScale, Lives));
        Assert.True(Shown("DeathCanvas"));

        Click("Restart");
        Engine.Frame();
        Assert.Equal(("Level1", State.Loading), (Scene, State));
        Seconds(2.1f);
        Assert.Equal("Score: 300", Lives);
        // Falling into the void again brings back the death screen, so its Menu button can be
        // clicked.
        Place(0f, -7f);
        Click("Menu");
        Engine.Frame();
        Assert.Equal(("TitleScreen", State.MainMenu), (Scene, State));
    }

    [Fact]
    public void ClearFlagShowsTheClearScreenWithRestartAndMenu()
    {
        Enter("Tutorial");
        // Holding D for 2 s in the tutorial reaches the clear flag, which stops time.
        Hold(KeyCode.D, 2f);
        Assert.Equal((State.Cleared, 0f), (State, Time.timeScale));
        Assert.True(Shown("ClearCanvas") && !Shown("DeathCanvas"));

        GameObject firstPlayer = Player;
        Click("Restart");
        Engine.Frame();
        Assert.Equal(("Tutorial", State.Loading), (Scene, State));
        Assert.True(firstPlayer == null);
        Seconds(2.1f);
        Place(10f, 0.5f);
        Click("Menu");
        Engine.Frame();
        Assert.Equal(("TitleScreen", State.MainMenu), (Scene, State));
    }

    [Fact]
    public void StateMachineAndUIManagerSurviveSceneLoads()
    {
        // References are taken on the title screen and compared after a trip through Level1, the
        // title again and the tutorial.
        GameStateMachine machine = GameStateMachine.Instance;
        UIManager ui = UIManager.Instance;
        Enter();
        Press(KeyCode.P);
        Click("Menu");
        // Two frames let the title load settle before Start is clicked again, as in the base
        // constructor.
        Engine.Frame(2);
        Enter("Tutorial");
        Assert.True(machine != null && ui != null);
        Assert.Same(machine, GameStateMachine.Instance);
        Assert.Same(ui, UIManager.Instance);
    }

    [Fact]
    public void DuplicateStateMachineDestroysItselfWithoutStarting()
    {
        Enter();
        GameStateMachine duplicate = new GameObject("Copy").AddComponent<GameStateMachine>();
        // The copy never applies its Paused state: it is gone after one frame, the shared state
        // stays Playing and time stays at 1.
        duplicate.currentState = State.Paused;
        Engine.Frame();
        Assert.True(duplicate == null);
        Assert.Equal((State.Playing, 1f), (State, Time.timeScale));
    }
}
