// Stand-in for the Fabric audio middleware, not Fabric. There is no audio device here: a posted
// event is written to standard output and kept in Played.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public enum EventNotificationType
    {
        OnFinished
    }

    public static class EventManager
    {
        public static readonly List<(string eventName, GameObject gameObject)> Played = new List<(string, GameObject)>();

        /// <summary>
        /// Plays the event on the object; notify hears OnFinished as soon as it has played.
        /// </summary>
        public static void PostEvent(string eventName, GameObject gameObject, Action<EventNotificationType, string, object, GameObject> notify = null)
        {
            Console.WriteLine("plays " + eventName + " on " + gameObject.name);
            Played.Add((eventName, gameObject));
            if (notify != null)
            {
                notify(EventNotificationType.OnFinished, eventName, eventName, gameObject);
            }
        }
    }
}
