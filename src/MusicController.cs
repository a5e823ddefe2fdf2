using DarkTonic.MasterAudio;

/// <summary>
/// Plays the game's sound effects by name through MasterAudio while sound is on.
/// </summary>
public static class MusicController
{
    public static void PlaySoundByName(string soundName)
    {
        if (!ApplicationModel.openMusic)
        {
            return;
        }
        MasterAudio.PlaySound(soundName);
    }
}
