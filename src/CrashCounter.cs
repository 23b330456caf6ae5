using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the objects crashed in a level and shows the count on a text.
/// </summary>
public class CrashCounter : MonoBehaviour
{
    public Text countText;
    public int count;

    protected void AddCrash()
    {
        count++;
        countText.text = count.ToString();
    }
}
