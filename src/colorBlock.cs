/*
 * When the player touches its trigger, the block reports addBlocks and its sprite color to the
 * level manager and disables itself. A block with a sparkle spins and pulses it and counts ten
 * times addBlocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(BoxCollider2D))]
public class colorBlock : MonoBehaviour
{
    public int addBlocks;

    [SerializeField] private LayerMask _rayCol;
    [SerializeField] private GameObject _sparkle;

    private float _speed;
    private Color _spriteColor;
    private Transform _sparkleTform;

    private void Awake()
    {
        if(_sparkle != null)
        {
            _sparkleTform = _sparkle.transform;
            // Awake runs once per object, so re-enabling does not multiply again.
            addBlocks *= 10;
        }
    }

    private void OnEnable()
    {
        _spriteColor = GetComponent<SpriteRenderer>().color;

        if (_sparkle != null)
        {
            _speed = Random.Range(150, 450);
            StartCoroutine(SparkleCo());
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator SparkleCo()
    {
        while (true)
        {
            _sparkleTform.Rotate(0, 0, _speed * Time.deltaTime);
            // Vector3.Lerp clamps t, and sin(5t)+0.5 spans -0.5 to 1.5, so the scale holds at 1 or
            // 2 for part of each cycle.
            _sparkleTform.localScale =
                Vector3.Lerp(Vector3.one, new Vector3(2.0f, 2.0f, 1.0f), Mathf.Sin(5 * Time.time) + 0.5f);

            yield return null;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player"))
            return;

        StopAllCoroutines();

        levelManager.instance.AddBlocks(addBlocks, _spriteColor);

        gameObject.SetActive(false);
    }
}
