using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class playerController : MonoBehaviour {
  // The start speed set in the scene; levelManager raises it with isSpeed.
  public int            moveSpeed;
  public int            isSpeed;

  public Rigidbody2D    rb            { get; private set; }
  public bool           isInvc        { get { return Time.time < _invcEnd; } }

  private float         _invcEnd;
  private float         _dsrptEnd;

  private void Awake() {
    rb = this.GetComponent<Rigidbody2D>();
  }
  private void FixedUpdate() {
    // Kinematic during the spawn intro, so the run starts only when levelManager releases it.
    if (!rb.isKinematic)
      rb.velocity = new Vector2(moveSpeed, rb.velocity.y);
    // While disrupting, every step clears the obstacles ahead.
    if (Time.time < _dsrptEnd)
      levelManager.instance.spawner.ShockWave(10);
  }
  public void AddInvc(float duration) {
    _invcEnd = Time.time + duration;
  }
  public void AddDsrpt(float duration) {
    _dsrptEnd = Time.time + duration;
  }
}
