/*
 * Scrolls a strip of child sprites with the camera's horizontal motion and moves the leftmost
 * child past the right end as the camera advances, so the strip never runs out. Child index order
 * is assumed to be left to right.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bgParallax : MonoBehaviour
{
    [SerializeField] float _bgSize;
    [SerializeField] private float _speed;
    [SerializeField] private float _YOffset;

    private float _viewZone, _lastCamX, deltaX;
    private int _Lindx, _Rindx;

    private Vector3 _newPos;
    private Transform _camTform;
    private Transform _myTform;
    private Transform[] _lyr;

    // Start is called before the first frame update
    void Start()
    {
        // Half the visible width, orthographic size times aspect; size 5 at 1920x1080 gives about
        // 8.89.
        _viewZone = Camera.main.orthographicSize * (Screen.width * 1f / Screen.height);
        _camTform = Camera.main.transform;
        _lastCamX = _camTform.position.x;

        _myTform = this.transform;
        _newPos = _myTform.position;

        _lyr = new Transform[_myTform.childCount];

        for(int x  = 0; x < _lyr.Length; x++)
        {
            _lyr[x] = _myTform.GetChild(x);
        }

        _Lindx = 0;
        _Rindx = _lyr.Length - 1;

        StartCoroutine(BGCo());
    }

    IEnumerator BGCo()
    {
        while (true)
        {
            // Equals camera movement times _speed, so _speed 0.5 and a 2-unit camera step target a
            // 1-unit layer step.
            deltaX = (_lastCamX - _camTform.position.x) * -_speed;
            _newPos.x = _myTform.position.x + deltaX;
            _myTform.position = Vector3.Lerp(_myTform.position, _newPos, 0.5f * Time.fixedDeltaTime);
            _lastCamX = _camTform.position.x;

            if(_camTform.position.x > _lyr[_Rindx].position.x - _viewZone)
            {
                SwapBG();
            }
            yield return null;
        }
    }

    private void SwapBG()
    {
        // The leftmost child jumps one _bgSize past the rightmost and becomes the new right end;
        // with three children, indices go L0 R2, then L1 R0, then L2 R1.
        _lyr[_Lindx].position = new Vector3(_lyr[_Rindx].position.x + _bgSize, _YOffset, 0);

        _Rindx = _Lindx;
        _Lindx++;
        if(_Lindx == _lyr.Length)
        {
            _Lindx = 0;
        }
    }
}
