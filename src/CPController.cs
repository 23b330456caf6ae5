using UnityEngine;

/// <summary>
/// Checkpoint course. Only the current checkpoint is shown, and the arrow points at it.
/// </summary>
public class CPController : MonoBehaviour
{
    public static CPController Instance;
    public Transform[] CheckPoints;
    public int CPCounter;
    public Transform currCP;
    public GameObject UICAM;
    public GameObject arrow;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        for (int i = 0; i < CheckPoints.Length; i++)
        {
            CheckPoints[i].gameObject.SetActive(i == CPCounter);
        }
        currCP = CheckPoints[CPCounter];
        // ArrowScript hides the arrow in its Awake. It is shown here, once currCP is set.
        arrow.SetActive(true);
    }

    /// <summary>
    /// Hides the current checkpoint and shows the next. After the last it starts again from the first.
    /// </summary>
    public void NextCP()
    {
        CheckPoints[CPCounter].gameObject.SetActive(false);
        CPCounter = (CPCounter + 1) % CheckPoints.Length;
        currCP = CheckPoints[CPCounter];
        currCP.gameObject.SetActive(true);
    }
}
