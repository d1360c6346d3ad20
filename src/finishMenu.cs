/*
 * When enabled, reloads the saved records, then fills the end-of-run screen with this run's speed,
 * points, distance and the count read from levelManager's dstry, next to the stored bests. Any
 * current value equal to its stored best is tinted red.
 */
using UnityEngine;
using UnityEngine.UI;

public class finishMenu : MonoBehaviour {
  [SerializeField]
  private Text   speed;
  [SerializeField]
  private Text   points;
  [SerializeField]
  private Text   distance;
  [SerializeField]
  private Text   dstry;
  
  [SerializeField]
  private Text   bestSpeed;
  [SerializeField]
  private Text   bestPoints;
  [SerializeField]
  private Text   bestDistance;
  [SerializeField]
  private Text   bestDstry;

  private void OnEnable() {
    // Loading first makes the best fields reflect the saved file before they are compared and
    // displayed.
    gameManager.instance.LoadData();
    // The shown speed is five times the level value: a level speed of 4 displays as 20, and 20 is
    // also what gets compared with the best.
    speed.text = (levelManager.instance.speed * 5).ToString();
    if (levelManager.instance.speed * 5 == gameManager.instance.bestSpeed) {
      speed.color = Color.red;
    }
    points.text = levelManager.instance.points.ToString();
    if (levelManager.instance.points == gameManager.instance.bestPoints) {
      points.color = Color.red;
    }
    distance.text = string.Format("{0}m", Mathf.Round(levelManager.instance.distTravel));
    // Distance is rounded before comparing, so 12.6 shows as "13m" and matches a stored best of
    // 13.
    if (Mathf.RoundToInt(levelManager.instance.distTravel) == gameManager.instance.bestDistance) {
      distance.color = Color.red;
    }
    dstry.text = levelManager.instance.dstry.ToString();
    if (levelManager.instance.dstry == gameManager.instance.bestDstry) {
      dstry.color = Color.red;
    }
    
    
    bestSpeed.text = gameManager.instance.bestSpeed.ToString();
    bestPoints.text = gameManager.instance.bestPoints.ToString();
    bestDistance.text = string.Format("{0}m", gameManager.instance.bestDistance);
    bestDstry.text = gameManager.instance.bestDstry.ToString();
  }

}
