/*
 * Builds each scene in code when the Engine loads it by name. Menu buttons get the actions of a
 * MenuController, GameMenuController or ScoreboardController as their click listeners. Each level
 * scene gets two players and a given number of colliders tagged Cubes. The small helpers create
 * panels, labels and buttons, and place them at fixed screen positions.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// The scenes the scripts load by name, with only the objects and components that the scripts
/// look up by name or hold in their fields. UI positions are screen pixels with y up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The number passed to Level is the cube count. For example, HardLevelScene builds 12 cubes
    /// and sets CubesAmount to 12 on both cars.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("MainScene", MainScene);
        Engine.RegisterScene("VerySimpleLevelScene", () => Level(3));
        Engine.RegisterScene("SimpleLevelScene", () => Level(5));
        Engine.RegisterScene("NormalLevelScene", () => Level(8));
        Engine.RegisterScene("HardLevelScene", () => Level(12));
        Engine.RegisterScene("ChristmasLevelScene", () => Level(6));
        Engine.RegisterScene("ScoreboardScene", Scoreboard);
    }

    private static void MainScene()
    {
        // The controller must exist first, because its methods are bound as the listeners of the
        // buttons below.
        var menu = new GameObject("Menu").AddComponent<MenuController>();
        var main = Panel("MainContainer", null);
        // Buttons stacks these three at y 640, 560 and 480, all at x 640.
        Buttons(main, Button("StartButton", menu.StartAction), Button("SettingsButton", menu.SettingsAction), Button("ExitButton", menu.ExitAction));
        var players = Panel("PlayerContainer", null);
        Buttons(players, Button("SinglePlayerButton", menu.SinglePlayerAction), Button("MultiplayerButton", menu.MultiplayerAction), Button("PlayerBackButton", menu.BackAction));
        var inputs = Panel("InputContainer", null);
        // Player 2's input button uses the reversed sprite variant.
        Buttons(inputs, InputButton("Player1Button", "InputMethodButton1", menu.Player1InputAction), InputButton("Player2Button", "ReversedInputMethodButton1", menu.Player2InputAction),
            Button("ContinueButton", menu.InputContinueAction), Button("InputBackButton", menu.BackAction));
        var levels = Panel("LevelContainer", null);
        Buttons(levels, Button("VerySimpleLevelButton", menu.VerySimpleLevelAction), Button("SimpleLevelButton", menu.SimpleLevelAction), Button("NormalLevelButton", menu.NormalLevelAction),
            Button("HardLevelButton", menu.HardLevelAction), Button("BonusLevelButton", menu.BonusLevelAction), Button("LevelBackButton", menu.BackAction));
        var settings = Panel("SettingsContainer", null);
        Buttons(settings, ToggleButton("GazePointButton", menu.GazePointAction), ToggleButton("SpeedUnitButton", menu.SpeedUnitAction));
        // The colour rows sit at y 340 for player 1 and y 240 for player 2, with buttons at x 460,
        // 580, 700 and 820.
        ColorButtons(settings, 1, menu.BlackColorPlayer1Action, menu.WhiteColorPlayer1Action, menu.RedColorPlayer1Action, menu.BlueColorPlayer1Action);
        ColorButtons(settings, 2, menu.BlackColorPlayer2Action, menu.WhiteColorPlayer2Action, menu.RedColorPlayer2Action, menu.BlueColorPlayer2Action);
        // The back button sits alone at y 160, below both colour rows.
        Place(Button("SettingsBackButton", menu.BackAction).transform, settings, 640, 160);
        new GameObject("GazePointVisualizer").AddComponent<GazePointVisualizer>();
    }

    private static void Level(int cubes)
    {
        new GameObject("PlayerAmount").AddComponent<PlayerAmountController>();
        var gameMenu = new GameObject("GameMenu").AddComponent<GameMenuController>();
        // Uses MenuButton as its gaze script in place of the DwellButton the other buttons get.
        var menuButton = Button("MenuButton", gameMenu.OpenMenu, gazeScript: typeof(MenuButton));
        Label("Text", menuButton.transform);

        var panel = Panel("MenuPanel", null);
        // Both containers hang under MenuPanel, so their state keys and paths differ from the main
        // menu's.
        var main = Panel("MainContainer", panel);
        Buttons(main, Button("ResumeButton", gameMenu.ResumeAction), Button("RestartButton", gameMenu.RestartAction), Button("SettingsButton", gameMenu.SettingsAction), Button("QuitButton", gameMenu.QuitAction));
        var settings = Panel("SettingsContainer", panel);
        Buttons(settings, ToggleButton("GazePointButton", gameMenu.GazePointAction), ToggleButton("SpeedUnitButton", gameMenu.SpeedUnitAction));
        Label("Player1ColorSetting", settings);
        // Each colour row sits in its own picker panel under the settings container, beside that
        // player's label.
        ColorButtons(Panel("Player1ColorPicker", settings), 1, gameMenu.BlackColorPlayer1Action, gameMenu.WhiteColorPlayer1Action, gameMenu.RedColorPlayer1Action, gameMenu.BlueColorPlayer1Action);
        Label("Player2ColorSetting", settings);
        ColorButtons(Panel("Player2ColorPicker", settings), 2, gameMenu.BlackColorPlayer2Action, gameMenu.WhiteColorPlayer2Action, gameMenu.RedColorPlayer2Action, gameMenu.BlueColorPlayer2Action);
        Place(Button("SettingsOkButton", gameMenu.BackAction).transform, settings, 640, 160);

        // Both players are built in every level scene.
        Player("Player1", cubes);
        Player("Player2", cubes);
        for (var i = 1; i <= cubes; i++)
        {
            // Bare colliders tagged Cubes, named Cube1 up to the cube count; the hit command sends
            // the first one found.
            new GameObject("Cube" + i, typeof(Collider)) { tag = "Cubes" };
        }

        new GameObject("GazePointVisualizer").AddComponent<GazePointVisualizer>();
    }

    private static void Player(string player, int cubes)
    {
        new GameObject(player + "Camera", typeof(Camera));
        var info = Panel(player + "LevelInfo", null);
        var car = new GameObject(player, typeof(AudioSource)).AddComponent<CarUserControl>();
        // The score, timer and win labels are handed to the car through its fields rather than
        // looked up.
        car.ScoreText = Label(player + "Score", info);
        car.TimerText = Label(player + "Timer", info);
        car.WinText = Label(player + "Win", info);
        car.CubesAmount = cubes;
        foreach (var part in new[] { "SkyCarBody", "SkyCarMudGuardFrontLeft", "SkyCarMudGuardFrontRight", "SkyCarSuspensionFrontLeft", "SkyCarSuspensionFrontRight", "SkyCarComponents" })
        {
            // Six renderers per car, named part plus player, for example SkyCarBodyPlayer1, each a
            // child of the car. The material state lines follow them.
            new GameObject(part + player, typeof(Renderer)).transform.SetParent(car.transform);
        }
    }

    private static void Scoreboard()
    {
        var scoreboard = new GameObject("Scoreboard").AddComponent<ScoreboardController>();
        var board = Panel("ScoreContainer", null);
        for (var i = 1; i <= 10; i++)
        {
            // Each of the ten rows holds a number label reading, for example, "3.", and an empty
            // Score label.
            var label = new GameObject("ScoreLabel" + i, typeof(RectTransform)).transform;
            label.SetParent(board);
            Label("ScoreNumber" + i, label).text = i + ".";
            Label("Score" + i, label);
        }

        // Restart and Quit sit side by side at y 100, at x 480 and 800, at the scene root.
        Place(Button("RestartButton", scoreboard.RestartAction).transform, null, 480, 100);
        Place(Button("QuitButton", scoreboard.QuitAction).transform, null, 800, 100);
    }

    private static Transform Panel(string name, Transform parent)
    {
        // The RectTransform makes the panel a UI object; a null parent puts it at the scene root.
        var panel = new GameObject(name, typeof(RectTransform)).transform;
        panel.SetParent(parent);
        return panel;
    }

    private static Text Label(string name, Transform parent)
    {
        var label = new GameObject(name, typeof(RectTransform)).AddComponent<Text>();
        label.transform.SetParent(parent);
        return label;
    }

    /// <summary>A 300x60 button with its action as its listener, clicked by gaze through its gaze script.</summary>
    private static Button Button(string name, UnityAction action, string sprite = "Button1", System.Type gazeScript = null)
    {
        // Every button gets an Image and a gaze script component: DwellButton unless one is passed
        // in.
        var button = new GameObject(name, typeof(RectTransform), typeof(Image), gazeScript ?? typeof(DwellButton)).AddComponent<Button>();
        ((RectTransform)button.transform).sizeDelta = new Vector2(300, 60);
        // Loads the sprite from "Sprites/Buttons/" plus its name. A missing sprite leaves it null,
        // which State shows as "none".
        button.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/" + sprite);
        button.onClick.AddListener(action);
        return button;
    }

    private static Button ToggleButton(string name, UnityAction action)
    {
        // A toggle is a small toggle-sprite button carrying two child labels, Text1 and Text2.
        var button = Button(name, action, "SmallToggleButton1");
        Label("Text1", button.transform);
        Label("Text2", button.transform);
        return button;
    }

    private static Button InputButton(string name, string sprite, UnityAction action)
    {
        var button = Button(name, action, sprite);
        Label("Text1", button.transform);
        Label("Text2", button.transform);
        new GameObject("Image1", typeof(RectTransform), typeof(Image)).transform.SetParent(button.transform);
        new GameObject("Image2", typeof(RectTransform), typeof(Image)).transform.SetParent(button.transform);
        return button;
    }

    /// <summary>A player's row of colour buttons, 80 pixels square, player 1 above player 2.</summary>
    private static void ColorButtons(Transform parent, int player, params UnityAction[] actions)
    {
        var colors = new[] { "Black", "White", "Red", "Blue" };
        for (var i = 0; i < 4; i++)
        {
            // For example, player 2 with index 2 gives Player2RedButton, with the RedColorButton1
            // sprite, at (700, 240).
            var button = Button("Player" + player + colors[i] + "Button", actions[i], colors[i] + "ColorButton1");
            ((RectTransform)button.transform).sizeDelta = new Vector2(80, 80);
            Place(button.transform, parent, 460 + i * 120, 440 - player * 100);
        }
    }

    /// <summary>Places the buttons in a column down the middle of the screen.</summary>
    private static void Buttons(Transform parent, params Button[] buttons)
    {
        for (var i = 0; i < buttons.Length; i++)
        {
            // Buttons are spaced 80 pixels apart from y 640 down. Six buttons, as in the level
            // list, end at y 240.
            Place(buttons[i].transform, parent, 640, 640 - i * 80);
        }
    }

    private static void Place(Transform transform, Transform parent, float x, float y)
    {
        transform.SetParent(parent);
        // The position is set after parenting and is a world position, so the parent's placement
        // does not shift it.
        transform.position = new Vector3(x, y);
    }
}
