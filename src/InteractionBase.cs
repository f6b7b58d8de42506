using UnityEngine;

/// <summary>
/// A thing the player switches on with E while inside its trigger. It is also a static noise
/// source that is heard once switched on.
/// </summary>
public class InteractionBase : NoiseTest
{
    public string[] audioEvents;

    private void OnTriggerStay(Collider col)
    {
        if (col.GetComponent<PlayerController>() != null && Input.GetKeyDown(KeyCode.E))
        {
            OnInteract();
        }
    }

    /// <summary>
    /// Plays the first audio event, if any; NotifyOnFinish hears when it has finished.
    /// </summary>
    protected virtual void OnInteract()
    {
        if (audioEvents != null && audioEvents.Length > 0)
        {
            AudioManager.PlaySoundWithCallback(audioEvents[0], gameObject);
        }
    }

    public virtual void NotifyOnFinish(Fabric.EventNotificationType type, string ev, object info, GameObject go)
    {
    }
}
