using UnityEngine;

public class CityCP : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {

        // if player
        if (other.tag == "Player")
        {

            CPController.Instance.NextCP(); // move cp to the next one
        }
    }

}
