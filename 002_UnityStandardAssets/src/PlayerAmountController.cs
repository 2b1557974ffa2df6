/*
 * Sets up the race scene for one or two players from the input choices saved in PlayerPrefs, then
 * splits the screen, enables cars and places the level info panels and menu button to match. It
 * also stores the active scene's name under "CompletedLevel", which the scoreboard reads to find
 * this level's records and to restart it. All work happens once in Awake, and every object it
 * looks up by name must exist, since no lookup is null-checked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;

public class PlayerAmountController : MonoBehaviour {
    private GameObject _player1;
    private GameObject _player2;
    private Camera _player1Camera;
    private Camera _player2Camera;
    private GameObject _player1LevelInfo;
    private GameObject _player2LevelInfo;
    private RectTransform _menuActionRectTransform;

    // Placing the transform code in the Awake so it gets processed in time.
    void Awake() {
        PlayerPrefs.SetString("CompletedLevel", SceneManager.GetActiveScene().name);
        _player1 = GameObject.Find("Player1");
        _player2 = GameObject.Find("Player2");

        _player1Camera = GameObject.Find("Player1Camera").GetComponent<Camera>();
        _player2Camera = GameObject.Find("Player2Camera").GetComponent<Camera>();

        _player1LevelInfo = GameObject.Find("Player1LevelInfo");
        _player2LevelInfo = GameObject.Find("Player2LevelInfo");
        _menuActionRectTransform = GameObject.Find("MenuButton").GetComponent<RectTransform>();

        // PlayerPrefs.GetInt returns 0 for a missing key, so with no saved choice this takes the
        // two-player branch with Player1 on keyboard.
        int inputMethod = PlayerPrefs.GetInt("Player1Input");
        int extraPlayerMethod = PlayerPrefs.GetInt("Player2Input");

        CarUserControl carUserControl1 = _player1.GetComponent<CarUserControl>();
        CarUserControl carUserControl2 = _player2.GetComponent<CarUserControl>();

        // Value 2 means one player drives alone; any other value gives a split screen.
        if (inputMethod == 2) {
            // If playing with only a single player
            carUserControl1.PlayerInput = PlayerInput.Both;
            carUserControl1.CameraPosition = CameraPosition.Stretch;

            // Viewport rects are in normalized screen units, so (0, 0, 1, 1) gives Player1 the
            // whole screen while Player2's camera gets a zero-size rect.
            _player1Camera.rect = new Rect(0, 0, 1, 1);
            _player1.SetActive(true);

            _player2Camera.rect = new Rect(0, 0, 0, 0);
            _player2.SetActive(false);
            _player2LevelInfo.SetActive(false);

            RectTransform rt1 = _player1LevelInfo.GetComponent<RectTransform>();
            rt1.anchorMin = new Vector2(0.5f, 1);
            rt1.anchorMax = new Vector2(0.5f, 1);

            // Anchoring and pivoting at the bottom-right corner with offset (-10, 10) keeps the
            // button 10 units in from that corner.
            _menuActionRectTransform.anchorMin = new Vector2(1f, 0f);
            _menuActionRectTransform.anchorMax = new Vector2(1f, 0f);
            _menuActionRectTransform.pivot = new Vector2(1f,0f);
            _menuActionRectTransform.anchoredPosition = new Vector3(-10f, 10f);
        } else {
            // Enabling the cameras and cars for the correct sides
            carUserControl1.CameraPosition = CameraPosition.Left;
            // Player1 renders to the left half (x 0 to 0.5) and Player2 to the right half (x 0.5
            // to 1).
            _player1Camera.rect = new Rect(0, 0, 0.5f, 1);
            _player1.SetActive(true);

            carUserControl2.CameraPosition = CameraPosition.Right;
            _player2Camera.rect = new Rect(0.5f, 0, 0.5f, 1);
            _player2.SetActive(true);


            RectTransform rt1 = _player1LevelInfo.GetComponent<RectTransform>();
            // Anchor x 0.25 is the middle of the left half and 0.75 below is the middle of the
            // right half, so each info panel sits top-centre over its own view.
            rt1.anchorMin = new Vector2(0.25f, 1);
            rt1.anchorMax = new Vector2(0.25f, 1);
            _player2LevelInfo.SetActive(true);

            RectTransform rt2 = _player2LevelInfo.GetComponent<RectTransform>();
            rt2.anchorMin = new Vector2(0.75f, 1);
            rt2.anchorMax = new Vector2(0.75f, 1);

            _menuActionRectTransform.anchorMin = new Vector2(0.5f, 0f);
            _menuActionRectTransform.anchorMax = new Vector2(0.5f, 0f);
            _menuActionRectTransform.pivot = new Vector2(0.5f, 0f);
            _menuActionRectTransform.anchoredPosition = new Vector3(0f, 10f);

            // Preparing for duel by setting input
            if (inputMethod == 1) {
                carUserControl1.PlayerInput = PlayerInput.EyeTracking;
                carUserControl2.PlayerInput = PlayerInput.Keyboard;
            } else if (inputMethod == 0) {
                carUserControl1.PlayerInput = PlayerInput.Keyboard;
                carUserControl2.PlayerInput = PlayerInput.EyeTracking;
            }
        }
    }
}
