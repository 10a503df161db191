/*
 * Base input source that subclasses fill by writing the protected axis and command fields,
 * typically in an overridden Update; consumers only read them through the getters.
 * command_Direction_Right starts true, so the direction reads as right until a subclass changes
 * it.
 */
using UnityEngine;

public class IMotor : MonoBehaviour
{
    protected float axis_Horizontal;

    protected float axis_Vertical;

    protected bool command_Jump;

    protected bool command_Run;

    protected bool command_Crouch;

    protected bool command_Attack_TypeA;

    protected bool command_Attack_TypeB;

    protected bool command_Direction_Right = true;

    public float GetInput_Horizontal()
    {
        return this.axis_Horizontal;
    }

    public float GetInput_Vertical()
    {
        return this.axis_Vertical;
    }

    /// <summary>
    /// Strict on both sides: with treshhold 0.2, an axis of −0.3 returns true, but exactly 0.2 or
    /// −0.2 returns false.
    /// </summary>
    public bool CheckForAxisMovement(float treshhold)
    {
        if (this.axis_Horizontal > treshhold)
        {
            return true;
        }
        if (this.axis_Horizontal < -treshhold)
        {
            return true;
        }
        return false;
    }

    public bool GetInput_Run()
    {
        return this.command_Run;
    }

    public bool GetInput_Attack_TypeA()
    {
        return this.command_Attack_TypeA;
    }

    public bool GetInput_Attack_TypeB()
    {
        return this.command_Attack_TypeB;
    }

    public bool GetInput_Direction()
    {
        return this.command_Direction_Right;
    }

    protected virtual void Update()
    {
    }
}
