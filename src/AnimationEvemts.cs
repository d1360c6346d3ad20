using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Animation event target; its only real action hides the whole object.
/// </summary>
public class AnimationEvemts : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Called from an animation event, so the name must match the clip's event.
    /// </summary>
    public void DeactivateObject()
    {
        gameObject.SetActive(false);
    }
}
