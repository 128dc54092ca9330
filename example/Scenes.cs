// The scenes, built in code in their plainest form, as the saved scene files would hold them
// (scene files are not part of this project): the title with the persistent state machine, and
// one level builder with two layouts, "Level1" and "Tutorial".
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const int GroundLayer = 6;

    public static void Register()
    {
        Engine.RegisterScene("TitleScreen", BuildTitle);
        Engine.RegisterScene("Level1", () => BuildLevel(35f));
        Engine.RegisterScene("Tutorial", () => BuildLevel(10f));
    }

    private static void BuildTitle()
    {
        GameObject root = new GameObject("Game");
        Canvas mainCanvas = Child<Canvas>(root, "MainCanvas");
        MainMenu mainMenu = mainCanvas.gameObject.AddComponent<MainMenu>();
        mainMenu.startBtn = Child<Button>(mainCanvas.gameObject, "Start");
        mainMenu.tutBtn = Child<Button>(mainCanvas.gameObject, "Tutorial");
        mainMenu.exitBtn = Child<Button>(mainCanvas.gameObject, "Exit");
        Canvas loadCanvas = Child<Canvas>(root, "LoadCanvas");
        loadCanvas.gameObject.AddComponent<Loading>();
        Canvas pauseCanvas = Child<Canvas>(root, "PauseCanvas");
        Pause pause = pauseCanvas.gameObject.AddComponent<Pause>();
        pause.resumeBtn = Child<Button>(pauseCanvas.gameObject, "Resume");
        pause.restartBtn = Child<Button>(pauseCanvas.gameObject, "Restart");
        pause.menuBtn = Child<Button>(pauseCanvas.gameObject, "Menu");
        Canvas deathCanvas = Child<Canvas>(root, "DeathCanvas");
        DeathUI death = deathCanvas.gameObject.AddComponent<DeathUI>();
        death.restartBtn = Child<Button>(deathCanvas.gameObject, "Restart");
        death.menuBtn = Child<Button>(deathCanvas.gameObject, "Menu");
        Canvas clearCanvas = Child<Canvas>(root, "ClearCanvas");
        Clear clear = clearCanvas.gameObject.AddComponent<Clear>();
        clear.restartBtn = Child<Button>(clearCanvas.gameObject, "Restart");
        clear.menuBtn = Child<Button>(clearCanvas.gameObject, "Menu");

        // Added after the canvases' scripts, so those start and hook up their buttons before
        // the machine's Start hides the canvases.
        GameStateMachine machine = root.AddComponent<GameStateMachine>();
        machine.currentState = GameStateMachine.GameState.MainMenu;
        machine.mainCanvas = mainCanvas;
        machine.loadCanvas = loadCanvas;
        machine.pauseCanvas = pauseCanvas;
        machine.deathCanvas = deathCanvas;
        machine.clearCanvas = clearCanvas;

        UIManager ui = new GameObject("UI").AddComponent<UIManager>();
        ui.mainMenuCanvas = mainCanvas;
        ui.loadingCanvas = loadCanvas;
        ui.pauseMenuCanvas = pauseCanvas;
        ui.gameOverCanvas = deathCanvas;
        ui.clearCanvas = clearCanvas;
    }

    // Ground runs from x -5 to 15, the disappearing platform bridges a pit to x 18, and lower
    // ground goes on with the spinner; the clear flag stands at flagX. Off the left edge is the void.
    private static void BuildLevel(float flagX)
    {
        Canvas hud = Child<Canvas>(null, "HUD");
        hud.gameObject.AddComponent<GameUI>();
        Child<Text>(hud.gameObject, "Lives");

        Box("Ground", new Vector3(5f, -0.5f, 0f), new Vector3(20f, 1f, 2f)).gameObject.layer = GroundLayer;
        Box("PitFloor", new Vector3(16.5f, -3f, 0f), new Vector3(3f, 1f, 2f)).gameObject.layer = GroundLayer;
        Box("LowerGround", new Vector3(29f, -0.6f, 0f), new Vector3(22f, 1f, 2f)).gameObject.layer = GroundLayer;
        BoxCollider voidBox = Box("Void", new Vector3(0f, -8f, 0f), new Vector3(300f, 1f, 10f));
        voidBox.isTrigger = true;
        voidBox.tag = "Void";

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0f, 0.5f, 0f);
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>();
        player.AddComponent<PlayerManager>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.moveSpeed = 7f;
        movement.airSpeed = 0.5f;
        movement.groundDrag = 5f;
        movement.jumpForce = 6f;
        movement.jumpCooldown = 0.25f;
        movement.groundLayer = 1 << GroundLayer;
        player.AddComponent<PlayerHealth>();
        Transform pivot = Child<Transform>(player, "PlayerPivot");
        GameObject ball = Child<MeshRenderer>(pivot.gameObject, "Player").gameObject;
        ball.AddComponent<TrailRenderer>();
        ball.AddComponent<PlayerAnimation>().pivot = pivot;

        BuildPlatform(new Vector3(16.5f, -0.325f, 0f));

        GameObject spinner = new GameObject("Spinner") { tag = "DamageSource1" };
        spinner.transform.position = new Vector3(24f, -0.1f, 0f);
        GameObject spinnerBall = new GameObject("SpinnerBall");
        spinnerBall.transform.position = spinner.transform.position;
        spinnerBall.AddComponent<MeshRenderer>();
        spinner.AddComponent<SpinnerControls>().ballPrefab = spinnerBall;

        BoxCollider flag = Box("Flag", new Vector3(flagX, 1f, 0f), new Vector3(1f, 2f, 2f));
        flag.isTrigger = true;
        flag.gameObject.AddComponent<ClearFlag>();

        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0f, 3f, -10f);
        camera.AddComponent<CameraMove>().cameraPosition = player.transform;
    }

    // The trigger on the root and the outer cube are sized as MaintainSpacing leaves them in the
    // editor for ScaleInner's factors.
    private static void BuildPlatform(Vector3 position)
    {
        GameObject platform = new GameObject("Platform");
        platform.transform.position = position;
        BoxCollider trigger = platform.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(3f, 0.7f, 1.2f);
        Transform inner = Child<MeshRenderer>(platform, "InnerCube").transform;
        inner.localScale = new Vector3(3f, 0.5f, 1f);
        BoxCollider outer = Child<BoxCollider>(platform, "OuterCube");
        outer.transform.localScale = new Vector3(3.05f, 0.55f, 1.05f);
        outer.gameObject.layer = GroundLayer;
        Material material = outer.gameObject.AddComponent<MeshRenderer>().material;
        material.color = new Color(0.2f, 0.6f, 1f);
        material.SetColor("_EmissionColor", new Color(0f, 0.5f, 1f));
        outer.gameObject.AddComponent<Inner>();

        ScaleInner scaleInner = platform.AddComponent<ScaleInner>();
        scaleInner.scaleXFactor = 3f;
        scaleInner.scaleYFactor = 0.5f;
        scaleInner.childObject = inner;
        MaintainSpacing spacing = platform.AddComponent<MaintainSpacing>();
        spacing.smallCube = inner.gameObject;
        spacing.largeCube = outer.gameObject;
        DisappearingPlatform disappearing = platform.AddComponent<DisappearingPlatform>();
        disappearing.innerObject = inner;
        disappearing.outerObject = outer.transform;
        disappearing.canDisappear = true;
    }

    private static BoxCollider Box(string name, Vector3 position, Vector3 scale)
    {
        BoxCollider box = new GameObject(name).AddComponent<BoxCollider>();
        box.transform.position = position;
        box.transform.localScale = scale;
        return box;
    }

    private static T Child<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent?.transform;
        child.transform.localPosition = default;
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }
}
