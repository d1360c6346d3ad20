/*
 * A pickup that bobs up and down and disables itself once no camera sees it. On player contact it
 * shows a text object, restarts its particles, passes _duration to the player's AddDsrpt, then
 * disables itself.
 */
using UnityEngine;

public class disruptSwitch : MonoBehaviour
{
    [SerializeField] private float _duration;
    [SerializeField] private GameObject _txt;
    [SerializeField] private ParticleSystem _FX;

    private Vector3 _pos1, _pos2;
    private Transform _myTform;
    private float _speed = 2;
    void Awake()
    {
        _myTform = transform;
    }
    private void OnEnable()
    {
        _pos1 = _myTform.position;
        _pos2 = _pos1 + Vector3.up * 0.5f;
    }

    private void OnBecameInvisible()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The sine is mapped to 0..1, so the object swings between _pos1 and 0.5 units above it,
        // with a period of pi seconds at speed 2.
        _myTform.position = Vector3.Lerp(_pos1, _pos2, (Mathf.Sin(_speed * Time.time) + 1.0f) / 2.0f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player"))
            return;

        _txt.SetActive(true);
        _FX.Clear();
        _FX.Play();
        levelManager.instance.plyr.AddDsrpt(_duration);
        gameObject.SetActive(false);
    }
}
