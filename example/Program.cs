// The start: plays Unity's part for the game's scripts. It registers the scenes, loads the title,
// then runs the steps given as arguments (or the built-in walk-through) and prints a line after
// each. Steps: click:Name, hold:Keys:Frames, press:Key, wait:Frames, show:Name, edit.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    private static readonly string[] WalkThrough =
    {
        "click:Resume", "click:Start", "wait:100", "wait:100", "hold:D:40", "press:W", "wait:30", "press:P",
        "click:Resume", "hold:A:120", "wait:40", "click:Restart", "wait:100", "press:P", "click:Menu", "wait:1",
        "click:Exit"
    };

    private static readonly string[] Canvases = { "MainCanvas", "LoadCanvas", "PauseCanvas", "DeathCanvas", "ClearCanvas", "HUD" };

    public static int Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene("TitleScreen");
        Engine.Frame(2);
        Console.WriteLine($"{"title",-14} {Status()}");
        foreach (string step in args.Length > 0 ? args : WalkThrough)
        {
            string[] part = step.Split(':');
            switch (part[0])
            {
                case "click": Click(part[1]); break;
                case "hold": Hold(part[1], int.Parse(part[2])); break;
                case "press": Hold(part[1], 1); break;
                case "wait": Engine.Frame(int.Parse(part[1])); break;
                case "show": Show(part[1]); break;
                case "edit": Engine.EditorPass(); break;
                default:
                    Console.WriteLine($"unknown step '{step}'");
                    return 1;
            }
            Console.WriteLine($"{step,-14} {Status()}");
            if (Engine.QuitRequested)
            {
                Console.WriteLine("Application.Quit: the game ends");
                return 0;
            }
        }
        return 0;
    }

    // Clicks a button that is on screen, as a player would.
    public static bool Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine($"no button '{name}' on screen");
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    private static void Hold(string keys, int frames)
    {
        KeyCode[] pressed = keys.Select(key => Enum.Parse<KeyCode>(key.ToString(), true)).ToArray();
        Array.ForEach(pressed, Engine.Press);
        Engine.Frame(frames);
        Array.ForEach(pressed, Engine.Release);
    }

    private static string Status()
    {
        string visible = string.Join(",", Canvases.Where(name => GameObject.Find(name) != null));
        string line = $"t={Time.time:F2} {SceneManager.GetActiveScene().name} {GameStateMachine.Instance?.currentState} x{Time.timeScale} [{visible}]";
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            line += $" player {player.transform.position} v {player.GetComponent<Rigidbody>().velocity}"
                + (player.GetComponent<PlayerMovement>().isGrounded ? " grounded" : " in air")
                + $" {GameObject.Find("Lives")?.GetComponent<Text>().text}";
        }
        return line;
    }

    private static void Show(string name)
    {
        GameObject shown = GameObject.Find(name);
        if (shown == null)
        {
            Console.WriteLine($"no object '{name}'");
            return;
        }
        Transform t = shown.transform;
        Console.WriteLine($"  {name}: position {t.position} scale {t.localScale} up {t.up} active {shown.activeInHierarchy}");
        foreach (Component component in Engine.ComponentsOf(shown))
        {
            string fields = component switch
            {
                Renderer r => $"enabled {r.enabled} colour {r.material.color} emission {r.material.GetColor("_EmissionColor")}",
                BoxCollider box => $"enabled {box.enabled} trigger {box.isTrigger} size {box.size}",
                Collider collider => $"enabled {collider.enabled} trigger {collider.isTrigger}",
                MonoBehaviour script => string.Join(" ", script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Select(field => $"{field.Name}={field.GetValue(script)}")),
                _ => null
            };
            if (fields != null) Console.WriteLine($"    {component.GetType().Name}: {fields}");
        }
    }
}
