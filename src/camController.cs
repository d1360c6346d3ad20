/*
 * Makes the camera follow a target horizontally with a fixed look-ahead, while its height is
 * clamped once, in Awake, so the view stays inside a bounding collider vertically.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class camController : MonoBehaviour
{
    [SerializeField] private Transform _trgt;
    [SerializeField] private Collider2D _camBound;

    public float _lookAheadX { get; set; }

    private Vector3 _min, _max, _focusPos;
    private Camera _cam;
    private Transform _myTform;

    private void Awake()
    {
        _cam = GetComponent<Camera>();
        _myTform = transform;

        _min = _camBound.bounds.min;
        _max = _camBound.bounds.max;

        _focusPos.y = Mathf.Clamp(_myTform.position.y, _min.y + _cam.orthographicSize, _max.y - _cam.orthographicSize);
        _focusPos.z = -10;

        // Look-ahead is half the view width divided by 1.4; size 5 at 16:9 gives about 6.35 units.
        _lookAheadX = _cam.orthographicSize * (Screen.width * 1f / Screen.height) / 1.4f;
    }
    // Update is called once per frame
    void Update()
    {
        _focusPos.x = _trgt.position.x + _lookAheadX;
        _myTform.position = _focusPos;
    }
}
