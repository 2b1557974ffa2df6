/*
 * Plain holder pairing a timestamp with a UI button.
 */
using System;
using UnityEngine.UI;

public class GazeButton {
	public GazeButton(DateTime timestamp, Button button) {
		this.Timestamp = timestamp;
		this.Button = button;
	}

	public DateTime Timestamp { get; set; }
	public Button Button { get; set; }
}
