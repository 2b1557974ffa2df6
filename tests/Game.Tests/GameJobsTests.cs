/*
 * Plays the example's scenes as a player would and checks the results in scene names, PlayerPrefs,
 * sprites, time scale and car state. Clicks go through Program.Execute, gaze through
 * TestScene.Gaze, and time passes through TestScene.Frames or real sleeps for dwell timing. The
 * private helpers at the end look objects up with GameObject.Find, which returns only active
 * objects. So a null result means the object is hidden or gone, and the helpers that call
 * GetComponent throw if the object is missing.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

/// <summary>
/// The game's jobs through the example's scenes, clicked and gazed at as a player would.
/// </summary>
public class GameJobsTests
{
    [Fact]
    public void MainMenuLeadsThroughPlayersAndInputsToALevel()
    {
        TestScene.Start("MainScene");
        TestScene.Frames(1);
        // The menu runs paused at time scale 0, and the level started at the end must set it back
        // to 1.
        Assert.Equal(0f, Time.timeScale);
        Click("StartButton");
        // The Start button is hidden once clicked, so Find no longer returns it.
        Assert.Null(GameObject.Find("StartButton"));
        Click("PlayerBackButton");
        Click("StartButton");
        Click("MultiplayerButton");
        Click("Player1Button");
        // Back and in again, player 1 is on eye tracking once more, and the buttons show it.
        Click("InputBackButton");
        Click("MultiplayerButton");
        // Back on the player screen, player 1's button shows the plain sprite again.
        Assert.Equal("InputMethodButton1", Sprite("Player1Button"));
        Click("Player1Button");
        // The reversed sprite marks the button that was toggled, and the keyboard icon shows
        // player 1's new input.
        Assert.Equal("ReversedInputMethodButton1", Sprite("Player1Button"));
        Assert.Equal("InputMethodButton1", Sprite("Player2Button"));
        Assert.Equal("KeyboardIcon_white", GameObject.Find("Player1Button").transform.Find("Image2").GetComponent<Image>().sprite.name);
        Click("ContinueButton");
        Click("LevelBackButton");
        Click("ContinueButton");
        Click("HardLevelButton");
        TestScene.Frames(1);

        Assert.Equal("HardLevelScene", SceneManager.GetActiveScene().name);
        // The choices are stored as the PlayerInput values cast to int.
        Assert.Equal((int)PlayerInput.Keyboard, PlayerPrefs.GetInt("Player1Input"));
        Assert.Equal((int)PlayerInput.EyeTracking, PlayerPrefs.GetInt("Player2Input"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SettingsAreStoredShownAndAppliedToTheCars()
    {
        TestScene.Start("MainScene");
        Click("SettingsButton");
        Click("GazePointButton");
        Click("SpeedUnitButton");
        Click("Player2RedButton");
        // A single click each turns the gaze point off, switches speed to mph and picks red for
        // player 2.
        Assert.Equal("Off", PlayerPrefs.GetString("GazePoint"));
        Assert.Null(GameObject.Find("GazePointVisualizer"));
        Assert.Equal("SmallToggleButton1", Sprite("GazePointButton"));
        Assert.Equal("mph", PlayerPrefs.GetString("SpeedUnit"));
        Assert.Equal("ReversedSmallToggleButton1", Sprite("SpeedUnitButton"));
        Assert.Equal("RedColorButton4", Sprite("Player2RedButton"));
        Assert.Equal("WhiteColorButton1", Sprite("Player2WhiteButton"));

        Click("SettingsBackButton");
        StartLevel(true);
        // The colour reaches every part of player 2's car, the mudguards too, while player 1 keeps
        // the default black.
        Assert.Equal("SkyCarBodyRed", GameObject.Find("SkyCarMudGuardFrontLeftPlayer2").GetComponent<Renderer>().material.name);
        Assert.Equal("SkyCarBodyBlack", GameObject.Find("SkyCarBodyPlayer1").GetComponent<Renderer>().material.name);
        Click("MenuButton");
        Click("SettingsButton");
        Click("SpeedUnitButton");
        Assert.Equal("kph", PlayerPrefs.GetString("SpeedUnit"));
        // Both cars have a 50 m/s top speed. In kph that is 50 × 3.6 = 180, and switching back to
        // mph gives 50 × 2.23693629 ≈ 111.85.
        Assert.Equal(180f, GameObject.Find("Player2").GetComponent<CarController>().MaxSpeed, 3);
        Click("SpeedUnitButton");
        Assert.Equal(50f * 2.23693629f, GameObject.Find("Player1").GetComponent<CarController>().MaxSpeed, 3);
    }

    [Fact]
    public void GazeButtonsClickByDwell()
    {
        TestScene.Start("MainScene");
        TestScene.Frames(1);
        // The gaze goes to the centre of the Start button, and after one frame the button shows
        // its gazed sprite.
        LookAt("StartButton");
        TestScene.Frames(1);
        Assert.Equal("Button2", Sprite("StartButton"));
        // After 1 s the button has not fired yet, and after a further 0.6 s it has. So the dwell
        // time lies between those two points.
        Thread.Sleep(1000);
        TestScene.Frames(1);
        Assert.NotNull(GameObject.Find("StartButton"));
        Thread.Sleep(600);
        TestScene.Frames(1);
        Assert.NotNull(GameObject.Find("SinglePlayerButton"));
        Assert.Null(GameObject.Find("StartButton"));

        // Clearing the gaze keeps it from dwelling on buttons in the menus that follow.
        TestScene.Gaze(null);
        Click("SinglePlayerButton");
        Click("VerySimpleLevelButton");
        TestScene.Frames(1);
        // One player: the 300x60 pause button sits 10 px in from the bottom-right corner.
        TestScene.Gaze(new Vector2(Screen.width - 10 - 150, Screen.height - 10 - 30));
        // Two frames on the pause button leave the game running, while 350 ms of dwell pauses it.
        TestScene.Frames(2);
        Assert.Equal(1f, Time.timeScale);
        Thread.Sleep(350);
        TestScene.Frames(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("MenuPanel"));
        // Resumed while the gaze stays on it, the pause button doesn't open the menu again.
        Click("ResumeButton");
        TestScene.Frames(2);
        Assert.Equal(1f, Time.timeScale);

        // A duel: it sits 10 px above the bottom centre, between the two halves.
        TestScene.Start("MainScene");
        StartLevel(true, "NormalLevelButton");
        TestScene.Gaze(new Vector2(Screen.width / 2f, Screen.height - 10 - 30));
        TestScene.Frames(2);
        Thread.Sleep(350);
        TestScene.Frames(1);
        Assert.Equal(0f, Time.timeScale);
        // Pausing also mutes the audio.
        Assert.Equal(0f, AudioListener.volume);
        Assert.NotNull(GameObject.Find("ResumeButton"));
    }

    [Fact]
    public void LevelIsSetUpForOnePlayerOrADuel()
    {
        TestScene.Start("MainScene");
        StartLevel(false);
        // A single player drives with both inputs, and the camera fills the screen.
        Assert.Equal(PlayerInput.Both, Car("Player1").PlayerInput);
        Assert.Equal(CameraPosition.Stretch, Car("Player1").CameraPosition);
        Assert.Equal(new Rect(0, 0, 1, 1), GameObject.Find("Player1Camera").GetComponent<Camera>().rect);
        Assert.Null(GameObject.Find("Player2"));
        Assert.Null(GameObject.Find("Player2LevelInfo"));

        TestScene.Start("MainScene");
        StartLevel(true);
        Assert.Equal(PlayerInput.EyeTracking, Car("Player1").PlayerInput);
        Assert.Equal(CameraPosition.Left, Car("Player1").CameraPosition);
        Assert.Equal(PlayerInput.Keyboard, Car("Player2").PlayerInput);
        Assert.Equal(CameraPosition.Right, Car("Player2").CameraPosition);
        // In a duel player 2's camera takes the right half of the viewport.
        Assert.Equal(new Rect(0.5f, 0, 0.5f, 1), GameObject.Find("Player2Camera").GetComponent<Camera>().rect);
    }

    [Fact]
    public void GazeAndKeyboardDriveTheCars()
    {
        TestScene.Start("MainScene");
        StartLevel(false);
        var car = GameObject.Find("Player1").GetComponent<CarController>();
        // A gaze high in the centre accelerates the car.
        TestScene.Gaze(new Vector2(640, 150));
        TestScene.Frames(25);
        var speed = car.CurrentSpeed;
        Assert.True(speed > 0);
        // A gaze in the middle of the screen pulls the handbrake.
        TestScene.Gaze(new Vector2(640, 360));
        TestScene.Frames(5);
        Assert.True(car.CurrentSpeed < speed, "the handbrake in the centre slows the car");
        // A gaze far to the left steers hard left, giving a negative steer angle.
        TestScene.Gaze(new Vector2(100, 150));
        TestScene.Frames(3);
        Assert.True(car.CurrentSteerAngle < -10);
        // A full reverse on the keyboard axis shows as brake input 1.
        Input.SetAxis("Vertical", -1);
        TestScene.Frames(1);
        Assert.Equal(1f, car.BrakeInput);

        TestScene.Start("MainScene");
        StartLevel(true);
        var eyes = GameObject.Find("Player1").GetComponent<CarController>();
        var keys = GameObject.Find("Player2").GetComponent<CarController>();
        // The gaze sits in the left half, player 1's view. The keyboard axis steers only player 2,
        // which turns the full 25 degrees but has no throttle and stays still.
        TestScene.Gaze(new Vector2(320, 150));
        Input.SetAxis("Horizontal", 1);
        TestScene.Frames(10);
        Assert.True(eyes.CurrentSpeed > 0);
        Assert.True(eyes.CurrentSteerAngle < 5);
        Assert.Equal(25f, keys.CurrentSteerAngle);
        Assert.Equal(0f, keys.CurrentSpeed);

        // At a new resolution the gaze areas follow the screen: the window stays 1280x720, so this
        // gaze is at (1500, 150) of the 1920x1080 screen, in the upper band.
        TestScene.Start("MainScene");
        StartLevel(false);
        Screen.SetResolution(1920, 1080, true);
        try
        {
            TestScene.Gaze(new Vector2(1000, 100));
            TestScene.Frames(10);
            Assert.True(GameObject.Find("Player1").GetComponent<CarController>().CurrentSpeed > 0);
        }
        finally
        {
            // Restores the normal resolution even if an assertion fails, so later tests get the
            // 1280x720 screen.
            Screen.SetResolution(1280, 720, true);
        }
    }

    [Fact]
    public void SinglePlayerWinStoresTheRecordAndShowsTheScoreboard()
    {
        TestScene.Start("MainScene");
        // The seeded record is 1.5 s. At 50 frames a second, the 110 frames before the hits take
        // about 2.2 s, so the new time ranks second.
        PlayerPrefs.SetFloat("VerySimpleLevelSceneTime1", 1.5f);
        StartLevel(false);
        TestScene.Frames(110);
        Program.Execute("hit Player1");
        // One of three hits is counted, and the car plays its sound.
        Assert.Equal("1/3", Car("Player1").ScoreText.text);
        Assert.True(Car("Player1").GetComponent<AudioSource>().isPlaying);
        Program.Execute("hit Player1");
        Program.Execute("hit Player1");
        Assert.Equal("Good Job!", Car("Player1").WinText.text);
        Assert.NotNull(GameObject.Find("Player1Win"));
        var time = PlayerPrefs.GetFloat("CompletedTime");
        // The completed time is stored both as the last result and in the second record slot.
        Assert.Equal(time, PlayerPrefs.GetFloat("VerySimpleLevelSceneTime2"));

        // About three seconds after the win the scoreboard loads and shows 2.2 s as "00:02", with
        // the new row in the highlight colour.
        TestScene.Frames(151);
        Assert.Equal("ScoreboardScene", SceneManager.GetActiveScene().name);
        Assert.Equal("00:02", Text("Score2").text);
        Assert.Equal(new Color(1f, 0.325f, 0.051f, 0.588f), Text("Score2").color);
        Assert.Equal(Color.black, Text("Score1").color);
    }

    [Fact]
    public void DuelNamesTheWinnerAndReturnsToTheMainMenu()
    {
        TestScene.Start("MainScene");
        StartLevel(true);
        Program.Execute("hit Player1");
        Program.Execute("hit Player2");
        // In this duel, two hits for player 1 against one for player 2 already name the winner.
        Program.Execute("hit Player1");
        Assert.Equal("Player 1 wins!", Car("Player1").WinText.text);
        // After a duel the same wait leads to the main menu rather than the scoreboard.
        TestScene.Frames(151);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ScoreboardListsTheTopTimesAndRestartsOrQuits()
    {
        // Started on its own, the scoreboard moves on to the main menu after one frame.
        TestScene.Start("ScoreboardScene");
        TestScene.Frames(1);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);

        TestScene.Start("MainScene");
        PlayerPrefs.SetString("CompletedLevel", "SimpleLevelScene");
        PlayerPrefs.SetFloat("CompletedTime", 65.5f);
        PlayerPrefs.SetFloat("SimpleLevelSceneTime1", 30f);
        // float.MaxValue is stored in slot 2. The expected rows are 30 s, then 65.5 s shown as
        // "01:05" with the fraction dropped, then an empty row.
        PlayerPrefs.SetFloat("SimpleLevelSceneTime2", float.MaxValue);
        PlayerPrefs.SetFloat("SimpleLevelSceneTime3", 65.5f);
        // Loads the scoreboard directly, so it reads the prefs set just above.
        Engine.LoadFirstScene("ScoreboardScene");
        Assert.Equal(new[] { "00:30", "01:05", "" }, new[] { Text("Score1").text, Text("Score2").text, Text("Score3").text });
        Assert.NotEqual(Color.black, Text("ScoreNumber2").color);
        Assert.Equal(new Vector2(-4, -78), GameObject.Find("ScoreLabel2").GetComponent<RectTransform>().anchoredPosition);

        Click("RestartButton");
        TestScene.Frames(1);
        // Restart opens the level named in CompletedLevel.
        Assert.Equal("SimpleLevelScene", SceneManager.GetActiveScene().name);
        Engine.LoadFirstScene("ScoreboardScene");
        Click("QuitButton");
        TestScene.Frames(1);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PauseMenuStopsTheGameAndOffersItsActions()
    {
        TestScene.Start("MainScene");
        StartLevel(false);
        // The pause menu stops time and mutes the audio, and Resume restores both.
        Click("MenuButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        Click("ResumeButton");
        Assert.Null(GameObject.Find("MenuPanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);

        Click("MenuButton");
        Click("SettingsButton");
        Assert.NotNull(GameObject.Find("Player1ColorPicker"));
        Click("Player1BlueButton");
        // The colour change reaches the paused car at once.
        Assert.Equal("SkyCarBodyBlue", GameObject.Find("SkyCarSuspensionFrontRightPlayer1").GetComponent<Renderer>().material.name);
        Click("SettingsOkButton");
        // Restart reloads the level and runs it at normal speed again.
        Click("RestartButton");
        TestScene.Frames(1);
        Assert.Equal("VerySimpleLevelScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Click("MenuButton");
        Click("QuitButton");
        TestScene.Frames(1);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);

        // The bonus level offers no colour picker, and its car body is expected to have no
        // material.
        StartLevel(false, "BonusLevelButton");
        Click("MenuButton");
        Click("SettingsButton");
        Assert.Null(GameObject.Find("Player1ColorPicker"));
        Assert.Null(GameObject.Find("SkyCarBodyPlayer1").GetComponent<Renderer>().material);
    }

    [Fact]
    public void VisualizerDrawsTheGazePointWhileTheSettingIsOn()
    {
        TestScene.Start("MainScene");
        TestScene.Gaze(new Vector2(100, 200));
        TestScene.Frames(1);
        // The visualizer draws one 40x40 box centred on the gaze: (100 - 20, 200 - 20).
        Assert.Equal(new[] { new Rect(80, 180, 40, 40) }, Engine.Boxes);
        Click("SettingsButton");
        Click("GazePointButton");
        TestScene.Frames(1);
        // With the setting off, no box is drawn.
        Assert.Empty(Engine.Boxes);
    }

    /// <summary>
    /// Clicks from the main menu into a level. A duel needs the extra Continue on the input screen,
    /// and the final frame lets the level load.
    /// </summary>
    private static void StartLevel(bool duel, string level = "VerySimpleLevelButton")
    {
        Click("StartButton");
        Click(duel ? "MultiplayerButton" : "SinglePlayerButton");
        if (duel)
        {
            Click("ContinueButton");
        }

        Click(level);
        TestScene.Frames(1);
    }

    private static void Click(string button)
    {
        Program.Execute("click " + button);
    }

    private static void LookAt(string button)
    {
        // Uses the same screen rect that DwellButton checks, so the gaze lands where the button
        // detects it.
        TestScene.Gaze(DwellButton.GetScreenRect(GameObject.Find(button).GetComponent<RectTransform>()).center);
    }

    private static string Sprite(string button)
    {
        // Returns the name of the sprite on the button's image, which the tests use to check a
        // button's state.
        return GameObject.Find(button).GetComponent<Button>().image.sprite.name;
    }

    private static Text Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>();
    }

    private static CarUserControl Car(string name)
    {
        return GameObject.Find(name).GetComponent<CarUserControl>();
    }
}
