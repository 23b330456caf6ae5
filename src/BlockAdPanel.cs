/*
 * Holds the panel offering to unlock a level through a rewarded video, reachable through the
 * static Instance set in Awake.
 */
using UnityEngine;

public class BlockAdPanel : MonoBehaviour
{

    public static BlockAdPanel Instance;
    public GameObject noInternetPanel;
    public GameObject blockAdPanelContent;
    
    void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Called when the video fails to show: hides the unlock offer and shows the no-internet view
    /// instead.
    /// </summary>
    public void NoInternet()
    {
        this.noInternetPanel.SetActive(true);
        this.blockAdPanelContent.SetActive(false);
    }
 
    public void OpenLvlWithRewardedAd()
    {
        levelSelect.Instance.ShowRewardedAd();
    }
}
