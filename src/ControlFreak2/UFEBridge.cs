/*
 * Connects the bridge base class to ControlFreak2: Init makes the child InputRig the active
 * CF2Input rig, axis and button queries forward to CF2Input, and ShowBattleControls shows or hides
 * that rig's touch controls.
 */
using UnityEngine;
using UnityEngine.Events;
using ControlFreak2;  // add if you want ControlFreak to send events into UFE.

namespace ControlFreak2
{
public class UFEBridge : InputTouchControllerBridge {
	private InputRig rig;

	public override void Init()
	{ 
        rig = this.GetComponentInChildren<InputRig>();
        CF2Input.activeRig = rig;
    }

    public override float GetAxis (string axisName) {
        return CF2Input.GetAxis(axisName);
	}

	public override float GetAxisRaw (string axisName) {
        return CF2Input.GetAxisRaw(axisName);
    }

    public override bool GetButton(string axisName)
    {
        return CF2Input.GetButton(axisName);
    }

    public override void ShowBattleControls (bool visible, bool animate)
    {
        if (rig == null)
            return;

        // Showing the controls takes the active-rig slot back if another rig holds it.
        if (visible && CF2Input.activeRig != rig)
            CF2Input.activeRig = rig;

        // Nothing to do when the rig's visibility already matches the request.
        if (visible == !rig.AreTouchControlsHiddenManually())
            return;
        rig.ShowOrHideTouchControls(visible, !animate);
	}
}
}
