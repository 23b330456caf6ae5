/*
 * Moves a camera slide across the dummies with wraparound, then saves the chosen index as
 * "Maneken" and loads the next scene.
 */
using UnityEngine;

public class ManekenChoose : MonoBehaviour
{
    public Transform[] Manekens;
    private int i = 0;

    public CameraSlide CS;

    public GameObject Canvas;
    // Start is called before the first frame update
    void Start()
    {
        CS.StartSlide(Manekens[i]);
    }

    public void NextManeken()
    {
        // With 3 dummies, Next from index 2 wraps to 0, and Previous from 0 wraps to 2.
        i++;
        if(Manekens.Length <= i)
        {
            i = 0;
        }

        CS.StartSlide(Manekens[i]);
    }

    public void PreviousManeken()
    {
        i--;
        if(i < 0)
        {
            i = Manekens.Length - 1;
        }

        CS.StartSlide(Manekens[i]);
    }

    public void ChooseManeken()
    {
        PlayerPrefs.SetInt("Maneken", i);
        SceneLoader.Instance.LoadNextScene();
        Canvas.SetActive(false);
    }
}
