/*
 * Floats a signed number upward from an object's screen position for 0.7 seconds, growing its font
 * from 12 to 18 and fading it out. The number is green for positive values and red otherwise.
 * ParametrizedStart must run before the first OnGUI, because it creates the style that OnGUI uses.
 */
using UnityEngine;

public class DeltaGuiFb : MonoBehaviour {

  private float duration = 0.7f;
  private float percentage = 0;
  private const float fullDuration = 0.7f;
  private float value;
  private const float initFontSize = 12f;
  private const float endFontSize = 18f;
  private GUIStyle style = null;

  private Transform t;
  private Vector2 startPos;
  private Vector2 endPos;
  private Color baseCol;

  public void ParametrizedStart(float value) {
    this.baseCol = value > 0 ? Color.green : Color.red;
    this.value = value;
    this.style = new GUIStyle();
    this.style.fontStyle = FontStyle.BoldAndItalic;
    this.t = this.gameObject.GetComponent<Transform>();
    this.startPos = Camera.main.WorldToScreenPoint(this.t.localPosition);
    // In screen space this ends 15 pixels left of the start and 35 pixels higher.
    this.endPos = this.startPos - new Vector2(15, -35);
  }

  void Update() {
    this.duration -= Time.deltaTime;
    if (this.duration <= 0) {
      // This removes only this component and leaves the game object in place.
      Destroy(this);
    } else {
      // Example: with 0.35 s left, percentage is 0.5, which gives a font size of 15 and an alpha
      // of 0.5.
      this.percentage = 1 - this.duration / fullDuration;
    }
  }

  void OnGUI() {

    this.style.fontSize = Mathf.RoundToInt(Mathf.Lerp(initFontSize, endFontSize, percentage));
    this.style.normal.textColor = new Color(baseCol.r, baseCol.g, baseCol.b, 1 - percentage);
    Vector2 p = Vector2.Lerp(startPos, endPos, percentage);

    // GUI coordinates grow downward, so the screen y is flipped.
    GUI.Label(new Rect(p.x, Screen.height - p.y, 30, 30), value < 0 ? "-" + Mathf.Abs(this.value) : "" + this.value, style);

  }
}
