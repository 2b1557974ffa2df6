/*
 * Shows up to ten stored times for the level just finished and highlights the row matching the
 * player's own time. Awake needs "CompletedLevel" and "CompletedTime" in PlayerPrefs, otherwise it
 * returns to MainScene; it then reads each stored time, writes it as mm:ss into a row and restyles
 * every row. RestartAction reloads the finished level and QuitAction loads MainScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreboardController : MonoBehaviour {
    private const int AmountOfRecords = 10;

    void Awake() {
        if (!PlayerPrefs.HasKey("CompletedLevel") ||
            !PlayerPrefs.HasKey("CompletedTime")) {
            SceneManager.LoadScene("MainScene");
            return;
        }

        string completedLevel = PlayerPrefs.GetString("CompletedLevel");
        List<Text> timeTexts = new List<Text>();
        List<Text> placementTexts = new List<Text>();
        List<GameObject> labelGameObjects = new List<GameObject>();

        for (int i = 0; i < AmountOfRecords; i++) {
            // Rows are found by 1-based names, so row i uses Score(i+1), ScoreNumber(i+1) and
            // ScoreLabel(i+1).
            timeTexts.Add(GameObject.Find("Score" + (i + 1)).GetComponent<Text>());
            placementTexts.Add(GameObject.Find("ScoreNumber" + (i + 1)).GetComponent<Text>());
            labelGameObjects.Add(GameObject.Find("ScoreLabel" + (i + 1)));
        }

        // Get the scores
        List<float> scores = new List<float>();
        for (int i = 0; i < AmountOfRecords; i++) {
            string key = completedLevel + "Time" + (i + 1);

            if (PlayerPrefs.HasKey(key)) {
                float score = PlayerPrefs.GetFloat(key);
                // Slots holding float.MaxValue are skipped, so later scores move up; scores[i]
                // always fills row i whichever slot it came from.
                if (score != float.MaxValue) {
                    scores.Add(PlayerPrefs.GetFloat(key));
                }
            }
        }

        // Set our own score
        float completedTime = PlayerPrefs.GetFloat("CompletedTime");

        // Get the location of our score in the list
        Text colorText = null;
        for (int i = 0; i < scores.Count; i++) {
            // Exact float comparison; if several stored times equal the player's, the last of them
            // is highlighted.
            if (scores[i] == completedTime) {
                colorText = timeTexts[i];
            }

            // Convert it to nice format
            int minutes = Mathf.FloorToInt(scores[i] / 60F);
            // For example 125.7 seconds gives minutes 2 and seconds 5, shown as "02:05"; fractions
            // of a second are dropped.
            int seconds = Mathf.FloorToInt(scores[i] - minutes * 60);

            string niceTime = string.Format("{0:00}:{1:00}", minutes, seconds);

            timeTexts[i].text = niceTime;
        }

        // Labels are spaced 50 units apart from -30 downward, so row i sits at y = -30 - 50i.
        int height = -30;

        // Set the highlighting on our record
        for (int i = 0; i < timeTexts.Count; i++) {
            // Every row is styled, including rows beyond scores.Count, which keep their existing
            // text.
            if (colorText != null && colorText.Equals(timeTexts[i])) {
                Color orange = new Color(1f, 0.325f, 0.051f, 0.588f);

                // Placement text
                placementTexts[i].color = orange;
                placementTexts[i].GetComponent<RectTransform>().sizeDelta = new Vector2(160, 40);

                // Score text
                timeTexts[i].color = orange;
                timeTexts[i].GetComponent<RectTransform>().sizeDelta = new Vector2(160, 40);
                timeTexts[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(52, 0);

                // The highlighted row is taller (40 instead of 30), its time sits at x 52 instead
                // of 50, and its label moves 4 left and 2 up.
                labelGameObjects[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-4, height + 2);
            } else {
                Color black = Color.black;

                // Placement text
                placementTexts[i].color = black;
                placementTexts[i].GetComponent<RectTransform>().sizeDelta = new Vector2(160, 30);

                // Score text
                timeTexts[i].color = black;
                timeTexts[i].GetComponent<RectTransform>().sizeDelta = new Vector2(160, 30);
                timeTexts[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(50, 0);

                labelGameObjects[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, height);
            }

            height -= 50;
        }
    }

    public void RestartAction() {
        string completedLevel = PlayerPrefs.GetString("CompletedLevel");

        SceneManager.LoadScene(completedLevel);
    }

    public void QuitAction() {
        SceneManager.LoadScene("MainScene");
    }
}
