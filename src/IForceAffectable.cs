/*
 * Lets an object take a force either at once or as acceleration.
 */
using UnityEngine;

public interface IForceAffectable
{
	void AddInstantForce(Vector3 force);

	void AddAcceleration(Vector3 force);
}
