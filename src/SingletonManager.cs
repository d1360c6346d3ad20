using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Every Unity message here has an empty body, so the component has no effect at runtime.
/// </summary>
public class SingletonManager : MonoBehaviour
{
    void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
