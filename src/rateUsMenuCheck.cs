using UnityEngine;

public class rateUsMenuCheck : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Hidden on first launch. The object appears only once ManekenLoader has stored 0.
        if(PlayerPrefs.GetInt("FirstLaunch", 1) == 1)
        {
            this.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
