using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Signs in to the leaderboard service and shows interstitial ads; one instance lives across
/// scene loads.
/// </summary>
public class PluginManager : MonoBehaviour {
  public static PluginManager instance { get; private set; }

  private void Awake() {
    // The title scene makes a new copy each time it loads; only the first one stays.
    if (instance != null) {
      Destroy(this.gameObject);
      return;
    }
    instance = this;
    DontDestroyOnLoad(this.gameObject);
    Social.localUser.Authenticate((bool success) => {
      Debug.Log(success ? "Signed in" : "Sign-in failed");
    });
  }

  public void ShowAlternateInterstitial() {
    if (Advertisement.IsReady("video"))
      Advertisement.Show("video");
  }
}
