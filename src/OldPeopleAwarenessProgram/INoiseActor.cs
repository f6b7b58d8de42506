using UnityEngine;

namespace OldPeopleAwarenessProgram
{
	public interface INoiseActor
	{
		bool IsActive{ get; set; }

		/// <summary>
		/// Tells whether this actor is Static or Moving.
		/// </summary>
		NoiseActorType GetNoiseActorType{ get; }

		float NoiseLevel{ get; set; }

		float CarryDistance{ get; set; }

		Vector3 ActorPosition{ get; }

		/// <summary>
		/// Takes a position, so one actor can give a different pull at each listener's location.
		/// </summary>
		float GetAwarenessDrag (Vector3 position);
	}

	public enum NoiseActorType
	{
		/// <summary>
		/// The static object when instatiated will apply noise to its position, nearby noise sensitive objects will have their level elevated
		/// </summary>
		Static,
		/// <summary>
		/// The moving object will apply noise passively as it passes by objects and is evaluated
		/// </summary>
		Moving
	}

	public enum AwarenessState
	{
		None,
		Dormant,
		Patrolling,
		InitiateAlert,
		RecentlyAlerted,
		Alerted,
		Chasing,
		ReturnToTask
	}

}
