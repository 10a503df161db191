/*
 * Copies Unity input axes and buttons into the IMotor fields each frame; the attacks are true only
 * on the press frame, and Run stays true while held.
 */
using UnityEngine;

public class MotorPlayerInput : IMotor
{
    protected override void Update()
    {
        base.Update();
        this.axis_Horizontal = Input.GetAxis("Horizontal");
        this.axis_Vertical = Input.GetAxis("Vertical");
        this.command_Run = Input.GetButton("Run");
        this.command_Attack_TypeA = Input.GetButtonDown("Attack A");
        this.command_Attack_TypeB = Input.GetButtonDown("Attack B");
    }
}
