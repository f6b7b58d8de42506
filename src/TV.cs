/*
 * Starts the TV animation and marks it active on interaction; once a Fabric audio event finishes,
 * plays the follow-up audio events at audioOffset, or at this object if unset.
 */
using UnityEngine;

public class TV : InteractionBase {

    private Animator anim;
    public GameObject audioOffset;

    void Start()
    {
        // OnInteract uses anim, so this cached lookup must run first.
        anim = this.GetComponent<Animator>();
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        anim.SetTrigger("TV_on");
        IsActive = true;
    }

    public override void NotifyOnFinish(Fabric.EventNotificationType type, string ev, object info, GameObject go)
    {       
            if (info != null)
            {
                if (type == Fabric.EventNotificationType.OnFinished)
                {
                    // Starts at index 1, skipping the first entry; with one or no entries nothing
                    // plays.
                    for (int i = 1; i < audioEvents.Length; i++)
                    {
                        AudioManager.PlaySound(audioEvents[i], audioOffset == null ? this.gameObject : audioOffset);
                    }
                }
            }
    }
}
