using UnityEngine;

/// <summary>
/// An in-game UI unit, hidden until shown. It switches at once rather than easing, so it also
/// works while the game is paused at timeScale 0.
/// </summary>
public class UI_Scale : MonoBehaviour {

	Vector3 fullScale;

	void Awake () {
		fullScale = transform.localScale;
		transform.localScale = Vector3.zero;
	}

	public void ScaleUp () {
		transform.localScale = fullScale;
	}

	public void ScaleDown () {
		transform.localScale = Vector3.zero;
	}
}
