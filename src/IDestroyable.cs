/*
 * Declares what a damageable object must do: take damage, die, heal, splash.
 */
using UnityEngine;

public interface IDestroyable
{
	void Damage(CDamageEvent evt);

	void SplashOnScreen(Vector3 force);

	void Kill(CDamageEvent evt);

	void Heal(int healValue);
}
