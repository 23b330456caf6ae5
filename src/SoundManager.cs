/// <summary>
/// The music's volume, 0 to 1.
/// </summary>
public static class SoundManager
{
    static float musicVolume = 1f;

    public static float GetMusicVolume()
    {
        return musicVolume;
    }

    public static void SetMusicVolume(float volume)
    {
        musicVolume = volume;
    }
}
