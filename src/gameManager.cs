/*
 * Holds a lazily created global instance, not a scene component, which keeps the current run's
 * stats, the saved bests and the running totals. It also switches scenes. SaveData builds a
 * GameData record from bests and run values and writes it as JSON to a file in the persistent data
 * folder; LoadData reads it back into the best and total properties.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class gameManager {

  private static gameManager _instance;
  private gameManager() {
  }
  public static gameManager instance {
    get {
      // The instance is created on first access and shared from then on.
      return _instance ?? (_instance = new gameManager());
    }
  }

  public int currentLvl               { get;      private set; }

  public int speed                    { get;      private set; }
  public int points                   { get;      private set; }
  public int distance                 { get;      private set; }
  public int dstry                    { get;      private set; }

  public int bestSpeed                { get;      private set; }
  public int bestPoints               { get;      private set; }
  public int bestDistance             { get;      private set; }
  public int bestDstry                { get;      private set; }

  public int totalPoints              { get;      private set; }
  public int totalDistance            { get;      private set; }
  public int totalDstry               { get;      private set; }

  public void AddPoints(int pointsToAdd) {
    points = pointsToAdd;
  }

  public void AddDistance(int distanceToAdd) {
    distance = distanceToAdd;
  }
  public void AddSpeed(int speedToAdd) {
    speed = speedToAdd;
  }
  public void AddDstry(int dstryToAdd) {
    dstry = dstryToAdd;
  }
  public void LoadLvl(int lvlIndex) {
    // If the requested index is already the active scene, nothing is reloaded.
    currentLvl = SceneManager.GetActiveScene().buildIndex;
    if (currentLvl == lvlIndex)
      return;
    SceneManager.LoadScene(lvlIndex);
    currentLvl = lvlIndex;
  }
  public void ResetLvl() {
    // Reloads the active scene by its build index without blocking the current frame.
    SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
  }

  public void SaveData() {
    GameData data         = new GameData();

    // Each best keeps the larger of the stored best and this run: with bestPoints 50 and points
    // 70, 70 is written. The in-memory bests stay unchanged until LoadData runs.
    data.speed            = bestSpeed < speed ? speed : bestSpeed;
    data.points           = bestPoints < points ? points : bestPoints;
    data.distance         = bestDistance < distance ? distance : bestDistance;
    data.dstry            = bestDstry < dstry ? dstry : bestDstry;
    
    // Totals add this run onto the loaded totals, so 200 total points plus 70 saves 270.
    data.totalPoints      = totalPoints + points;
    data.totalDistance    = totalDistance + distance;
    data.totalDstry       = totalDstry + dstry;

    File.WriteAllText(Application.persistentDataPath + "/gameData.dat", JsonUtility.ToJson(data));
  }

  public void LoadData() {
    // With no file, every field keeps its current value, which is zero for a new instance.
    if (File.Exists(Application.persistentDataPath + "/gameData.dat")) {
      GameData data       = null;
      try {
        data              = JsonUtility.FromJson<GameData>(File.ReadAllText(Application.persistentDataPath + "/gameData.dat"));
      } catch (System.ArgumentException) {
      }
      // Malformed JSON raises an ArgumentException, which is swallowed here, and the fields are
      // left untouched.
      if (data == null)
        return;

      bestSpeed           = data.speed;
      bestPoints          = data.points;
      bestDistance        = data.distance;
      bestDstry           = data.dstry;

      totalPoints         = data.totalPoints;
      totalDistance       = data.totalDistance;
      totalDstry          = data.totalDstry;
    }
  }
}
[System.Serializable]
class GameData {
    public int speed;
    public int points;
    public int distance;
    public int dstry;

    public int totalPoints;
    public int totalDistance;
    public int totalDstry;
}
