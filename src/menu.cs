/*
 * Caches the Animator and CanvasGroup, and zeroes the rect offsets so the panel exactly fills its
 * anchors.
 */
using UnityEngine;

public class menu : MonoBehaviour {
  private Animator _anim;
  private CanvasGroup _canvasGroup;

  public void Awake() {
    _anim = this.GetComponent<Animator>();
    _canvasGroup = this.GetComponent<CanvasGroup>();
    RectTransform rect = this.GetComponent<RectTransform>();
    Vector2 offset = new Vector2(0,0);
    rect.offsetMin = offset;
    rect.offsetMax = offset;
  }
  public void Update()
  {
  }
}
