/*
 * Runs the head-on car crash round: a cinematic intro, a countdown that hands control to the
 * player and starts the bot car, detection of the approach, a slow-motion crash view and the
 * results panel. Update watches the distance between the two cars. When it drops under 35 units,
 * PreCrash records the player's speed, switches to the end camera and slows time. Ten real seconds
 * later ShowRoundStat scores the run, keeping the best speed in PlayerPrefs under
 * "HeadOnCarCrashSpeed" at one star per 50 km/h, up to three.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;
using UnityEngine.Analytics;


public class HeadOnCarCrashTestGameController : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so the most recently awakened controller is the one reached through it.
	/// </summary>
	public static HeadOnCarCrashTestGameController Instance;
	public RCC_CustomizerExample CE;

	public GameObject dashboard;
	public GameObject control;
	public GameObject RCCCAMERA;
	public GameObject GameEndCam;
	public GameObject pauseBtn;
	public GameObject roundEndPanel;
	public GameObject SlowMoButton;

	public GameObject rateUsPanel;

	public UnityEngine.UI.Text CrashSpeedString;
	public UnityEngine.UI.Text CarDeformString;
	public UnityEngine.UI.Text ChanceToSurviveString;
	public UnityEngine.UI.Text CurrResult;
	public UnityEngine.UI.Text Itog;

	public UnityEngine.UI.Text roundEndText;
	public UnityEngine.UI.Text bestResult;

	public GameObject distanceSlider;

	public GameObject RCCCAVNAS;


	public Sprite emptyStar;
	public Sprite fullStar;
	public Image[] Stars;
	public Image[] EndStars;

	public GameObject endCam;
	/// <summary>
	/// Latches the approach trigger so PreCrash runs once per scene, even while the cars stay
	/// within range.
	/// </summary>
	private bool preCrashCalled;
	/// <summary>
	/// Player speed captured in PreCrash; every later result uses this value and not the speed
	/// after impact.
	/// </summary>
	private float crashSpeed;

	void Awake()
    {
        // Time scale is global and survives scene loads, so a round left at 0.1 would otherwise
        // slow the next scene.
        Time.timeScale = 1;
        Instance = this;
    }

	void Start () {

		control.SetActive (false);
		StartCoroutine (CinCam());

		foreach (var star in EndStars)
        {
            star.sprite = emptyStar;
        }
		foreach (var star in Stars)
        {
            star.sprite = emptyStar;
        }

        // One star per full 50 of the stored best: 120 gives 2 stars, 160 gives 3, and the count
        // is capped at the number of star images.
        int result =(int) PlayerPrefs.GetFloat("HeadOnCarCrashSpeed", 0);
        int starscount = result / 50;
        if (starscount > Stars.Length)
        {
            starscount = Stars.Length;
        }
        for (int i = 0; i < starscount; i++)
        {
            Stars[i].sprite = fullStar;
        }

        bestResult.text = ((int)PlayerPrefs.GetFloat("HeadOnCarCrashSpeed", 0)).ToString()+"/150 km/h";

    }

    IEnumerator CinCam()
    {
    	yield return new WaitForSeconds (0.1f);
    	FindObjectOfType<RCC_Camera>().ChangeCamera( RCC_Camera.CameraMode.CINEMATIC );
        CE.LoadStats();
    }

    public void GameStart()
    {
    	StartCoroutine(Countdown());
    }

    IEnumerator Countdown()
    {
    	// After 0.3 s the camera goes to third-person, and after 3 more seconds the controls, HUD
    	// and the bot's AI driver are switched on.
    	yield return new WaitForSeconds (0.3f);
    	FindObjectOfType<RCC_Camera>().ChangeCamera( RCC_Camera.CameraMode.TPS );
    	yield return new WaitForSeconds (3f);
    	control.SetActive (true);
    	pauseBtn.SetActive (true);
		distanceSlider.SetActive (true);
		dashboard.SetActive (true);
		BotCarContainer.Instance.currCar.GetComponent<RCC_AICarController> ().enabled = true;
    }

    void FixedUpdate()
	{
		Debug.Log("Distance: "+Vector3.Distance(BotCarContainer.Instance.currCar.position, CarContainer.Instance.currCar.transform.position));
	}

    void Update()
    {

        // The 35-unit distance between the two car positions is the crash trigger; the flag makes
        // it fire only once.
        if (Vector3.Distance(BotCarContainer.Instance.currCar.position, CarContainer.Instance.currCar.transform.position) < 35 && !this.preCrashCalled)
        {
            this.preCrashCalled = true;
            PreCrash();
        }
    }

    public void PreCrash()
    {

         dashboard.SetActive (false);
    	control.SetActive (false);
    	pauseBtn.SetActive (false);
        distanceSlider.SetActive(false);
        // Speed is read before impact, so the score reflects the approach speed.
        this.crashSpeed = CarContainer.Instance.currCar.GetComponent<RCC_CarControllerV3>().speed;

        FindObjectOfType<RCC_Camera>().gameObject.SetActive(false);
        this.endCam.SetActive(true);
        // Places the end camera 25 units along z from the player's car, keeping its own x and y.
        this.endCam.transform.position = new Vector3(this.endCam.transform.position.x, this.endCam.transform.position.y, CarContainer.Instance.currCar.transform.position.z + 25);
        this.endCam.GetComponent<CameraSlide>().StartSlide(BotCarContainer.Instance.currCar.transform);
        this.endCam.GetComponent<CameraFollow>().target = CarContainer.Instance.currCar.transform;
        // Slow motion at 0.1; DelayedGameEnd waits in real time, so ten real seconds pass, which
        // is about one second of game time.
        Time.timeScale = 0.1f;
        StartCoroutine(DelayedGameEnd());

    }

    IEnumerator DelayedGameEnd()
    {
        yield return new WaitForSecondsRealtime(10);
        ShowRoundStat();
    }

    public void ShowRoundStat()
    {
        Time.timeScale = 1f;

        // Normal time is restored first, then the camera slide moves on to the player's car.
        this.endCam.GetComponent<CameraSlide>().StartSlide(CarContainer.Instance.currCar.transform);

        CarContainer.Instance.currCar.GetComponent<RCC_CarControllerV3>().canControl = false;

        BotCarContainer.Instance.currCar.GetComponent<RCC_AICarController>().enabled = false;

        Analytics.CustomEvent("HeadOnCarCrashTest FINISHED");

        this.StartCoroutine(this.DelayedAd());

        // The cast comes before division: 149.9 becomes 149, and 149 / 50 = 2 stars; the count is
        // capped at 3.
        int starscount = (int)crashSpeed / 50;
        if (starscount > 3)
        {
            starscount = 3;
        }

        // GetFloat without a default returns 0 for a missing key, so the first positive result is
        // always stored.
        if (PlayerPrefs.GetFloat("HeadOnCarCrashSpeed") < this.crashSpeed)
        {
            PlayerPrefs.SetFloat("HeadOnCarCrashSpeed", this.crashSpeed);
        }

        GameEndPanel.Instance.SetStars(starscount);
        GameEndPanel.Instance.PrintCurrentAndBestResult((int)this.crashSpeed, (int)PlayerPrefs.GetFloat("HeadOnCarCrashSpeed",0), 150, "km/h");

        // Deformation is the speed plus a random offset within ±70% of it, clamped to 0..100. For
        // a speed of 100 the range is 30..170, which clamps to 30..100.
        float carDeform = Mathf.Clamp(crashSpeed + UnityEngine.Random.Range((crashSpeed - crashSpeed * 0.3f) * (-1), (crashSpeed  - crashSpeed * 0.3f)), 0 ,100);
        // Survivability is 100 minus the speed plus a random offset within ±50% of it, clamped.
        // For a speed of 40 the range is 20..60, so survival falls between 40 and 80%.
        float survivability = 100 - Mathf.Clamp(crashSpeed + UnityEngine.Random.Range((crashSpeed - crashSpeed * 0.5f) * (-1), (crashSpeed  - crashSpeed * 0.5f)), 0 ,100);

        // += appends to the label's existing text, so that text acts as a prefix.
        this.CrashSpeedString.text +=  ((int)crashSpeed).ToString() + "km/h";
        this.CarDeformString.text += carDeform + "%";
        this.ChanceToSurviveString.text += survivability + "%";

        this.roundEndPanel.SetActive (true);
        this.roundEndPanel.GetComponent<Animator> ().SetTrigger("gameEnd");
    }

    IEnumerator DelayedAd()
    {
        // Waits in real time, then shows the rate-us panel and an ad.
        yield return new WaitForSecondsRealtime(1);
        rateUsPanel.SetActive(true);
        Advertisement.Show();
    }

    public void Restart()
    {
        // Every navigation button hides RCCCAVNAS before asking SceneLoader for the scene.
        RCCCAVNAS.SetActive(false);
        SceneLoader.Instance.LoadLevelByName(null);
    }

    public void Back2Garage()
    {
        RCCCAVNAS.SetActive(false);
        SceneLoader.Instance.LoadLevelByName("garage 1");
    }

    public void Quit2Menu()
    {
        RCCCAVNAS.SetActive(false);
        SceneLoader.Instance.LoadLevelByName("garage");
    }
}
