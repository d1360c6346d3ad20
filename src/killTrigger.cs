/*
 * Clears space for itself and kills or is destroyed by the player. When enabled, it may show the
 * hint object `sp`, then deactivates nearby colliders on `_rayCol`. When the player touches it,
 * the outcome depends on whether the player is invincible: if so, this object breaks and
 * `levelManager` awards points; if not, `levelManager` kills the player. It turns itself off once
 * no camera sees it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class killTrigger : MonoBehaviour {

    [SerializeField]
    private ParticleSystem _destroyFX;
    [SerializeField]
    private LayerMask _rayCol;
    [SerializeField]
    private AudioSource _destroySFX;

    private Transform _myTform;
    /// <summary>
    /// The overlap buffer has room for five results, so only the first five overlapping colliders
    /// are deactivated.
    /// </summary>
    private Collider2D[] _hit = new Collider2D[5];

    public GameObject sp;

	// Use this for initialization
	void Awake () {
        _myTform = transform;
        // The counter key is built from the object's name, so objects that share a name also share
        // one counter. Seeding it here means `OnEnable` can read it at once.
        if (!PlayerPrefs.HasKey(gameObject.name + "tut"))
        {
            PlayerPrefs.SetInt(gameObject.name + "tut", 0);
        }
	}

    void OnEnable()
    {
        if (sp != null)
        {
            // The hint shows only while the counter is 0 or 1. On the third enable the counter
            // reads 2, so the hint is hidden from then on.
            if (PlayerPrefs.GetInt(gameObject.name + "tut") < 2)
            {
                sp.SetActive(true);
                PlayerPrefs.SetInt(gameObject.name + "tut", PlayerPrefs.GetInt(gameObject.name + "tut") + 1);
            }
            else
            {
                sp.SetActive(false);
            }
        }

        int hitCnt = Physics2D.OverlapCircleNonAlloc(_myTform.position, 1.5f, _hit, _rayCol.value);

        if(hitCnt < 1)
        {
            return;
        }


        for(int i = 0; i < hitCnt; i++)
        {
            _hit[i].gameObject.SetActive(false);
        }
    }

    void OnBecameInvisible()
    {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        if(levelManager.instance.plyr.isInvc)
        {
            _destroyFX.transform.position = _myTform.position;
            // The effect is stopped and cleared first so that a new hit restarts it at this
            // position.
            if (_destroyFX.isPlaying)
                _destroyFX.Stop();
            _destroyFX.Clear();
            _destroyFX.Play();
            _destroySFX.Play();

            gameObject.SetActive(false);
            levelManager.instance.AddBlocks(100, Color.black);
            levelManager.instance.addDstry();
        }
        else
        {
            levelManager.instance.KillPlyr();
        }
    }

}
