using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ManyWallsCTGameController : MonoBehaviour
{
    public static ManyWallsCTGameController Instance;
    public int CrashedWallsCount;
    // Seconds that the walls get to fall before they are counted.
    public float fallTime = 3f;
    public Text wallsText;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The car is entering the walls. Once they have fallen, their count is the round's result.
    /// </summary>
    public void WallCollision()
    {
        StartCoroutine(RoundEnd());
    }

    IEnumerator RoundEnd()
    {
        yield return new WaitForSeconds(fallTime);
        if (CrashedWallsCount > PlayerPrefs.GetInt("WallsCrashed", 0))
        {
            PlayerPrefs.SetInt("WallsCrashed", CrashedWallsCount);
        }
        wallsText.text = CrashedWallsCount.ToString();
    }
}
