/// <summary>
/// Names the states a character can be in, from idle to attacks.
/// </summary>
public enum ECharacterState
{
	Idle,
	Walk,
	Run,
	Crouch,
	CrouchWalk,
	InAir_Rising,
	InAir_Falling,
	Hit_Light,
	Hit_Heavy_Begining,
	Hit_Heavy_Bounce,
	Hit_GetUP,
	Attack_Staff_Normal,
	Attack_Tail_Normal
}
