/*
 * Opens the level select panel through a static instance that other code reaches.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance;
    public GameObject levelSelectPanel;

    void Awake()
    {
        Instance = this;
    }

    public void LevelSelect()
    {
        levelSelectPanel.SetActive(true);
    }
}
