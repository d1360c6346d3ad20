/*
 * Spawns items from a fixed pool just beyond the right edge of the camera view, at random times
 * and at one of three heights.
 */
using System.Collections;
using UnityEngine;

public class itmSpawner : MonoBehaviour {
  [SerializeField]
  private GameObject[]  _Objs;
  [SerializeField]
  private float         _minTime;
  [SerializeField]
  private float         _maxTime;
  [SerializeField]
  private float         _offset;
  [SerializeField]
  private LayerMask     _rayCol;

  private Transform     _myTransform;

  private float[]       _height = { 0.28f, -2.22f, -4.72f};

  private void Start() {
    for (int i = 0; i < _Objs.Length; i++)
      _Objs[i].SetActive(false);
    _myTransform = this.transform;
    // Orthographic size times aspect is half the view width: with size 5 at 1920x1080, about 8.89
    // units, plus the offset.
    _myTransform.position += Vector3.right * (Camera.main.orthographicSize 
    * ((float)Screen.width / Screen.height) + _offset);
    // The delay and repeat interval are each drawn once, so spawning keeps a fixed rhythm
    // afterward.
    InvokeRepeating("Spawn", Random.Range(_minTime, _maxTime), Random.Range(_minTime, _maxTime));
    StartCoroutine(RandHeight());
  }
  private void Spawn() {
  // Spawning happens only when a collider on the masked layers lies within 0.2 units of the
  // spawner.
  if(!Physics2D.OverlapCircle(_myTransform.position, 0.2f, _rayCol.value))
      return;
    GameObject newObj = _Objs[Random.Range(0, _Objs.Length)];
    // A pick that is already in use skips this tick instead of choosing again.
    if (newObj.activeSelf)
      return;
    newObj.transform.position = _myTransform.position;
    newObj.SetActive(true);
  }
  /// <summary>
  /// Deactivates each active obstacle of the pool within range units of the player.
  /// </summary>
  public void ShockWave(int range) {
    Vector3 plyrPos = levelManager.instance.plyr.transform.position;
    for (int i = 0; i < _Objs.Length; i++) {
      // Only pool objects carrying a killTrigger count, and the distance check includes the exact
      // range.
      if (_Objs[i].activeSelf && _Objs[i].GetComponent<killTrigger>() != null
        && Vector3.Distance(_Objs[i].transform.position, plyrPos) <= range)
        _Objs[i].SetActive(false);
    }
  }
  private IEnumerator RandHeight() {
    while (true) {
      yield return new WaitForSeconds(Random.Range(1f, 3f));
      _myTransform.position = new Vector3(_myTransform.position.x, _height[Random.Range(0, _height.Length)], 0);
    }
  }
}
