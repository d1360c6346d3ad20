/*
 * Pickup that bobs up and down, and on contact with the player shows a text object, replays a
 * particle effect, grants invincibility for a set duration and disables itself.
 */
using UnityEngine;

public class invcSwitch : MonoBehaviour {
  [SerializeField]
  private float         _duration;
  [SerializeField]
  private GameObject    _txt;
  [SerializeField]
  private ParticleSystem _FX;
  
  private float         _speed = 2f;

  private Vector3       _pos1;
  private Vector3       _pos2;

  private Transform     _myTform;

  private void Awake() {
    _myTform = this.transform;
  }
  private void OnEnable() {
    // The bob range is captured on enable, so the object must be positioned before it is
    // activated.
    _pos1 = _myTform.position;
    _pos2 = _pos1 + Vector3.up * 0.5f;
  }
  private void OnBecameInvisible() {
    this.gameObject.SetActive(false);
  }
  private void Update() {
    // (sin+1)/2 maps to 0..1, so the pickup swings through the 0.5-unit span about every 3.14 s at
    // speed 2.
    _myTform.position = Vector3.Lerp(_pos1, _pos2, (Mathf.Sin(_speed * Time.time) + 1) / 2);
  }
  private void OnTriggerEnter2D(Collider2D other) {
    if (!other.CompareTag("Player"))
      return;
    _txt.SetActive(true);
    _FX.Clear();
    _FX.Play();
    levelManager.instance.plyr.AddInvc(_duration);
    this.gameObject.SetActive(false);
  }
}
