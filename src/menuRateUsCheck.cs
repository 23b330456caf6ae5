using UnityEngine;

public class menuRateUsCheck : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Stays hidden until ManekenLoader has cleared the first-launch flag, which defaults to 1.
        if (PlayerPrefs.GetInt("FirstLaunch", 1) == 1)
        {
            this.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
