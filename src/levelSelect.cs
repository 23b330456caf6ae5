/*
 * Runs the level selection screen and the unlock rules for eight crash-test levels. Each level's
 * best result is read from PlayerPrefs and turned into zero to three stars, and the total across
 * all levels decides whether a level is locked. DisplayLevel refreshes the buttons, slider, image,
 * lock icon and text for levelID. LoadLevel loads that level's scene, or opens the ad panel when
 * it is locked; a finished rewarded video then loads the same scene anyway. All these methods
 * share levelID, so it must be set by the buttons, Start or PlayNext first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Linq;


public class levelSelect : MonoBehaviour {


    /// <summary>
    /// Assigned in Awake; BlockAdPanel reaches ShowRewardedAd through it.
    /// </summary>
    public static levelSelect Instance;
    public Slider slider;
    public Text Name;
    public Text Description;
    public Text Progress;
    public Image level_image;
    public Button previous;
    public Button next;
    public Sprite fullStar;
    public Sprite emptyStar;
    /// <summary>
    /// Index 0..7 of the shown level, which picks the scene in LoadLevel and LoadLevelWithAd.
    /// NextLevel and PreviousLevel do not clamp it; only the button states keep it in range.
    /// </summary>
    int levelID;

    [Header("Level Images")]
    public Sprite[] LevelImages;
    [Header("Stars Images")]
    public Image[] Stars;

    [Header("block staff")]
    public GameObject IconblockObj;
    [Header("block staff")]
    public GameObject AdBlockPanel;
    /// <summary>
    /// Shows "collected/required" stars while a level is locked.
    /// </summary>
    public Text starsReqiuredCountText;

    void Awake()
    {
        Instance = this;
    }


    /// <summary>
    /// Returns true when levelID is locked, and also updates the lock icon and the stars text.
    /// Levels 0–2 are free; levels 3, 4, 5, 6 and 7 need 5, 7, 9, 12 and 15 total stars; any other
    /// id is free.
    /// </summary>
    bool BlockCheck()
    {
       
        int requiredStarsCount;
        switch (levelID)
        {
            case 0:
                requiredStarsCount = 0;
                break;
            
            case 1:
                requiredStarsCount = 0;
                break;
                
            case 2:
                requiredStarsCount = 0;
                break;

            case 3:
                requiredStarsCount = 5;
                break;

            case 4:
                requiredStarsCount = 7;
                break;

            case 5:
                requiredStarsCount = 9;
                break;

            case 6:
                requiredStarsCount = 12;
                break;

            case 7:
                requiredStarsCount = 15;
                break;

            default:
                requiredStarsCount = 0;
                break;

                
        }

        Debug.Log("total stars count: " + TotalStarsCount().ToString() + "\nrequired stars count: " + requiredStarsCount);

        // With 6 stars in total, level 4 (needs 7) shows the icon, sets the text to "6/7" and
        // returns true.
        if (TotalStarsCount() < requiredStarsCount)
        {
            IconblockObj.SetActive(true);
            
            starsReqiuredCountText.text = TotalStarsCount().ToString() + "/" + requiredStarsCount.ToString();

            return true;
        }
        else
        {
            IconblockObj.SetActive(false);
            return false;
        }
        
    }

    /// <summary>
    /// Sums over LevelImages.Length ids; LevelStarCount gives 0 past id 7, so extra images add
    /// nothing. Each call reads PlayerPrefs again, and BlockCheck calls it up to three times.
    /// </summary>
    int TotalStarsCount()
    {
        int starsCount = 0;

        for (int i = 0; i < LevelImages.Length; i++)
        {
            starsCount += LevelStarCount(i);
            Debug.Log("levelID: " +i.ToString() + "'starscount: " + LevelStarCount(i).ToString());
        }

        return starsCount;
    }

    /// <summary>
    /// Stars for one level, 0..3, from its saved best. These sums decide unlocking, by the same
    /// rules as the stars drawn by Level0–Level7.
    /// </summary>
    int LevelStarCount(int levelNumber)
    {
        switch (levelNumber)
        {
            case 0:
                // 66 is 200 / 3 in integer math, the same as in Level0: 150 km/h gives 2 stars,
                // and 198 or more gives 3.
                return Mathf.Clamp(PlayerPrefs.GetInt("CrashTestWallMaxSpeed", 0) / 66, 0 , 3);
               
            case 1:
               // 4 is 13 / 3 in integer math, the same divisor Level1 uses.
               return Mathf.Clamp(PlayerPrefs.GetInt("WallsCrashed", 0) / 4, 0, 3);
                

            case 2:
                // Float division, then truncation: 149.9 / 50 = 2.998, which gives 2 stars.
                return Mathf.Clamp((int)(PlayerPrefs.GetFloat("JumpSpeed", 0) / 50), 0, 3);
                

            case 3:
                return Mathf.Clamp((int)(PlayerPrefs.GetFloat("HeadOnCarCrashSpeed", 0) / 50), 0, 3);
               

            case 4:
                // 70 per star, so the 210 shown as the target is exactly 3 stars.
                return Mathf.Clamp((int)(PlayerPrefs.GetFloat("RampImpactSpeed", 0) / 70), 0, 3);
                

            case 5:
                return Mathf.Clamp((int)(PlayerPrefs.GetFloat("SideImpactSpeed", 0) / 70), 0, 3);
               

            case 6:
                return Mathf.Clamp((int)(PlayerPrefs.GetFloat("HeadOnCrashSpeed", 0) / 70), 0, 3);
                

            case 7:
                return Mathf.Clamp((int)(PlayerPrefs.GetFloat("SideImpact2CarsCrashSpeed", 0) / 70), 0, 3);
               

            default:
                return 0;
                
        }
    }

    
    void DisplayLevel()
    {
        
        
        // Next is disabled on the last image index and Previous on 0, which keeps levelID within
        // 0..Length−1 through the buttons.
        if (levelID >= LevelImages.Length -1)
        {
            next.interactable = false;    
        }
        else
        { 
            next.interactable = true;    
        }


        if (levelID == 0)
        {
            previous.interactable = false;
        }
        else
        {
            previous.interactable = true;
        }


        // Resets the text and empties the stars first, because the LevelN methods only fill stars
        // and never empty them.
        DefaultLevel();

        slider.value = levelID;
        level_image.sprite = LevelImages[levelID];

        // The return value is not used here; the call only refreshes the lock icon and text.
        BlockCheck();

        switch (levelID)
        {
           case 0:
                Level0();
                break;
                              
            case 1:
                Level1();
                break;

            case 2:
                Level2();
                break;

            case 3:
                Level3();
                break;             

            case 4:
                Level4();
                break;

            case 5:
                Level5();
                break;

            case 6:
                Level6();
                break;

            case 7:
                Level7();
                break;

            // Ids beyond 7 keep the placeholder text from DefaultLevel.
            default:
                DefaultLevel();
                break;
        }
    }

    public void NextLevel()
    {

        levelID++;
        DisplayLevel();
    }

    public void PreviousLevel()
    {

        levelID--;
        DisplayLevel();
    }

    void Start ()
    {

        // Starts on the level of the current scene, or 0 for any other scene.
        GetCurrLevel();
        Debug.Log("levelID: " + levelID);
        // The slider covers ids 0 to the last image index.
        slider.maxValue = LevelImages.Length - 1;
        slider.value = levelID;
        DisplayLevel ();

    }

    void DefaultLevel()
    {
        
        Name.text = "under construction";
        Description.text = "under construction";
        Progress.text = "under construction";

        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].sprite = emptyStar;
        }
    }

    void Level0()
    {

        Name.text = "crash test";
        Description.text = "smash the car against the wall";

        int speed = PlayerPrefs.GetInt("CrashTestWallMaxSpeed", 0);
        int min_speed = 200; 
        // min_speed / 3 = 66, so 132 km/h gives 2 stars and 198 gives 3, while the progress text
        // measures against 200.
        int starCount = speed / (min_speed / 3);

        if (starCount > 3)
        {
            starCount = 3;
        }    

        for (int i = 0; i < starCount; i++)
        {
            Stars[i].sprite = fullStar;
        }
         
        Progress.text = "progress: " + speed + "/" + min_speed + " km/h";
    }

    void Level1()
    {

        Name.text = "wall crash";
        Description.text = "destroy as many walls as you can";

        int destr_walls = PlayerPrefs.GetInt("WallsCrashed", 0);
        int walls_starsize = 13;

        // 13 / 3 = 4 in integer math, so each 4 walls give a star: 12 walls give 3 stars while the
        // text shows "/13".
        int starCount = destr_walls / (walls_starsize / 3);

        if (starCount > 3)
        {
            starCount = 3;
        }

        // Only this level also caps the count at the number of star images; the other LevelN loops
        // cap at 3 alone.
        if (starCount > Stars.Length)
        {
            starCount = Stars.Length;
        }

        for (int i = 0; i < starCount; i++)
        {
            Stars[i].sprite = fullStar;
        }

        Progress.text = "progress: " + destr_walls + "/" + walls_starsize + " walls";
    }

    void Level3()
    {

        Name.text = "Head On Car Crash";
        Description.text = "check the car in the head on crash";


        // The cast comes before division, matching LevelStarCount case 3; the 150 shown as the
        // target is 3 × 50.
        int starCount = (int)PlayerPrefs.GetFloat("HeadOnCarCrashSpeed", 0) / 50;

        if (starCount > 3)
        {
            starCount = 3;
        }

        for (int i = 0; i < starCount; i++)
        {
            Stars[i].sprite = fullStar;
        }

        Progress.text = "progress: " + ((int)PlayerPrefs.GetFloat("HeadOnCarCrashSpeed", 0)).ToString() + "/150 km/h";
    }

    void Level4()
    {
        Name.text = "Ramp Crash";
        Description.text = "jump from the insane ramp and get to the finish";

        // Same 70-per-star rule as LevelStarCount case 4.
        int starCount = (int)PlayerPrefs.GetFloat("RampImpactSpeed", 0) / 70;

        if (starCount > 3)
        {
            starCount = 3;
        }

        for (int i = 0; i < starCount; i++)
        {
            Stars[i].sprite = fullStar;
        }

        Progress.text = "progress: " + (int)PlayerPrefs.GetFloat("RampImpactSpeed", 0) + "/210 km/h";
    }

    void Level5()
    {
        Name.text = "Side Impact Test";
        Description.text = "check the car in the side impact test";

        int starCount = (int)PlayerPrefs.GetFloat("SideImpactSpeed", 0) / 70;
        if (starCount > 3)
        {
            starCount = 3;
        }

        for (int i = 0; i < starCount; i++)
        {
            Stars[i].sprite = fullStar;
        }

        Progress.text = "progress: " + (int)PlayerPrefs.GetFloat("SideImpactSpeed", 0) + "/210 km/h";
    }

    void Level6()
    {
        Name.text = "Head On Crash";
        Description.text = "check the car in the head on collision with a wall";

        int starCount = (int)PlayerPrefs.GetFloat("HeadOnCrashSpeed", 0) / 70;

        if (starCount > 3)
        {
            starCount = 3;
        }

        for (int i = 0; i < starCount; i++)
        {
            Stars[i].sprite = fullStar;
        }

        Progress.text = "progress: " + (int)PlayerPrefs.GetFloat("HeadOnCrashSpeed", 0) + "/210 km/h";
    }

    void Level7()
    {
        Name.text = "side impact 2 cars";
        Description.text = "check the car in the side impact with 2 cars";

        int starCount = (int)PlayerPrefs.GetFloat("SideImpact2CarsCrashSpeed", 0) / 70;

        if (starCount > 3)
        {
            starCount = 3;
        }

        for (int i = 0; i < starCount; i++)
        {
            Stars[i].sprite = fullStar;
        }

        Progress.text = "progress: " + (int)PlayerPrefs.GetFloat("SideImpact2CarsCrashSpeed", 0) + "/210 km/h";
    }

    void Level2()
    {

        Name.text = "jump crash";
        Description.text = "avoid glasses on your way and jump into the wall";

        int starCount = (int)PlayerPrefs.GetFloat("JumpSpeed", 0) / 50;

        if (starCount > 3)
        {
            starCount = 3;
        }

        for (int i = 0; i < starCount; i++)
        {
            Stars[i].sprite = fullStar;
        }

        Progress.text = "progress: " + (int)PlayerPrefs.GetFloat("JumpSpeed", 0) + "/150 km/h";
    }

    /// <summary>
    /// Uses the "levelOpenRewardVideo" placement. When it is not ready, the method logs and returns
    /// with no callback, so the ad panel stays as it is.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (!Advertisement.IsReady("levelOpenRewardVideo"))
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", "levelOpenRewardVideo"));

            return;
        }

        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("levelOpenRewardVideo", options);
    }

    /// <summary>
    /// Finished loads levelID's scene without the lock check; Skipped only logs; Failed switches
    /// the ad panel to its no-internet view.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                LoadLevelWithAd();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                BlockAdPanel.Instance.NoInternet();
                break;
        }
    }

    /// <summary>
    /// Advances from the level of the current scene and wraps to 0 after the last id. When the next
    /// level is locked, levelID is already its id, so a finished rewarded video loads that level.
    /// </summary>
    public void PlayNext()
    {
        // Resets levelID to the level of the current scene before stepping on.
        this.GetCurrLevel();
        // This check is for the current level; both branches then step and wrap levelID the same
        // way.
        if (this.BlockCheck())
        {
            this.levelID++;

            // With 8 images, stepping from id 7 wraps to 0.
            if (levelID >= LevelImages.Length)
            {
                this.levelID = 0;
            }

            // The lock that counts is the next level's: LoadLevel opens the ad panel only when
            // that one is locked.
            this.LoadLevel();
            
        }
        else
        {
            this.levelID++;

            if (levelID >= LevelImages.Length)
            {
                this.levelID = 0;
                this.LoadLevel();
            }
            else
            {
                this.LoadLevel();
            }
        }
        
    }

    /// <summary>
    /// Maps the active scene's name to levelID; the names match those loaded in LoadLevel, and an
    /// unknown scene maps to 0.
    /// </summary>
    void GetCurrLevel()
    {
        Debug.Log("scene name: " + SceneLoader.Instance.GetCurrSceneName());
        switch(SceneLoader.Instance.GetCurrSceneName())
        {
            case "WallCrashTest":
                levelID = 0;
                break;

            case "ManyWallsCrashTest":
                levelID = 1;
                break;

            case "GlassWallCrashTest":
                levelID = 2;
                break;

            case "HeadOnCarCrashTest":
                levelID = 3;
                break;

            case "RampCrashTest":
                levelID = 4;
                break;

            case "SideImpactCrashTest":
                levelID = 5;
                break;

            case "HeadOnCrashTest":
                levelID = 6;
                break;

            case "SideImpact2CarsCrashTest":
                levelID = 7;
                break;

            default:
                levelID = 0;
                break;
        }
    }

    /// <summary>
    /// Same id-to-scene mapping as LoadLevel but with no lock check; an unknown id loads the first
    /// level.
    /// </summary>
    void LoadLevelWithAd()
    {
        switch (levelID)
            {
            case 0:
                SceneLoader.Instance.LoadLevelByName("WallCrashTest");
                break;

            case 1:
                SceneLoader.Instance.LoadLevelByName("ManyWallsCrashTest");
                break;

            case 2:
                SceneLoader.Instance.LoadLevelByName("GlassWallCrashTest");
                break;

            case 3:
                SceneLoader.Instance.LoadLevelByName("HeadOnCarCrashTest");
                break;

            case 4:
                SceneLoader.Instance.LoadLevelByName("RampCrashTest");
                break;

            case 5:
                SceneLoader.Instance.LoadLevelByName("SideImpactCrashTest");
                break;

            case 6:
                SceneLoader.Instance.LoadLevelByName("HeadOnCrashTest");
                break;

            case 7:
                SceneLoader.Instance.LoadLevelByName("SideImpact2CarsCrashTest");
                break;

            default:
                SceneLoader.Instance.LoadLevelByName("WallCrashTest");
                break;
        }
    }

    public void LoadLevel ()
    {

        // A locked level opens the ad panel, and BlockCheck has already updated the icon and text;
        // an unlocked id outside 0..7 loads nothing.
        if (BlockCheck())
        {
            this.AdBlockPanel.SetActive(true);
        }

        else
        {
            switch (levelID)
            {
                case 0:
                    SceneLoader.Instance.LoadLevelByName("WallCrashTest");
                    break;

                case 1:
                    SceneLoader.Instance.LoadLevelByName("ManyWallsCrashTest");
                    break;

                case 2:
                    SceneLoader.Instance.LoadLevelByName("GlassWallCrashTest");
                    break;

                case 3:
                    SceneLoader.Instance.LoadLevelByName("HeadOnCarCrashTest");
                    break;

                case 4:
                    SceneLoader.Instance.LoadLevelByName("RampCrashTest");
                    break;

                case 5:
                    SceneLoader.Instance.LoadLevelByName("SideImpactCrashTest");
                    break;

                case 6:
                    SceneLoader.Instance.LoadLevelByName("HeadOnCrashTest");
                    break;

                case 7:
                    SceneLoader.Instance.LoadLevelByName("SideImpact2CarsCrashTest");
                    break;
            }
        }
	}

}
