/*
 * Moves a UI element each frame along a slightly random upward direction, then hides it after a
 * set time.
 */
using UnityEngine;
using UnityEngine.UI;

public class floatText : MonoBehaviour {
  [SerializeField]
  private float _duration;
  [SerializeField]
  private float _speed;

  private Vector3     _dir;
  private RectTransform  _myRect;
  private void OnEnable() {
    Invoke("Deactivate", _duration);
  }
  private void Start() {
    // Start runs once per object, so the sideways component stays fixed across later re-enables.
    _dir = new Vector3(Random.Range(-1.5f, 1.5f), 1f, 0);
    _myRect = this.GetComponent<RectTransform>();
  }
  private void Update() {
    _myRect.Translate(_dir * Mathf.Sin(_speed * Time.deltaTime));
  }
  private void Deactivate() {
    CancelInvoke();
    this.gameObject.SetActive(false);
  }
  /// <summary>
  /// Dropping a pending timer here means each enable starts a fresh countdown.
  /// </summary>
  private void OnDisable()  {
    CancelInvoke();
  }
}
