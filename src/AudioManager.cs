using UnityEngine;

/// <summary>
/// Plays the game's named audio events on a GameObject through Fabric.
/// </summary>
public static class AudioManager
{
    public static void PlaySound(string audioEvent, GameObject go)
    {
        Fabric.EventManager.PostEvent(audioEvent, go);
    }

    /// <summary>
    /// Hands the OnFinished notice to the InteractionBase on go, when it has one.
    /// </summary>
    public static void PlaySoundWithCallback(string audioEvent, GameObject go)
    {
        InteractionBase interaction = go.GetComponent<InteractionBase>();

        Fabric.EventManager.PostEvent(audioEvent, go, interaction == null ? null : interaction.NotifyOnFinish);
    }
}
