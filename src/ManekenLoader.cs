/*
 * Places this object at spawn point 1 or 2 from the saved "SpawnPoint" and activates the saved
 * dummy. It then stores spawn point 2 and clears FirstLaunch, so only the first visit uses SP1.
 */
using UnityEngine;

public class ManekenLoader : MonoBehaviour
{
    public GameObject[] Manekens;
    public Transform SP1;
    public Transform SP2;
    // Start is called before the first frame update
    void Start()
    {
        // A stored value other than 1 or 2 leaves the transform unchanged.
        switch(PlayerPrefs.GetInt("SpawnPoint", 1))
        {
            case 1:
                transform.position = SP1.position;
                transform.rotation = SP1.rotation;
                break;

            case 2:
                transform.position = SP2.position;
                transform.rotation = SP2.rotation;
                break;
        }

        // The index written by ManekenChoose, defaulting to 0.
        Manekens[PlayerPrefs.GetInt("Maneken", 0)].SetActive(true);
        PlayerPrefs.SetInt("SpawnPoint", 2);
        PlayerPrefs.SetInt("FirstLaunch", 0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
