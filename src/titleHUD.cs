/*
 * Runs a title screen. On start it fades out the overlay, shows the initial menu, loads saved
 * records through gameManager.instance and writes the best and total stats into text fields. It
 * then starts an endless coroutine that slowly shifts the sky sprite between random hues. Escape
 * acts like the Back button, which either triggers the stats animator's "out" or quits when the
 * current menu is named "MainMenu".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class titleHUD:MonoBehaviour
{
    [SerializeField] private AudioClip btnClickSound;
    [SerializeField] private menu currentMenu;
    [SerializeField] private Image overlay;

    [SerializeField] private Text speed;
    [SerializeField] private Text point;
    [SerializeField] private Text distance;
    [SerializeField] private Text dstry;

    [SerializeField] private Text totalPoints;
    [SerializeField] private Text totalDistance;
    [SerializeField] private Text totalDstry;

    [SerializeField]SpriteRenderer _sky;

    private menu lastMenu;
    private AudioSource audioSrc;
    

    public Animator stats;

    void Start()
    {
        // This must be set before ShowMenu below, because ShowMenu plays the click sound through
        // audioSrc.
        audioSrc = GetComponent<AudioSource>();
        overlay.CrossFadeAlpha(0, 1.0f, true);

        ShowMenu(currentMenu);

        // Loading comes first so that the best and total fields read below hold saved values.
        gameManager.instance.LoadData();
        speed.text = gameManager.instance.bestSpeed.ToString();
        point.text = gameManager.instance.bestPoints.ToString();
        distance.text = string.Format("{0}m", gameManager.instance.bestDistance);
        dstry.text = gameManager.instance.bestDstry.ToString();

        totalPoints.text = gameManager.instance.totalPoints.ToString();
        totalDistance.text = string.Format("{0}m", gameManager.instance.totalDistance);
        totalDstry.text = gameManager.instance.totalDstry.ToString();
        StartCoroutine(nameof(BGColorCo));
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackBtn_Click();
        }
    }



    public void BackBtn_Click()
    {
        audioSrc.PlayOneShot(btnClickSound);

        if (currentMenu != null)
        {
            if (currentMenu.name != "MainMenu")
            {
                stats.ResetTrigger("out");
                stats.SetTrigger("out");
            }                
            else
            {
                Application.Quit();
            }    
        }
        
    }

    public void LvlPlay_Click(int levelIndex)
    {
        // The overlay fades back to opaque over one second, covering the screen while the level
        // loads.
        overlay.CrossFadeAlpha(1, 1.0f, true);
        audioSrc.PlayOneShot(btnClickSound);
        gameManager.instance.LoadLvl(levelIndex);
    }

    public void ShowMenu(menu menu)
    {
        if (currentMenu != null)
        {
            lastMenu = currentMenu;
        }

        audioSrc.PlayOneShot(btnClickSound);

        currentMenu = menu;
        if (menu != null)
        {
            menu.gameObject.GetComponent<Animator>().ResetTrigger("in");
            menu.gameObject.GetComponent<Animator>().SetTrigger("in");
        }            
    }

    IEnumerator BGColorCo()
    {
        while (true)
        {
            // Only the hue is random, from 0 to 360; saturation and value stay at 0.6, so each
            // target is equally muted.
            ColorHSV randomHSV = new ColorHSV(Random.Range(0f, 360f), 0.6f, 0.6f, 1f);
            Color randColor = randomHSV.ToColor();

            // The start colour is captured once per cycle, so Lerp blends between two fixed
            // colours.
            Color skyColor = _sky.color;
            float elapsedTime = 0f;

            while (elapsedTime < 1)
            {
                // Dividing by 10 makes each blend take about ten seconds; at 60 fps each frame
                // adds roughly 0.0017.
                elapsedTime += (Time.deltaTime / 10);
                
                _sky.color = Color.Lerp(skyColor, randColor, elapsedTime);
                yield return null;
            }
        }
    }

}
