/// <summary>
/// Names two kinds of sound: a stomp and an attack.
/// </summary>
public enum ESoundType
{
	Stomp,
	Attack
}
