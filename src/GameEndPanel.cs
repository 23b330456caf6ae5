/*
 * Shows a level's end result: the star images are filled up to a count, and the current and best
 * results are printed as value/max followed by the units.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEndPanel : MonoBehaviour
{
    public static GameEndPanel Instance;
    public Image[] Stars;
    public Sprite fullStar;
    public Sprite emptyStar;
    public Text currentResult;
    public Text bestResult;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The first count stars are full, the rest empty.
    /// </summary>
    public void SetStars(int count)
    {
        // With count 2 and three stars, images 0 and 1 get fullStar and image 2 gets emptyStar.
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].sprite = i < count ? fullStar : emptyStar;
        }
    }

    public void PrintCurrentAndBestResult(int current, int best, int max, string units)
    {
        currentResult.text = current + "/" + max + " " + units;
        bestResult.text = best + "/" + max + " " + units;
    }
}
