/*
 * Runs a Unity menu that finds its panels and buttons by scene object name in Awake, restores
 * saved settings from PlayerPrefs, and moves between panels with a stack whose top entry is the
 * visible panel. The public no-argument action methods react to button presses. The two players'
 * input choices live in fields until a level starts. Gaze point, speed unit and the two car
 * colours are written to PlayerPrefs at once and shown on the buttons through sprites and text
 * colours. Start pauses game time. StartLevel saves the input choices, hides the menu, restores
 * time and loads a scene.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Every Update* method writes to button fields, so the buttons must be found before any settings
/// are applied; Awake keeps that order.
/// </summary>
public class MenuController : MonoBehaviour {

    /// <summary>
    /// Fetched in Awake. The four toggle handlers use it to unregister each button's interactor and
    /// create it again under the button's name.
    /// </summary>
    private EyeXHost _eyeXHost;

    /// <summary>
    /// Each input button has children named Text1/Image1 and Text2/Image2, looked up by name in
    /// UpdatePlayer1Input and UpdatePlayer2Input; renaming them in the scene breaks those lookups.
    /// </summary>
    private Button _player1InputButton;
    private Button _player2InputButton;
    /// <summary>
    /// Each toggle has Text1 and Text2 children. The active option is drawn in white and the
    /// inactive one in 0.7 grey.
    /// </summary>
    private Button _gazePointButton;
    private Button _speedUnitButton;
    /// <summary>
    /// For each player, the selected colour button shows its "...ColorButton4" sprite and the other
    /// three show "...ColorButton1".
    /// </summary>
    private Button _player1BlackButton;
    private Button _player1WhiteButton;
    private Button _player1RedButton;
    private Button _player1BlueButton;
    private Button _player2BlackButton;
    private Button _player2WhiteButton;
    private Button _player2RedButton;
    private Button _player2BlueButton;

    /// <summary>
    /// Looked up by name in InitializeMenus while still active, then hidden in Awake except the
    /// main container.
    /// </summary>
    private GameObject _mainContainer;
    private GameObject _playerContainer;
    private GameObject _inputContainer;
    private GameObject _levelContainer;
    private GameObject _settingsContainer;

    /// <summary>
    /// The top entry is the panel on screen. After InitializeMenus the bottom entry is the main
    /// container. MenuForward pushes, MenuBack pops, and StartLevel empties the stack.
    /// </summary>
    private readonly Stack<GameObject> _menuContainers = new Stack<GameObject>();

    /// <summary>
    /// Can be null when no active object with this name exists; ChangeGazePoint checks for that
    /// before toggling it.
    /// </summary>
    private GameObject _gazePointVisualizer;

    /// <summary>
    /// Both players start as Both. Single player keeps Both, while multiplayer and the input
    /// toggles always give one player EyeTracking and the other Keyboard.
    /// </summary>
    private PlayerInput _player1Input = PlayerInput.Both;
    private PlayerInput _player2Input = PlayerInput.Both;

    /// <summary>
    /// The containers are found before they are deactivated, because GameObject.Find only returns
    /// active objects. Settings are applied last because they write to the buttons found just
    /// before.
    /// </summary>
    public void Awake() {
        _eyeXHost = EyeXHost.GetInstance();

        InitializeMenus();
        InitializeButtons();

        // Hide all containers except the main menu
        _playerContainer.SetActive(false);
        _inputContainer.SetActive(false);
        _levelContainer.SetActive(false);
        _settingsContainer.SetActive(false);

        _gazePointVisualizer = GameObject.Find("GazePointVisualizer");

        // Initialize settings
        InitializeSettings();
    }

    /// <summary>
    /// Must run while all containers are active in the scene; a container that is inactive at that
    /// point comes back null and later SetActive calls throw.
    /// </summary>
    private void InitializeMenus() {
        _mainContainer = GameObject.Find("MainContainer");
        _playerContainer = GameObject.Find("PlayerContainer");
        _inputContainer = GameObject.Find("InputContainer");
        _levelContainer = GameObject.Find("LevelContainer");
        _settingsContainer = GameObject.Find("SettingsContainer");

        // The main container seeds the stack so that MenuForward always has a current panel to
        // Peek and hide.
        _menuContainers.Push(_mainContainer);
    }

    /// <summary>
    /// Any missing object name makes Find return null, and the following GetComponent call then
    /// throws, stopping Awake.
    /// </summary>
    private void InitializeButtons() {
        _player1InputButton = GameObject.Find("Player1Button").GetComponent<Button>();
        _player2InputButton = GameObject.Find("Player2Button").GetComponent<Button>();

        _gazePointButton = GameObject.Find("GazePointButton").GetComponent<Button>();
        _speedUnitButton = GameObject.Find("SpeedUnitButton").GetComponent<Button>();

        _player1BlackButton = GameObject.Find("Player1BlackButton").GetComponent<Button>();
        _player1WhiteButton = GameObject.Find("Player1WhiteButton").GetComponent<Button>();
        _player1RedButton = GameObject.Find("Player1RedButton").GetComponent<Button>();
        _player1BlueButton = GameObject.Find("Player1BlueButton").GetComponent<Button>();
        _player2BlackButton = GameObject.Find("Player2BlackButton").GetComponent<Button>();
        _player2WhiteButton = GameObject.Find("Player2WhiteButton").GetComponent<Button>();
        _player2RedButton = GameObject.Find("Player2RedButton").GetComponent<Button>();
        _player2BlueButton = GameObject.Find("Player2BlueButton").GetComponent<Button>();
    }

    /// <summary>
    /// Each of the four keys is handled the same way. If the key is absent, a default is written
    /// (On, kph, Black, White). Either way, the button visuals are refreshed from the value. One
    /// Save at the end flushes all defaults together.
    /// </summary>
    private void InitializeSettings() {
        // GazePoint
        if (!PlayerPrefs.HasKey("GazePoint")) {
            var gazePointSetting = "On";
            PlayerPrefs.SetString("GazePoint", gazePointSetting);
            UpdateGazePointSetting(gazePointSetting);
        } else {
            var gazePointSetting = PlayerPrefs.GetString("GazePoint");
            UpdateGazePointSetting(gazePointSetting);
        }

        // SpeedUnit
        if (!PlayerPrefs.HasKey("SpeedUnit")) {
            var speedType = "kph";
            PlayerPrefs.SetString("SpeedUnit", speedType);
            UpdateSpeedUnitSetting(speedType);
        } else {
            var speedType = PlayerPrefs.GetString("SpeedUnit");
            UpdateSpeedUnitSetting(speedType);
        }

        // Player1Color
        if (!PlayerPrefs.HasKey("Player1Color")) {
            var color = CarColor.Black;
            PlayerPrefs.SetString("Player1Color", color.ToString());
            UpdatePlayer1Color(color);
        } else {
            // Enum.Parse throws ArgumentException if the stored text is not a CarColor name, so
            // only values written via CarColor.ToString should be stored under this key.
            var color = (CarColor) Enum.Parse(typeof(CarColor), PlayerPrefs.GetString("Player1Color"));
            UpdatePlayer1Color(color);
        }

        // Player2Color
        if (!PlayerPrefs.HasKey("Player2Color")) {
            var color = CarColor.White;
            PlayerPrefs.SetString("Player2Color", color.ToString());
            UpdatePlayer2Color(color);
        } else {
            var color = (CarColor) Enum.Parse(typeof(CarColor), PlayerPrefs.GetString("Player2Color"));
            UpdatePlayer2Color(color);
        }

        // Also runs when nothing changed, since SettingsAction calls this method again only to
        // resynchronise the visuals.
        PlayerPrefs.Save();
    }

    void Start() {
        // A time scale of zero freezes time-driven movement behind the menu; StartLevel sets it
        // back to 1 before loading a level.
        Time.timeScale = 0;
    }

    /* START */
    public void StartAction() {
        MenuForward(_playerContainer);
    }

    /* SETTINGS */
    public void SettingsAction() {
        // The settings are re-read each time the panel opens, so the buttons reflect the stored
        // values even if they changed elsewhere.
        InitializeSettings();
        MenuForward(_settingsContainer);
    }

    /* EXIT */
    public void ExitAction() {
        // In the editor this does nothing. In a build the process is killed at once rather than
        // shut down through the application.
        if (!Application.isEditor) {
            Process.GetCurrentProcess().Kill();
        }
    }

    /* SINGLEPLAYER */
    public void SinglePlayerAction() {
        // Single player skips the input panel and goes straight to level selection.
        _player1Input = PlayerInput.Both;
        _player2Input = PlayerInput.Both;
        MenuForward(_levelContainer);
    }

    /* MULTIPLAYER */
    public void MultiplayerAction() {
        // Multiplayer defaults to player 1 on eye tracking and player 2 on keyboard. Calling the
        // update methods also repaints both input buttons before the input panel is shown.
        UpdatePlayer1Input(PlayerInput.EyeTracking);
        UpdatePlayer2Input(PlayerInput.Keyboard);
        MenuForward(_inputContainer);
    }

    /* INPUT */
    public void InputContinueAction() {
        MenuForward(_levelContainer);
    }

    /* VERY SIMPLE LEVEL */
    public void VerySimpleLevelAction() {
        // Each level action passes a scene name to StartLevel; SceneManager.LoadScene by name
        // needs that scene to be included in the build.
        StartLevel("VerySimpleLevelScene");
    }

    /* SIMPLE LEVEL */
    public void SimpleLevelAction() {
        StartLevel("SimpleLevelScene");
    }

    /* NORMAL LEVEL */
    public void NormalLevelAction() {
        StartLevel("NormalLevelScene");
    }

    /* HARD LEVEL */
    public void HardLevelAction() {
        StartLevel("HardLevelScene");
    }

    /* BONUS LEVEL */
    public void BonusLevelAction() {
        StartLevel("ChristmasLevelScene");
    }

    /* BACK */
    public void BackAction() {
        MenuBack();
    }

    /* PLAYER1INPUT */
    public void Player1InputAction() {
        // The button's interactor is removed and created again under the same name before the
        // state changes; each toggle handler in this class follows this pattern.
        _eyeXHost.UnregisterInteractor(_player1InputButton.name);
        DwellButton.CreateInteractor(_eyeXHost, _player1InputButton, _player1InputButton.name, 0);
        // Change input
        if (_player1Input == PlayerInput.EyeTracking) {
            UpdatePlayer1Input(PlayerInput.Keyboard);
            UpdatePlayer2Input(PlayerInput.EyeTracking);
        } else {
            UpdatePlayer1Input(PlayerInput.EyeTracking);
            UpdatePlayer2Input(PlayerInput.Keyboard);
        }
    }

    /// <summary>
    /// Stores the choice and repaints the button. Text1/Image1 stand for eye tracking and
    /// Text2/Image2 for keyboard. Any value other than EyeTracking, including Both, is drawn as
    /// keyboard active.
    /// </summary>
    private void UpdatePlayer1Input(PlayerInput input) {
        _player1Input = input;
        if (input == PlayerInput.EyeTracking) {
            _player1InputButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/InputMethodButton1");
            _player1InputButton.transform.Find("Text1").GetComponent<Text>().color = new Color(1, 1, 1);
            _player1InputButton.transform.Find("Text2").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
            _player1InputButton.transform.Find("Image1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/EyeIcon_white");
            _player1InputButton.transform.Find("Image2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/KeyboardIcon_lightgrey");
        } else {
            _player1InputButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/ReversedInputMethodButton1");
            _player1InputButton.transform.Find("Text1").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
            _player1InputButton.transform.Find("Text2").GetComponent<Text>().color = new Color(1, 1, 1);
            _player1InputButton.transform.Find("Image1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/EyeIcon_lightgrey");
            _player1InputButton.transform.Find("Image2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/KeyboardIcon_white");
        }
    }

    /* PLAYER2INPUT */
    public void Player2InputAction() {
        _eyeXHost.UnregisterInteractor(_player2InputButton.name);
        DwellButton.CreateInteractor(_eyeXHost, _player2InputButton, _player2InputButton.name, 0);
        // Change input
        if (_player2Input == PlayerInput.EyeTracking) {
            UpdatePlayer1Input(PlayerInput.EyeTracking);
            UpdatePlayer2Input(PlayerInput.Keyboard);
        } else {
            UpdatePlayer1Input(PlayerInput.Keyboard);
            UpdatePlayer2Input(PlayerInput.EyeTracking);
        }
    }

    /// <summary>
    /// Same layout and colour rules as UpdatePlayer1Input, applied to player 2's button.
    /// </summary>
    private void UpdatePlayer2Input(PlayerInput input) {
        _player2Input = input;
        if (input == PlayerInput.EyeTracking) {
            _player2InputButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/InputMethodButton1");
            _player2InputButton.transform.Find("Text1").GetComponent<Text>().color = new Color(1, 1, 1);
            _player2InputButton.transform.Find("Text2").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
            _player2InputButton.transform.Find("Image1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/EyeIcon_white");
            _player2InputButton.transform.Find("Image2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/KeyboardIcon_lightgrey");
        } else {
            _player2InputButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/ReversedInputMethodButton1");
            _player2InputButton.transform.Find("Text1").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
            _player2InputButton.transform.Find("Text2").GetComponent<Text>().color = new Color(1, 1, 1);
            _player2InputButton.transform.Find("Image1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/EyeIcon_lightgrey");
            _player2InputButton.transform.Find("Image2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/KeyboardIcon_white");
        }
    }

    /* GAZEPOINT */
    public void GazePointAction() {
        _eyeXHost.UnregisterInteractor(_gazePointButton.name);
        DwellButton.CreateInteractor(_eyeXHost, _gazePointButton, _gazePointButton.name, 0);

        // Flips the stored value: "On" becomes "Off", and any other stored value, or none, becomes
        // "On".
        var gazePointSetting = "On";
        if (gazePointSetting.Equals(PlayerPrefs.GetString("GazePoint"))) {
            gazePointSetting = "Off";
        }
        ChangeGazePoint(gazePointSetting);
    }

    /// <summary>
    /// The new value is saved immediately and the button is repainted. If the visualizer was found
    /// in Awake, it is shown only when the value is exactly "On".
    /// </summary>
    private void ChangeGazePoint(string newValue) {
        PlayerPrefs.SetString("GazePoint", newValue);
        PlayerPrefs.Save();

        UpdateGazePointSetting(newValue);
        if (_gazePointVisualizer != null) {
            _gazePointVisualizer.SetActive(newValue.Equals("On"));
        }
    }

    /* SPEEDUNIT */
    public void SpeedUnitAction() {
        _eyeXHost.UnregisterInteractor(_speedUnitButton.name);
        DwellButton.CreateInteractor(_eyeXHost, _speedUnitButton, _speedUnitButton.name, 0);

        // Flips the stored unit: "kph" becomes "mph", and anything else becomes "kph".
        var speedUnitSetting = "kph";
        if (speedUnitSetting.Equals(PlayerPrefs.GetString("SpeedUnit"))) {
            speedUnitSetting = "mph";
        }
        ChangeSpeedUnit(speedUnitSetting);
    }

    /// <summary>
    /// Saves and repaints, then pushes the unit to any Player1 and Player2 objects active in the
    /// scene. Either object is skipped if absent. A found player object is expected to carry a
    /// CarController. Any value other than "kph" maps to MPH.
    /// </summary>
    private void ChangeSpeedUnit(string newValue) {
        PlayerPrefs.SetString("SpeedUnit", newValue);
        PlayerPrefs.Save();

        UpdateSpeedUnitSetting(newValue);
        GameObject player1 = GameObject.Find("Player1");
        if (player1 != null) {
            if (newValue.Equals("kph")) {
                player1.GetComponent<CarController>().UpdateSpeedType(SpeedType.KPH);
            } else {
                player1.GetComponent<CarController>().UpdateSpeedType(SpeedType.MPH);
            }
        }
        GameObject player2 = GameObject.Find("Player2");
        if (player2 != null) {
            if (newValue.Equals("kph")) {
                player2.GetComponent<CarController>().UpdateSpeedType(SpeedType.KPH);
            } else {
                player2.GetComponent<CarController>().UpdateSpeedType(SpeedType.MPH);
            }
        }
    }

    // COLOR
    public void BlackColorPlayer1Action() {
        ChangeColorPlayer1(CarColor.Black);
    }

    public void WhiteColorPlayer1Action() {
        ChangeColorPlayer1(CarColor.White);
    }

    public void RedColorPlayer1Action() {
        ChangeColorPlayer1(CarColor.Red);
    }

    public void BlueColorPlayer1Action() {
        ChangeColorPlayer1(CarColor.Blue);
    }

    public void BlackColorPlayer2Action() {
        ChangeColorPlayer2(CarColor.Black);
    }

    public void WhiteColorPlayer2Action() {
        ChangeColorPlayer2(CarColor.White);
    }

    public void RedColorPlayer2Action() {
        ChangeColorPlayer2(CarColor.Red);
    }

    public void BlueColorPlayer2Action() {
        ChangeColorPlayer2(CarColor.Blue);
    }

    /// <summary>
    /// Returns early when the colour is already stored, so no save or sprite reload happens.
    /// Example: stored "Red" and Red pressed means nothing changes.
    /// </summary>
    private void ChangeColorPlayer1(CarColor color) {
        var value = color.ToString();
        if (value.Equals(PlayerPrefs.GetString("Player1Color"))) {
            return;
        }

        PlayerPrefs.SetString("Player1Color", value);
        PlayerPrefs.Save();

        UpdatePlayer1Color(color);
    }

    /// <summary>
    /// Same early-out and save order as ChangeColorPlayer1, using the Player2Color key.
    /// </summary>
    private void ChangeColorPlayer2(CarColor color) {
        var value = color.ToString();
        if (value.Equals(PlayerPrefs.GetString("Player2Color"))) {
            return;
        }

        PlayerPrefs.SetString("Player2Color", value);
        PlayerPrefs.Save();

        UpdatePlayer2Color(color);
    }

    /// <summary>
    /// Text1 marks Off and Text2 marks On. "On" uses the reversed sprite with Text2 white, and any
    /// other value uses the plain sprite with Text1 white.
    /// </summary>
    private void UpdateGazePointSetting(string newValue) {
        if (newValue.Equals("On")) {
            _gazePointButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/ReversedSmallToggleButton1");
            _gazePointButton.transform.Find("Text1").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
            _gazePointButton.transform.Find("Text2").GetComponent<Text>().color = new Color(1, 1, 1);
        } else {
            _gazePointButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/SmallToggleButton1");
            _gazePointButton.transform.Find("Text1").GetComponent<Text>().color = new Color(1, 1, 1);
            _gazePointButton.transform.Find("Text2").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
        }
    }

    /// <summary>
    /// Here the plain sprite with Text1 white means kph, the opposite mapping from the gaze toggle.
    /// Any value other than "kph" is drawn as mph.
    /// </summary>
    private void UpdateSpeedUnitSetting(string newValue) {
        if (newValue.Equals("kph")) {
            _speedUnitButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/SmallToggleButton1");
            _speedUnitButton.transform.Find("Text1").GetComponent<Text>().color = new Color(1, 1, 1);
            _speedUnitButton.transform.Find("Text2").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
        } else {
            _speedUnitButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/ReversedSmallToggleButton1");
            _speedUnitButton.transform.Find("Text1").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
            _speedUnitButton.transform.Find("Text2").GetComponent<Text>().color = new Color(1, 1, 1);
        }
    }

    /// <summary>
    /// All four buttons are reset in each case, so exactly one shows the selected sprite. A
    /// CarColor value outside these four cases leaves the sprites as they were.
    /// </summary>
    private void UpdatePlayer1Color(CarColor color) {
        switch (color) {
            case CarColor.Black:
                _player1BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton4");

                _player1WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton1");
                _player1RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton1");
                _player1BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton1");
                break;
            case CarColor.Red:
                _player1RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton4");

                _player1BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player1WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton1");
                _player1BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton1");
                break;
            case CarColor.Blue:
                _player1BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton4");

                _player1BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player1WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton1");
                _player1RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton1");
                break;
            case CarColor.White:
                _player1WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton4");

                _player1BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player1RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton1");
                _player1BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton1");
                break;
        }
    }

    /// <summary>
    /// Same selection rule as UpdatePlayer1Color, applied to player 2's buttons.
    /// </summary>
    private void UpdatePlayer2Color(CarColor color) {
        switch (color) {
            case CarColor.Black:
                _player2BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton4");

                _player2WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton1");
                _player2RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton1");
                _player2BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton1");
                break;
            case CarColor.Red:
                _player2RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton4");

                _player2BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player2WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton1");
                _player2BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton1");
                break;
            case CarColor.Blue:
                _player2BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton4");

                _player2BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player2WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton1");
                _player2RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton1");
                break;
            case CarColor.White:
                _player2WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton4");

                _player2BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player2RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton1");
                _player2BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton1");
                break;
        }
    }

    /// <summary>
    /// The input choices are saved as the integer values of PlayerInput under Player1Input and
    /// Player2Input, so reordering that enum changes what stored numbers mean.
    /// </summary>
    private void StartLevel(string sceneName) {
        PlayerPrefs.SetInt("Player1Input", (int) _player1Input);
        PlayerPrefs.SetInt("Player2Input", (int) _player2Input);
        PlayerPrefs.Save();

        // Peek throws InvalidOperationException on an empty stack. Clearing the stack afterwards
        // leaves no panel recorded as visible.
        var currentMenu = _menuContainers.Peek();
        currentMenu.SetActive(false);
        _menuContainers.Clear();

        // Undoes the pause set in Start; without it the loaded level would begin frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Pop throws on an empty stack, so this needs at least one entry. Popping the main container
    /// leaves the stack empty with no panel shown. Example: [main, player] becomes [main], and main
    /// is shown.
    /// </summary>
    private void MenuBack() {
        // Hide current container
        var currentMenu = _menuContainers.Pop();
        currentMenu.SetActive(false);

        // Show previous container
        if (_menuContainers.Count > 0) {
            var previousMenu = _menuContainers.Peek();
            previousMenu.SetActive(true);
        }
    }

    /// <summary>
    /// The current panel is hidden but stays on the stack, so MenuBack can return to it. A null
    /// argument only hides the current panel, leaving it on top of the stack. Example: [main]
    /// becomes [main, player] after StartAction.
    /// </summary>
    private void MenuForward(GameObject menuToOpen) {
        // Hide current container
        var currentMenu = _menuContainers.Peek();
        currentMenu.SetActive(false);

        // Show menu to open
        if (menuToOpen != null) {
            _menuContainers.Push(menuToOpen);
            menuToOpen.SetActive(true);
        }
    }
}
