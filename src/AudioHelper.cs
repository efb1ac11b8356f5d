using System.Collections.Generic;

/// <summary>
/// Plays the sounds that loop until stopped (a bar filling up), keeping track of which are playing.
/// </summary>
public class AudioHelper : BanditsSingleton<AudioHelper>
{
    private readonly HashSet<string> playing = new HashSet<string>();

    public bool IsPlaying(string audioName)
    {
        return playing.Contains(audioName);
    }

    public void PlayAudioWithTracking(string audioName)
    {
        if (playing.Add(audioName))
        {
            S13Audio.AudioManager.Instance.PlayAudio(audioName);
        }
    }

    public void StopAudioWithTracking(string audioName)
    {
        if (playing.Remove(audioName))
        {
            S13Audio.AudioManager.Instance.InvokeEvent(audioName + "_stop");
        }
    }
}
