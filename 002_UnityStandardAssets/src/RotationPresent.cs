/*
 * Turns the object about its y axis at 30 degrees per second.
 */
using UnityEngine;

public class RotationPresent : MonoBehaviour {
    void Update() {
        transform.Rotate(new Vector3(0, 30, 0) * Time.deltaTime);
    }
}
