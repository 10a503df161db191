/*
 * Holds one horizontal axis value and three command flags for an enemy controller. The virtual
 * setters store what they are given without clamping or checks, and the non-virtual getters return
 * the stored value, so the last write before a read wins.
 */
using UnityEngine;

public class IEnemyMotor : MonoBehaviour
{
    private float xAxis;

    private bool command_Attack;

    private bool command_Bored;

    private bool command_Idle;

    public virtual void SetAxisMovement(float f)
    {
        this.xAxis = f;
    }

    public virtual void SetCommand_Attack(bool b)
    {
        this.command_Attack = b;
    }

    public virtual void SetCommand_Bored(bool b)
    {
        this.command_Bored = b;
    }

    public virtual void SetCommand_Idle(bool b)
    {
        this.command_Idle = b;
    }

    public float GetAxisMovement()
    {
        return this.xAxis;
    }

    public bool GetCommand_Attack()
    {
        return this.command_Attack;
    }

    public bool GetCommand_Bored()
    {
        return this.command_Bored;
    }

    public bool GetCommand_Idle()
    {
        return this.command_Idle;
    }
}
