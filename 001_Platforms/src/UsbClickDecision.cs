using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/UsbClick")]
public class UsbClickDecision : Decision {
    
	public override bool Decide (StateController controller) {
        // True only for the first side entry, index 0. The click flag is cleared either way.
        var value = GridList.USBClick && GridList.SideListSelectedFile.Index == 0;
        GridList.USBClick = false;
		return value;
	}
}
