/*
 * A static instance through which other code enables the bot's AI car controller.
 */
using UnityEngine;

public class BotLoader : MonoBehaviour
{
    public static BotLoader Instance;
    public RCC_AICarController bot;

    void Awake()
    {
        Instance = this;
    }

    public void EnableBot()
    {
        bot.enabled = true;
    }
}
