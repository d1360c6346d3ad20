using UnityEngine.Advertisements;

public class adManager {

  private static adManager _instance;
  private adManager() {
    Advertisement.Initialize("ADS_GAME_ID");
  }
  public static adManager instance {
    get {
      // Created lazily on first access, like gameManager.
      return _instance ?? (_instance = new adManager());
    }
  }

  /// <summary>
  /// The revive menu is offered only when a rewarded ad can be shown.
  /// </summary>
  public bool AdMenuShow() {
    return Advertisement.IsReady("rewardedVideo");
  }

  public void AdRewardShow() {
    Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
  }

  private void HandleShowResult(ShowResult result) {
    // A watched ad gives one life, so KillPlyr takes its escape branch; otherwise lives is -1
    // and the player dies.
    if (result == ShowResult.Finished)
      levelManager.instance.lives = 1;
    levelManager.instance.KillPlyr();
  }
}
