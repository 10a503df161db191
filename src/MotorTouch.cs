/*
 * Turns on-screen touch zones from the IPhoneInputWrapper singleton into IMotor input. The zone
 * callbacks subscribed in Start only set flags, vertical values and sprite colours. Update then
 * rebuilds axis_Horizontal from the two move flags, clears the one-shot values and copies bRun
 * into command_Run. Jump and the two attacks are pulses that Update clears, crouch holds until its
 * zone ends, and a quick second tap on the same direction zone turns on running until that zone is
 * released.
 */
using UnityEngine;

public class MotorTouch : IMotor
{
    private bool bMoveLeft;

    private bool bMoveRight;

    private bool bStaffPressed;

    private bool bTailPressed;

    private bool bRun;

    /// <summary>
    /// globalTimer is this component's own clock, advanced only in Update, and the double-tap check
    /// compares against it.
    /// </summary>
    private float globalTimer;

    private float prevTimer;

    private float prevTimer2;

    /// <summary>
    /// nextTimer and nextTimer2 hold each direction zone's last tap time plus runTreshold;
    /// prevTimer and prevTimer2 keep the value from before the latest tap.
    /// </summary>
    private float nextTimer;

    private float nextTimer2;

    private float runTreshold = 0.5f;

    private void Start()
    {
        IPhoneInputWrapper.Instance();
        IPhoneInputWrapper.Instance().touch_zone_left.onTouchBegin += this.TouchZoneLeftBegin;
        IPhoneInputWrapper.Instance().touch_zone_left.onTouchStay += this.TouchZoneLeftStay;
        IPhoneInputWrapper.Instance().touch_zone_left.onTouchEnd += this.TouchZoneLeftEnd;
        IPhoneInputWrapper.Instance().touch_zone_right.onTouchBegin += this.TouchZoneRightBegin;
        IPhoneInputWrapper.Instance().touch_zone_right.onTouchStay += this.TouchZoneRightStay;
        IPhoneInputWrapper.Instance().touch_zone_right.onTouchEnd += this.TouchZoneRightEnd;
        IPhoneInputWrapper.Instance().touch_zone_staff.onTouchBegin += this.TouchZoneStaffBegin;
        IPhoneInputWrapper.Instance().touch_zone_staff.onTouchEnd += this.TouchZoneStaffEnd;
        IPhoneInputWrapper.Instance().touch_zone_tail.onTouchBegin += this.TouchZoneTailBegin;
        IPhoneInputWrapper.Instance().touch_zone_tail.onTouchEnd += this.TouchZoneTailEnd;
        IPhoneInputWrapper.Instance().touch_zone_jump.onTouchBegin += this.TouchZoneJumpBegin;
        IPhoneInputWrapper.Instance().touch_zone_jump.onTouchStay += this.TouchZoneJumpStay;
        IPhoneInputWrapper.Instance().touch_zone_jump.onTouchEnd += this.TouchZoneJumpEnd;
        IPhoneInputWrapper.Instance().touch_zone_crouch.onTouchBegin += this.TouchZoneCrouchBegin;
        IPhoneInputWrapper.Instance().touch_zone_crouch.onTouchStay += this.TouchZoneCrouchStay;
        IPhoneInputWrapper.Instance().touch_zone_crouch.onTouchEnd += this.TouchZoneCrouchEnd;
    }

    private void TouchZoneLeftBegin(TouchZone z)
    {
        this.bMoveLeft = true;
        // Two taps count as a double tap when they are less than 2 × runTreshold apart. A tap at
        // 2.0 stores 2.5; a tap at 2.8 then gives 2.8 − 2.5 = 0.3 < 0.5 and sets bRun, while a tap
        // at 3.1 gives 0.6 and does not. Because nextTimer starts at 0, a first tap before
        // globalTimer reaches 0.5 also counts.
        this.prevTimer = this.nextTimer;
        this.nextTimer = this.globalTimer + this.runTreshold;
        if (this.globalTimer - this.prevTimer < this.runTreshold)
        {
            this.bRun = true;
        }
        this.command_Direction_Right = false;
        IPhoneInputWrapper.Instance().sprite_left.color = IPhoneInputWrapper.Instance().selectionColor;
    }

    private void TouchZoneLeftStay(TouchZone z)
    {
        this.bMoveLeft = true;
        this.command_Direction_Right = false;
        IPhoneInputWrapper.Instance().sprite_left.color = IPhoneInputWrapper.Instance().selectionColor;
    }

    private void TouchZoneLeftEnd(TouchZone z)
    {
        // Releasing either direction zone ends running. Update redoes this axis reset anyway,
        // since it recomputes axis_Horizontal from the flags.
        this.axis_Horizontal = 0f;
        this.bMoveLeft = false;
        if (this.bRun)
        {
            this.bRun = false;
        }
        IPhoneInputWrapper.Instance().sprite_left.color = IPhoneInputWrapper.Instance().defaultColor;
    }

    private void TouchZoneRightBegin(TouchZone z)
    {
        this.bMoveRight = true;
        // The right zone keeps its own timers, so tapping left and then right does not make a
        // double tap.
        this.prevTimer2 = this.nextTimer2;
        this.nextTimer2 = this.globalTimer + this.runTreshold;
        if (this.globalTimer - this.prevTimer2 < this.runTreshold)
        {
            this.bRun = true;
        }
        this.command_Direction_Right = true;
        IPhoneInputWrapper.Instance().sprite_right.color = IPhoneInputWrapper.Instance().selectionColor;
    }

    private void TouchZoneRightStay(TouchZone z)
    {
        this.bMoveRight = true;
        this.command_Direction_Right = true;
        IPhoneInputWrapper.Instance().sprite_right.color = IPhoneInputWrapper.Instance().selectionColor;
    }

    private void TouchZoneRightEnd(TouchZone z)
    {
        this.bMoveRight = false;
        this.axis_Horizontal = 0f;
        if (this.bRun)
        {
            this.bRun = false;
        }
        IPhoneInputWrapper.Instance().sprite_right.color = IPhoneInputWrapper.Instance().defaultColor;
    }

    private void TouchZoneStaffBegin(TouchZone z)
    {
        // bStaffPressed lets only the first Begin of a press raise the attack. Update clears the
        // flag again, so it stays true only until Update next runs, and a held touch does not
        // repeat it.
        if (!this.bStaffPressed)
        {
            this.command_Attack_TypeA = true;
            this.bStaffPressed = true;
        }
        IPhoneInputWrapper.Instance().sprite_staff.color = IPhoneInputWrapper.Instance().selectionColor;
    }

    private void TouchZoneStaffEnd(TouchZone z)
    {
        this.command_Attack_TypeA = false;
        this.bStaffPressed = false;
        IPhoneInputWrapper.Instance().sprite_staff.color = IPhoneInputWrapper.Instance().defaultColor;
    }

    private void TouchZoneTailBegin(TouchZone z)
    {
        if (!this.bTailPressed)
        {
            // Uses the same one-shot scheme as the staff zone, for attack type B.
            this.command_Attack_TypeB = true;
            this.bTailPressed = true;
        }
        IPhoneInputWrapper.Instance().sprite_tail.color = IPhoneInputWrapper.Instance().selectionColor;
    }

    private void TouchZoneTailEnd(TouchZone z)
    {
        this.command_Attack_TypeB = false;
        this.bTailPressed = false;
        IPhoneInputWrapper.Instance().sprite_tail.color = IPhoneInputWrapper.Instance().defaultColor;
    }

    private void TouchZoneJumpBegin(TouchZone z)
    {
        // Jump is set to 1 here and by each Stay callback, and Update resets an exact 1 back to 0,
        // so a held jump shows up as repeated pulses rather than a steady value.
        this.axis_Vertical = 1f;
        IPhoneInputWrapper.Instance().sprite_jump.color = IPhoneInputWrapper.Instance().selectionColor;
    }

    private void TouchZoneJumpStay(TouchZone z)
    {
        this.axis_Vertical = 1f;
        IPhoneInputWrapper.Instance().sprite_jump.color = IPhoneInputWrapper.Instance().selectionColor;
    }

    private void TouchZoneJumpEnd(TouchZone z)
    {
        this.axis_Vertical = 0f;
        IPhoneInputWrapper.Instance().sprite_jump.color = IPhoneInputWrapper.Instance().defaultColor;
    }

    private void TouchZoneCrouchBegin(TouchZone z)
    {
        // Crouch writes −0.6, which Update does not reset, so it lasts until the crouch zone ends.
        // Jump and crouch share axis_Vertical, so the most recent write wins.
        this.axis_Vertical = -0.6f;
        IPhoneInputWrapper.Instance().sprite_crouch.color = IPhoneInputWrapper.Instance().selectionColor;
    }

    private void TouchZoneCrouchStay(TouchZone z)
    {
        this.axis_Vertical = -0.6f;
        IPhoneInputWrapper.Instance().sprite_crouch.color = IPhoneInputWrapper.Instance().selectionColor;
    }

    private void TouchZoneCrouchEnd(TouchZone z)
    {
        this.axis_Vertical = 0f;
        IPhoneInputWrapper.Instance().sprite_crouch.color = IPhoneInputWrapper.Instance().defaultColor;
    }

    protected override void Update()
    {
        this.globalTimer += Time.deltaTime;
        // Both move flags together cancel to 0; left alone gives −1 and right alone gives +1.
        this.axis_Horizontal = 0f;
        if (this.bMoveLeft)
        {
            this.axis_Horizontal -= 1f;
        }
        if (this.bMoveRight)
        {
            this.axis_Horizontal += 1f;
        }
        // The exact comparison matches only the jump value; crouch's −0.6 passes through
        // unchanged.
        if (this.axis_Vertical == 1f)
        {
            this.axis_Vertical = 0f;
        }
        if (this.bStaffPressed)
        {
            this.command_Attack_TypeA = false;
        }
        if (this.bTailPressed)
        {
            this.command_Attack_TypeB = false;
        }
        if (this.bRun)
        {
            this.command_Run = true;
        }
        else
        {
            this.command_Run = false;
        }
    }
}
