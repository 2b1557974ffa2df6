/*
 * Runs an in-game pause menu with a settings page. Awake looks up scene objects by name, hides the
 * settings container and menu panel, and applies stored preferences. Each setting lives in
 * PlayerPrefs under GazePoint, SpeedUnit, Player1Color or Player2Color, and every change writes
 * the key, saves, then refreshes the toggle sprites, car materials or car speed units. Menu pages
 * sit on a stack whose bottom is the main container: SettingsAction pushes the settings page and
 * BackAction pops it. OpenMenu pauses time and mutes audio, and ResumeAction undoes both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;

public class GameMenuController : MonoBehaviour {

	/// <summary>
	/// Shared eye-tracking host; the two toggle actions use it to drop and re-create their button's
	/// dwell interactor with a dwell time of 0.
	/// </summary>
	private EyeXHost _eyeXHost;

	/// <summary>
	/// Open menu pages, with the visible page on top; InitializeMenus seeds it with the main
	/// container, so it starts with one entry.
	/// </summary>
	private readonly Stack<GameObject> _menuContainers = new Stack<GameObject>();

	/// <summary>
	/// Toggle buttons whose sprite and child labels Text1 and Text2 show the current gaze-point and
	/// speed-unit values.
	/// </summary>
	private Button _gazePointButton;
	private Button _speedUnitButton;
    /// <summary>
    /// Colour swatches per player; the selected colour's button gets the sprite ending in 4, the
    /// other three the sprite ending in 1.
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
    /// Its anchored position is moved by ShowColorPickers to fit the resized settings container.
    /// </summary>
    private Button _settingsOkButton;
	private GameObject _mainContainer;
	private GameObject _settingsContainer;
	private GameObject _menuPanel;
	private GameObject _gazePointVisualizer;
    /// <summary>
    /// Picker rows and their labels, shown or hidden together by ShowColorPickers.
    /// </summary>
    private GameObject _player1ColorPicker;
    private GameObject _player2ColorPicker;
    private GameObject _player1ColorText;
    private GameObject _player2ColorText;

    /// <summary>
    /// Order matters here: InitializeMenus must set _settingsContainer before it is hidden, and the
    /// buttons and containers must exist before InitializeSettings uses them.
    /// </summary>
    public void Awake() {
	    _eyeXHost = EyeXHost.GetInstance();
        InitializeMenus();
		InitializeButtons();
        // GameObject.Find returns only active objects, so these lookups have to run before the
        // SetActive(false) calls below if the objects sit under the containers hidden there.
        _player1ColorPicker = GameObject.Find("Player1ColorPicker");
        _player2ColorPicker = GameObject.Find("Player2ColorPicker");
        _player1ColorText = GameObject.Find("Player1ColorSetting");
        _player2ColorText = GameObject.Find("Player2ColorSetting");
        _settingsContainer.SetActive(false);
	    // The panel is kept in a field because once it is hidden, GameObject.Find can no longer
	    // return it; OpenMenu relies on this reference.
	    _menuPanel = GameObject.Find("MenuPanel");
		if (_menuPanel.activeInHierarchy) {
			_menuPanel.SetActive(false);
		}
	    // May be null when the scene has no visualizer; ChangeGazePoint checks for that.
	    _gazePointVisualizer = GameObject.Find("GazePointVisualizer");
	    // Time scale and volume outlive a scene load, so a scene entered from a paused menu
	    // (OpenMenu sets both to 0) would otherwise start frozen and muted.
	    Time.timeScale = 1f;
	    AudioListener.volume = 1f;
		InitializeSettings();
	}

    private void InitializeMenus() {
    	_mainContainer = GameObject.Find("MainContainer");
		_settingsContainer = GameObject.Find("SettingsContainer");
		_menuContainers.Push(_mainContainer);
    }	

    private void InitializeButtons() {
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
        _settingsOkButton = GameObject.Find("SettingsOkButton").GetComponent<Button>();
    }

    /// <summary>
    /// For each key, a missing value is written with its default (On, kph, Black for player 1,
    /// White for player 2), and an existing one is read back; both paths refresh the matching UI.
    /// Enum.Parse throws if a stored colour string is not a CarColor name.
    /// </summary>
    private void InitializeSettings() {
	    if (!PlayerPrefs.HasKey("GazePoint")) {
		    const string gazePointValue = "On";
		    PlayerPrefs.SetString("GazePoint", gazePointValue);
		    UpdateGazePointSetting(gazePointValue);
	    } else {
		    var gazePoint = PlayerPrefs.GetString("GazePoint");
		    UpdateGazePointSetting(gazePoint);
	    }
	    
		if (!PlayerPrefs.HasKey("SpeedUnit")) {
			const string speedUnitValue = "kph";
			PlayerPrefs.SetString("SpeedUnit", speedUnitValue);
			UpdateSpeedUnitSetting(speedUnitValue);
		} else {
			var speedUnit = PlayerPrefs.GetString("SpeedUnit");
			UpdateSpeedUnitSetting(speedUnit);
		}
	    
        if (!PlayerPrefs.HasKey("Player1Color")) {
            const CarColor player1ColorValue = CarColor.Black;
            PlayerPrefs.SetString("Player1Color", player1ColorValue.ToString());
            UpdateCarColor(player1ColorValue, "Player1");
            UpdatePlayer1Color(player1ColorValue);
        } else {
            var player1Color = (CarColor) System.Enum.Parse(typeof(CarColor), PlayerPrefs.GetString("Player1Color"));
            UpdateCarColor(player1Color, "Player1");
            UpdatePlayer1Color(player1Color);
        }

        if (!PlayerPrefs.HasKey("Player2Color")) {
            const CarColor player2ColorValue = CarColor.White;
            PlayerPrefs.SetString("Player2Color", player2ColorValue.ToString());
            UpdateCarColor(player2ColorValue, "Player2");
            UpdatePlayer2Color(player2ColorValue);
        } else {
            var player2Color = (CarColor) System.Enum.Parse(typeof(CarColor), PlayerPrefs.GetString("Player2Color"));
            UpdateCarColor(player2Color, "Player2");
            UpdatePlayer2Color(player2Color);
        }
		
		// Persists any defaults written above.
		PlayerPrefs.Save();
	    // Applies the stored colours to the cars again, now read back from the saved strings.
	    UpdateCarColor((CarColor) System.Enum.Parse(typeof(CarColor), PlayerPrefs.GetString("Player1Color")), "Player1");
	    UpdateCarColor((CarColor) System.Enum.Parse(typeof(CarColor), PlayerPrefs.GetString("Player2Color")), "Player2");
    }

    #region Button actions

    /// <summary>
    /// Finds the panel by name, which works because it is active while the menu is shown, then
    /// restores the time scale and volume that OpenMenu zeroed.
    /// </summary>
    public void ResumeAction() {
		var menuPanel = GameObject.Find("MenuPanel");
		menuPanel.SetActive(false);
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
	}

	/// <summary>
	/// Reloads the scene named under CompletedLevel; with no such key the button does nothing.
	/// </summary>
	public void RestartAction() {
		if (PlayerPrefs.HasKey("CompletedLevel")) {
			SceneManager.LoadScene(PlayerPrefs.GetString("CompletedLevel"));
		}
	}

	/// <summary>
	/// Re-reads preferences so the page reflects the stored values, not just those applied in
	/// Awake. The colour pickers are hidden in ChristmasLevelScene, the same scene in which
	/// UpdateCarColor changes nothing.
	/// </summary>
	public void SettingsAction() {
        // Reload.
        InitializeSettings();
        // Settings for certain color indicators.
	    ShowColorPickers(!SceneManager.GetActiveScene().name.Equals("ChristmasLevelScene"));
        // Hides the current top page, normally the main container, and pushes the settings page.
        MenuForward(_settingsContainer);
	}

	public void QuitAction() {
        SceneManager.LoadScene("MainScene");
    }

    public void BackAction() {
		MenuBack();
	}

    /// <summary>
    /// Re-creating the interactor with a dwell time of 0 resets the button's gaze state after the
    /// press.
    /// </summary>
    public void GazePointAction() {
	    // Update button state.
	    _eyeXHost.UnregisterInteractor(_gazePointButton.name);
	    DwellButton.CreateInteractor(_eyeXHost, _gazePointButton, _gazePointButton.name, 0);

	    // Toggle rule: a stored "On" becomes "Off"; any other stored value, or none, becomes "On".
	    const string otherValue = "On";
	    var value = otherValue;
		if (otherValue.Equals(PlayerPrefs.GetString("GazePoint"))) {
			value = "Off";
		}
		
		ChangeGazePoint(value);
	}

	/// <summary>
	/// Stores and saves first, then updates the toggle sprite and shows the visualizer only for
	/// "On".
	/// </summary>
	private void ChangeGazePoint(string newValue) {
		// Store.
		PlayerPrefs.SetString("GazePoint", newValue);
		PlayerPrefs.Save();
        // Update UI.
        UpdateGazePointSetting(newValue);
		// Gaze Visualizer hide/show.
		if (_gazePointVisualizer != null) {
			_gazePointVisualizer.SetActive(newValue.Equals("On"));
		}
	}

	/// <summary>
	/// Same toggle scheme as GazePointAction: a stored "kph" becomes "mph", and anything else
	/// becomes "kph".
	/// </summary>
	public void SpeedUnitAction() {
		// Update button state.
		_eyeXHost.UnregisterInteractor(_speedUnitButton.name);
		DwellButton.CreateInteractor(_eyeXHost, _speedUnitButton, _speedUnitButton.name, 0);
		
		const string otherValue = "kph";
		var value = otherValue;
		if (otherValue.Equals(PlayerPrefs.GetString("SpeedUnit"))) {
			value = "mph";
		}
		
		ChangeSpeedUnit(value);
	}

	/// <summary>
	/// After saving, pushes the unit to the cars named Player1 and Player2. Any value other than
	/// "kph" maps to SpeedType.MPH, and a car that is not found is skipped.
	/// </summary>
	private void ChangeSpeedUnit(string newValue) {
		// Store.
		PlayerPrefs.SetString("SpeedUnit", newValue);
		PlayerPrefs.Save();
        // Update UI.
        UpdateSpeedUnitSetting(newValue);
		// Update player.
		var player1 = GameObject.Find("Player1");
		if (player1 != null) {
			if (newValue.Equals("kph")) {
				player1.GetComponent<CarController>().UpdateSpeedType(SpeedType.KPH);
			} else {
				player1.GetComponent<CarController>().UpdateSpeedType(SpeedType.MPH);
			}
		}

		var player2 = GameObject.Find("Player2");
		if (player2 != null) {
			if (newValue.Equals("kph")) {
				player2.GetComponent<CarController>().UpdateSpeedType(SpeedType.KPH);
			} else {
				player2.GetComponent<CarController>().UpdateSpeedType(SpeedType.MPH);
			}
		}
	}

    /// <summary>
    /// Each of the eight colour actions passes a fixed colour to the per-player change method.
    /// </summary>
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

    #endregion

    #region Disk Input

    /// <summary>
    /// Returns early when the colour is already stored, so re-selecting the current colour neither
    /// saves nor reloads the material. The value is stored as the enum name, the form
    /// InitializeSettings parses back.
    /// </summary>
    private void ChangeColorPlayer1(CarColor color) {
        var value = color.ToString();
        if (value.Equals(PlayerPrefs.GetString("Player1Color"))) {
            return;
        }
        
        PlayerPrefs.SetString("Player1Color", value);
        PlayerPrefs.Save();
        UpdateCarColor(color, "Player1");
        UpdatePlayer1Color(color);
    }

    /// <summary>
    /// Player 2 version of ChangeColorPlayer1 with the Player2Color key.
    /// </summary>
    private void ChangeColorPlayer2(CarColor color) {
        var value = color.ToString();
        if (value.Equals(PlayerPrefs.GetString("Player2Color"))) {
            return;
        }
        
        PlayerPrefs.SetString("Player2Color", value);
        PlayerPrefs.Save();
        UpdateCarColor(color, "Player2");
        UpdatePlayer2Color(color);
    }
    
	/// <summary>
	/// "On" shows the reversed sprite with Text2 white and Text1 grey (0.7, 0.7, 0.7); any other
	/// value gives the opposite. Both Text1 and Text2 children must exist, or Find returns null and
	/// GetComponent throws.
	/// </summary>
	private void UpdateGazePointSetting(string newValue) {
		if (newValue.Equals("On")) {
            _gazePointButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/ReversedSmallToggleButton1");
            _gazePointButton.transform.Find("Text1").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
            _gazePointButton.transform.Find("Text2").GetComponent<Text>().color = Color.white;
        } else {
            _gazePointButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/SmallToggleButton1");
            _gazePointButton.transform.Find("Text1").GetComponent<Text>().color = Color.white;
            _gazePointButton.transform.Find("Text2").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
		}
	}

    /// <summary>
    /// The mapping is the mirror of the gaze toggle: "kph" shows the non-reversed sprite with Text1
    /// white, and any other value shows the reversed one with Text2 white.
    /// </summary>
    private void UpdateSpeedUnitSetting(string newValue) {
        if (newValue.Equals("kph")) {
	        _speedUnitButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/SmallToggleButton1");
	        _speedUnitButton.transform.Find("Text1").GetComponent<Text>().color = Color.white;
	        _speedUnitButton.transform.Find("Text2").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
        } else {
	        _speedUnitButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/ReversedSmallToggleButton1");
	        _speedUnitButton.transform.Find("Text1").GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
	        _speedUnitButton.transform.Find("Text2").GetComponent<Text>().color = Color.white;
		}
    }

    /// <summary>
    /// Highlights exactly one swatch. For example, Red gives RedColorButton4, with Black, White and
    /// Blue on their 1 sprites. A value outside the four cases leaves the sprites unchanged.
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
                _player1BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player1WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton1");
                _player1RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton4");
                _player1BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton1");
                break;
            case CarColor.Blue:
                _player1BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player1WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton1");
                _player1RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton1");
                _player1BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton4");
                break;
            case CarColor.White:
                _player1BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player1WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton4");
                _player1RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton1");
                _player1BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton1");
                break;
        }
    }

    /// <summary>
    /// Same mapping as UpdatePlayer1Color, applied to the player 2 swatches.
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
                _player2BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player2WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton1");
                _player2RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton4");
                _player2BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton1");
                break;
            case CarColor.Blue:
                _player2BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player2WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton1");
                _player2RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton1");
                _player2BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton4");
                break;
            case CarColor.White:
                _player2BlackButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlackColorButton1");
                _player2WhiteButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/WhiteColorButton4");
                _player2RedButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/RedColorButton1");
                _player2BlueButton.image.sprite = Resources.Load<Sprite>("Sprites/Buttons/BlueColorButton1");
                break;
        }
    }

    #endregion

	/// <summary>
	/// Pauses by setting timeScale to 0 and mutes audio. The page stack is not reset, so reopening
	/// shows whichever page was on top when the menu was last closed.
	/// </summary>
	public void OpenMenu() {
		AudioListener.volume = 0f;
        Time.timeScale = 0f;
        _menuPanel.SetActive(true);
	}
	
	/// <summary>
	/// Pops and hides the top page, then shows the new top. Popping the main container empties the
	/// stack, after which a later Pop or a Peek in MenuForward throws InvalidOperationException.
	/// </summary>
	private void MenuBack() {
		var currentMenu = _menuContainers.Pop();
		currentMenu.SetActive(false);
		if (_menuContainers.Count > 0) {
			var previousMenu = _menuContainers.Peek();
			previousMenu.SetActive(true);
		}
	}
	
	/// <summary>
	/// A null target hides the current page without pushing anything, leaving the hidden page on
	/// top.
	/// </summary>
	private void MenuForward(GameObject menuToOpen) {
		var currentMenu = _menuContainers.Peek();
		currentMenu.SetActive(false);
		if (menuToOpen != null) {
			_menuContainers.Push(menuToOpen);
			menuToOpen.SetActive(true);
		}
	}

    /// <summary>
    /// Builds the material path from the enum name; for example, Blue loads
    /// "Materials/SkyCarBodyBlue". Each car part is looked up as part name plus player, such as
    /// "SkyCarBodyPlayer2", and parts that are not found are skipped. Every part that is found must
    /// have a Renderer.
    /// </summary>
    private void UpdateCarColor(CarColor color, string player) {
        var level = SceneManager.GetActiveScene().name;
        if (level.Equals("ChristmasLevelScene")) {
            return;
        } else {
            var material = Resources.Load("Materials/SkyCarBody" + color, typeof(Material)) as Material;
            var items = new List<string> { 
	            "SkyCarBody",
	            "SkyCarMudGuardFrontLeft",
	            "SkyCarMudGuardFrontRight",  
	            "SkyCarSuspensionFrontLeft",
	            "SkyCarSuspensionFrontRight",
                "SkyCarComponents"
            };
            foreach (var item in items) {
                var correctObject = GameObject.Find(item + player);
                if (correctObject != null) {
                    correctObject.GetComponent<Renderer>().material = material;
                }
            }
        }
    }

    /// <summary>
    /// With the pickers shown, the container is 1200x620 and the OK button sits at y -460. Without
    /// them it is 800x460 with the button at -300, so both the height and the button position shift
    /// by 160.
    /// </summary>
    private void ShowColorPickers(bool show) {
	    _player1ColorText.SetActive(show);
        _player1ColorPicker.SetActive(show);
        _player2ColorText.SetActive(show);
        _player2ColorPicker.SetActive(show);

        if (show) {
            _settingsContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(1200, 620);
            _settingsOkButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -460);
        } else {
            _settingsContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 460);
            _settingsOkButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -300);
        }
    }
}
