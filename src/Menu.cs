/*
 * Handles the main menu buttons: logs analytics events, opens store pages built from the company
 * and product names, and sends the drive button to dummy selection on a first launch or to the
 * garage afterwards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class Menu : MonoBehaviour {

	private string compName;
	private string appName;

	void Awake()
	{
		compName = Application.companyName;
		appName = Application.productName;

		// Spaces are removed from both names and apostrophes from the product name, so they can be
		// joined into the store identifiers used in the URLs.
		compName = compName.Replace (" ", string.Empty);
        appName = appName.Replace(" ", string.Empty);
        appName = appName.Replace("'", string.Empty);
    }

	void Start()
	{
		if (PlayerPrefs.GetInt ("FirstLaunch", 1) == 1) 
		{
            // On a first launch the vehicle handling is forced to the simulator behavior.
            RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
		}
	}

	public void RateUs()
	{
        Analytics.CustomEvent("MENU: rate us pressed");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com." + compName + "." + appName);
	}

	public void MoreGames()
	{
        Analytics.CustomEvent("MENU: more games pressed");
        Application.OpenURL ("https://play.google.com/store/apps/developer?id=" + compName);
	}

	public void PrivacyPolicy()
	{
		Application.OpenURL("https://privacy-policy.example/");
	}

	public void ManekenChoose()
	{
        LoadScene("ManekenChoose");
	}
	
	public void DriveButton()
	{
        Analytics.CustomEvent("MENU: start pressed");
        // FirstLaunch counts as 1 until ManekenLoader stores 0, so the dummy choice comes first
        // only until a level has loaded a dummy.
        if (PlayerPrefs.GetInt("FirstLaunch", 1) == 1)
        {
            LoadScene("ManekenChoose");
        }

        else
        {
            LoadScene("garage");

        }
	}

    private void LoadScene(string sceneName)
    {
        SceneLoader.Instance.LoadLevelByName(sceneName);
    }
}
