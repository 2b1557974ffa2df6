using System;
using System.Collections.Generic;
using Assets.Standard_Assets.Vehicles.Car.Scripts;
using Tobii.EyeX.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// CarController is required so the GetComponent call in Awake always finds one.
    /// </summary>
    [RequireComponent(typeof(CarController))]
    public class CarUserControl : MonoBehaviour
    {
        private const int AmountOfRecords = 10;
        /// <summary>
        /// Static, so every car adds to the same count; in split-screen the level ends when both
        /// cars together reach CubesAmount.
        /// </summary>
        private static int _sharedScore = 0;
        
        private CarController m_Car; // the car controller we want to use
        private AudioSource _itemPickUpAudio; //sound that plays on item pick up
        private List<string> _records = new List<string>();
        private Vector3 _offset;
        private float _timer;
        private int _score;
        private EyeXHost _eyeXHost;
        private IEyeXDataProvider<EyeXGazePoint> _gazePointProvider;

        private AccelerationCalculation _accelerationCalculation;
        private AccelerationCalculation _retardationCalculation;
        private TurnCalculation _turnCalculation;
        private HandbrakeCalculation _handbrakeCalculation;
        private int _calculationScreenWidth;
        private int _calculationScreenHeight;

        public Text ScoreText; //The UI element showing the current score of the player
        public Text TimerText; //The UI element showing the current time since the start of the level
        public Text WinText; //The UI element showing the winner of the level in case of a two car race
        public int CubesAmount; //The amound of cube to pick up forcompleting the level
        public PlayerInput PlayerInput = PlayerInput.Both; //Whether the player is using the keyboard, the eye tracking or both
        public CameraPosition CameraPosition = CameraPosition.Stretch; //The position of the camera in the scene

        /// <summary>
        /// Builds the calculators for the current screen size. FixedUpdate calls it before the first
        /// step and after each resize, because the Screen API can't be read in a constructor.
        /// </summary>
        private void CreateCalculations()
        {
            // The calculators get the full screen, and gaze points are passed in whole-screen GUI
            // pixels even in split-screen.
            _calculationScreenWidth = Screen.width;
            _calculationScreenHeight = Screen.height;
            var screen = new AccelerationCalculation.Rect(0, 0, Screen.width, Screen.height);
            var topMargin = new AccelerationCalculation.Margin(0, 0, 0, 0);
            var bottomMargin = new AccelerationCalculation.Margin(0, 0, 0, 0);
            // The last argument is half the screen height, e.g. 540 on a 1080-pixel screen.
            _accelerationCalculation = new AccelerationCalculation(screen, topMargin, bottomMargin, (int)(Screen.height * 0.5));
            _turnCalculation = new TurnCalculation ();
            _handbrakeCalculation = new HandbrakeCalculation (screen);
        }

        private void Awake()
        {
            _score = 0;
            // Each car resets the shared count on load, so a new level starts from zero for both
            // players.
            _sharedScore = 0;
            UpdateCountText();
            WinText.gameObject.SetActive(false);
            // get the car controller
            m_Car = GetComponent<CarController>();
            _itemPickUpAudio = GetComponent<AudioSource>();
            _eyeXHost = EyeXHost.GetInstance();
            _gazePointProvider = _eyeXHost.GetGazePointDataProvider(GazePointDataMode.LightlyFiltered);
            _gazePointProvider.Start();
            // Must run before AddNewRecord, which reads all AmountOfRecords keys from _records.
            CheckForRecords();
        }

        private void FixedUpdate()
        {
            if (_calculationScreenWidth != Screen.width || _calculationScreenHeight != Screen.height)
            {
                CreateCalculations();
            }
            // Keeps counting after the last cube; only the timer display stops.
            _timer += Time.deltaTime;
            float xValue = 0;
            float yValue = 0;
            float handbrakeValue = 0;
            // In EyeTracking or Both mode this is reset to 0 below, so Jump only brakes in
            // keyboard-only mode.
            handbrakeValue = Input.GetAxis ("Jump");

            if (PlayerInput == PlayerInput.EyeTracking || PlayerInput == PlayerInput.Both)
            {
                handbrakeValue = 0;
                var gazePoint = _gazePointProvider.Last;
                var screenWidth = Screen.width;
                var screenStart = 0;
                // Each split-screen player only steers with gaze on their own half, e.g. at 1920
                // wide the Right player uses 960 to 1919.
                if (CameraPosition != CameraPosition.Stretch)
                {
                    screenWidth = screenWidth / 2;
                    if (CameraPosition == CameraPosition.Right)
                    {
                        screenStart = Screen.width / 2;
                    }
                }

                // Without a tracked, valid gaze point on this player's half, steering and throttle
                // stay 0 unless the keyboard supplies them.
                if (_eyeXHost.GazeTracking == EyeXGazeTracking.GazeTracked && gazePoint.IsValid && IsWithinPlayerScreen(gazePoint.Screen, screenStart, screenWidth, Screen.height))
                {
                    handbrakeValue = _handbrakeCalculation.CalculateHandbrake((int) gazePoint.GUI.x, (int) gazePoint.GUI.y, m_Car.CurrentSpeed);
                    // A gaze handbrake replaces gaze steering and throttle for this step.
                    if (handbrakeValue == 0)
                    {
                        //rescale value from [Screen Start, Screen Start + Screen Width] to [-0.5, 0.5]
                        var xValueRescaled = (gazePoint.GUI.x - screenStart) / screenWidth - 0.5;

                        // Holds the value in [-0.5, 0.5] even if the GUI x lies outside this
                        // player's half.
                        if (xValueRescaled > 0.5)
                        {
                            xValueRescaled = 0.5;
                        }
                        else if (xValueRescaled < -0.5)
                        {
                            xValueRescaled = -0.5;
                        }

                        //In case of the game being stretched, the width of screen is twice as large so the screen area is streched. This causes the x values of the gaze point to be rotated clockwise. This is prevented by multiplying with Screen.Height / Screen.Width = 9 / 16
                        //Also to make turning more quickly while only looking at top of the screen turnCoeff is added. Values of 0 < turnCoeff < 1 make turning faster ("curve up"). Values of turnCoeff > 1 slow turning down.
                        var turnCoeff = (float) Screen.height/screenWidth + 0.5f;
                        // Example: stretched 1920x1080 gives turnCoeff 1080/1920 + 0.5 = 1.0625; a
                        // 960-wide half gives 1080/960 + 0.5 = 1.625.
                        xValue = (float) _turnCalculation.CalculateTurn(xValueRescaled, m_Car.CurrentSpeed, m_Car.MaxSpeed, turnCoeff);

                        //determine acceleration or retartation
                        yValue = (float) _accelerationCalculation.GetAcceleration((int) gazePoint.GUI.x, (int) gazePoint.GUI.y, m_Car.CurrentSpeed, m_Car.MaxSpeed);
                    }
                }
            }
            if (PlayerInput == PlayerInput.Keyboard || PlayerInput == PlayerInput.Both)
            {
                //Get keyboard/control input
                var xValueTemp = Input.GetAxis ("Horizontal");
                var yValueTemp = Input.GetAxis ("Vertical");

                // Any keyboard input replaces both gaze steering and throttle; the handbrake keeps
                // its gaze value.
                if (xValueTemp != 0 || yValueTemp != 0) {
                    xValue = xValueTemp;
                    yValue = yValueTemp;
                }
            }
            m_Car.Move (xValue, yValue, yValue, handbrakeValue);
        }

        /// <summary>
        /// Checks if a gaze point is within the area assigned to a given player
        /// </summary>
        private bool IsWithinPlayerScreen(Vector2 gazePoint, int screenStartX, int screenWidth, int screenHeight)
        {
            // The lower edge is inclusive and the upper exclusive, so x = width/2 belongs only to
            // the right half.
            return gazePoint.x >= screenStartX && gazePoint.x < screenStartX + screenWidth
                   && gazePoint.y >= 0 && gazePoint.y < screenHeight;
        }
        
        public void OnGUI()
        {
            // Timer text freezes once this car alone has collected CubesAmount cubes.
            if (_score < CubesAmount)
            {
                UpdateTimer();
            }
        }
        
        /// <summary>
        /// Draw a transparent square at the view point
        /// </summary>
        protected void DrawGUI(EyeXGazePoint gazePoint, float size, Color color, string title)
        {
            // The skin's box style is swapped only for this one box and then restored.
            var bg = GUI.skin.box;
            GUI.skin.box = CreateBoxStyle(color);

            if (gazePoint.IsWithinScreenBounds)
            {
                GUI.Box(new Rect(gazePoint.GUI.x - size / 2, gazePoint.GUI.y - size / 2, size, size), title);
            }

            Destroy(GUI.skin.box.normal.background);
            GUI.skin.box = bg;
        }

        private GUIStyle CreateBoxStyle(Color color)
        {
            var style = new GUIStyle(GUI.skin.box);
            // A 1x1 texture stretched as background fills the box with the color; a new texture is
            // made on every call, and DrawGUI destroys it once the box is drawn.
            var bgTex = new Texture2D(1, 1);
            bgTex.SetPixel(0, 0, color);
            bgTex.Apply();
            style.normal.background = bgTex;
            style.border = new RectOffset(0, 0, 0, 0);
            return style;
        }

        /// <summary>
        /// Picks up a cube and handles necessary logic
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag ("Cubes")) {
                // Deactivating the cube stops it from triggering and counting again.
                other.gameObject.SetActive (false);
                _score++;
                _sharedScore++;
                UpdateCountText();
                if (_itemPickUpAudio != null) {
                    _itemPickUpAudio.Play ();
                }

                //You win
                if (_sharedScore == CubesAmount)
                {
                    //Single player win logic
                    if (PlayerPrefs.GetInt("Player1Input") == 2)
                    {
                        // Each pickup adds exactly one to the shared count, so this win branch
                        // runs once per level.
                        WinText.text = "Good Job!";
                        WinText.gameObject.SetActive(true);
                        // The time is saved before the scoreboard scene loads so the table already
                        // includes it.
                        AddNewRecord(_timer);
                        //The completed time is stored and handled by the scoreboard class/scene
                        PlayerPrefs.SetFloat("CompletedTime", _timer);
                        // Invoke calls by method name, so renaming ShowScoreboard or EndGame
                        // silently stops the scene change.
                        Invoke ("ShowScoreboard", 3f);
                    }
                    //Two player begins logic
                    else
                    {
                        // Both cars must be named Player1 and Player2 and carry this component;
                        // GameObject.Find returns null otherwise.
                        int scorePlayerOne = GameObject.Find("Player1").GetComponent<CarUserControl>().GetScore();
                        int scorePlayerTwo = GameObject.Find("Player2").GetComponent<CarUserControl>().GetScore();

                        // On a tie neither branch runs and WinText keeps its existing text.
                        if (scorePlayerOne > scorePlayerTwo)
                        {
                            WinText.text = "Player 1 wins!";
                        }
                        else if (scorePlayerTwo > scorePlayerOne)
                        {
                            WinText.text = "Player 2 wins!";
                        }

                        WinText.gameObject.SetActive(true);
                        Invoke ("EndGame", 3f);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the main scene after a small delay
        /// </summary>
        private void EndGame()
        {
            Application.LoadLevel ("MainScene");
        }

        /// <summary>
        /// Loads the scoreboard scene after a small delay
        /// </summary>
        private void ShowScoreboard()
        {
            Application.LoadLevel ("ScoreboardScene");
        }

        /// <summary>
        /// Updates the current score of the player
        /// </summary>
        private void UpdateCountText()
        {
            // Example: 3 of 10 cubes shows "3/10".
            ScoreText.text = _score + "/" + CubesAmount;
        }

        /// <summary>
        /// Updates the current timer since level start
        /// </summary>
        private void UpdateTimer()
        {
            // Example: 125.7 s gives 2 minutes and 5 seconds, shown as "02:05".
            int minutes = Mathf.FloorToInt(_timer / 60F);
            int seconds = Mathf.FloorToInt(_timer - minutes * 60);

            string time = string.Format("{0:00}:{1:00}", minutes, seconds);

            TimerText.text = time;
        }

        /// <summary>
        /// Checks weither the score table for the current level is empty and fills it to the maximum size if it is
        /// </summary>
        private void CheckForRecords()
        {
            for (int i = 0; i < AmountOfRecords; i++)
            {
                // Keys per level run from "<level>Time1" to "<level>Time10".
                _records.Add(Application.loadedLevelName + "Time" + (i+1));
            }
            foreach (String record in _records)
            {
                if (!PlayerPrefs.HasKey(record))
                {
                    // float.MaxValue marks an empty slot, so any real time sorts ahead of it.
                    PlayerPrefs.SetFloat(record, float.MaxValue);
                }
            }
        }

        /// <summary>
        /// Adds a new record to the score table
        /// </summary>
        private int AddNewRecord(float time)
        {
            var records = new List<float>();
            foreach (string record in _records)
            {
                if (PlayerPrefs.HasKey(record))
                {
                    records.Add(PlayerPrefs.GetFloat(record));
                }
            }
            // Ascending, so the fastest time comes first.
            records.Sort();
            int index = -1;
            foreach (float f in records)
            {
                if (time < f)
                {
                    // The new time goes before the first slower time and after equal ones.
                    // Example: [50, 60, Max...] with 55 gives index 1 and [50, 55, 60, ...].
                    index = records.IndexOf(f);
                    break;
                }
            }
            // A time no faster than any stored one gives -1 and leaves the table unchanged.
            if (index >= 0)
            {
                records.Insert(index, time);
            }
            // Only the first AmountOfRecords entries are written back, so after an insert the
            // slowest drops off.
            for (int i = 0; i < AmountOfRecords; i++)
            {
                PlayerPrefs.SetFloat(_records[i], records[i]);
            }
            PlayerPrefs.Save();
            // Returns the 0-based rank of the new time, or -1 if it did not place.
            return index;
        }

        public int GetScore()
        {
            return _score;
        }
    }
}
