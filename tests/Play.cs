// Each test starts at the example's title scene and drives the scripts through the Unity
// stand-in's frames. The stand-in and the scripts keep static state, so tests run one at a time.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected Play()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("TitleScreen");
        Engine.Frame(2);
    }

    protected static GameStateMachine.GameState State => GameStateMachine.Instance.currentState;

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static GameObject Player => GameObject.Find("Player");

    protected static Rigidbody Body => Player.GetComponent<Rigidbody>();

    protected static string Lives => GameObject.Find("Lives").GetComponent<Text>().text;

    protected static bool Shown(string canvas) => GameObject.Find(canvas) != null;

    protected static void Seconds(float seconds) => Engine.Frame((int)MathF.Round(seconds / Engine.FrameTime));

    protected static void Hold(KeyCode key, float seconds)
    {
        Engine.Press(key);
        Seconds(seconds);
        Engine.Release(key);
    }

    protected static void Press(KeyCode key) => Hold(key, Engine.FrameTime);

    protected static void Click(string button) => Assert.True(Program.Click(button), button + " is not on screen");

    // Loading lasts 2 s and the controls come on 2 s after it.
    protected static void Enter(string button = "Start")
    {
        Click(button);
        Seconds(4.1f);
    }

    protected static void Place(float x, float y)
    {
        Player.transform.position = new Vector3(x, y, 0f);
        Body.velocity = default;
        Engine.Frame();
    }
}
