/*
 * Reports trigger enter and exit on this object to the assigned callbacks, passing the other
 * object's name.
 */
using System;
using UnityEngine;

namespace Dance.Behavior
{
	public class PlayerTriggerLisenter : MonoBehaviour
	{
		private Rigidbody rig;

		public Action<string> CallTriggerExit;

		public Action<string> CallTriggerEnter;

		void Awake()
		{
			if (GetComponent<Rigidbody>() == null)
			{
				rig = gameObject.AddComponent<Rigidbody>();
			}
			else
			{
				rig = GetComponent<Rigidbody>();
			}

			// Kinematic with no gravity, the body lets trigger events fire without physics moving
			// the object.
			rig.useGravity = false;
			rig.isKinematic = true;
		}

		void OnTriggerExit(Collider other)
		{
			if (CallTriggerExit != null)
			{
				CallTriggerExit(other.gameObject.name);
			}
		}

		void OnTriggerEnter(Collider other){

			if (CallTriggerEnter != null)
			{
				CallTriggerEnter(other.gameObject.name);
			}
		}
	}

}
