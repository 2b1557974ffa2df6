using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attach to a menu button to press it by gaze; the interactor is registered lazily on the first
/// Update, not in Awake.
/// </summary>
public class MenuButton : MonoBehaviour {

	private const int DwellClickTimeInMs = 300;
	
	private EyeXHost _eyeXHost;
	private Button _button;
	private Color _defaultColor = Color.black;
	private bool _clicked;

	private void Awake() {
		_eyeXHost = EyeXHost.GetInstance();
	}

	private void Update() {
		// Execute button or register its interactor.
		if (_button != null) {
			// Invokes the click once per gaze; the gaze must leave the button before it clicks again.
			ExecuteButton(_button, _eyeXHost.GetInteractor(_button.name));
		} else {
			// Only happens the first time (or after the button is disabled).
			_button = gameObject.GetComponent<Button>();
			_defaultColor = _button.GetComponentInChildren<Text>().color;
			DwellButton.CreateInteractor(_eyeXHost, _button, _button.name, DwellClickTimeInMs);
		}
	}

	private void OnDisable() {
		// Unregister interactor when the button is disabled.
		if (_button != null) {
			_eyeXHost.UnregisterInteractor(_button.name);
		}
		// Cleared so the next Update after re-enabling registers a fresh interactor.
		_button = null;
	}

	private void ExecuteButton(Button button, EyeXInteractor interactor) {
		// If menu is closed.
		var menuPanel = GameObject.Find("MenuPanel");
		// Buttons fire only while the pause panel is hidden or missing.
		if (menuPanel == null || !menuPanel.activeInHierarchy) {
			// Has gaze and no menu is open => execute button.
			if (interactor.HasGaze()) {
				button.GetComponentInChildren<Text>().color = Color.gray;
				if (!_clicked) {
					_clicked = true;
					button.onClick.Invoke();
				}
			// Else reset the text color.
			} else {
				_clicked = false;
				button.GetComponentInChildren<Text>().color = _defaultColor;
			}
		}
	}
}
