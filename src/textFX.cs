using System.Collections;
using UnityEngine;

/// <summary>
/// Pulses the text's scale up and back once each time it is enabled, then disables itself.
/// </summary>
public class textFX : MonoBehaviour {
  [SerializeField]
  private float         _duration = 0.3f;
  [SerializeField]
  private float         _scale = 1.5f;

  private void OnEnable() {
    StartCoroutine(PulseCo());
  }
  IEnumerator PulseCo() {
    float elapsedTime = 0f;
    while (elapsedTime < _duration) {
      elapsedTime += Time.deltaTime;
      // Sine over half a cycle grows the text to _scale at the middle and back to 1 at the end.
      this.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * _scale, Mathf.Sin(Mathf.PI * elapsedTime / _duration));
      yield return null;
    }
    this.transform.localScale = Vector3.one;
    enabled = false;
  }
}
