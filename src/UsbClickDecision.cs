using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/UsbClick")]
public class UsbClickDecision : Decision {
    
	public override bool Decide (StateController controller) {
        // True only for the USB entry: index 0, or 1 behind the cfg folder entry. The click flag is cleared either way.
        var value = GridList.USBClick && GridList.SideListSelectedFile.Index == (string.IsNullOrEmpty(Cfg.VideoFolderName) ? 0 : 1);
        GridList.USBClick = false;
		return value;
	}
}
