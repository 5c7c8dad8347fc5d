using Models.Content.File.Play.StringFile.Provider;
using Models.Content.Folder.VirtualFolder.Provider;
using Quabevia;
using UnityEngine;
using UI.Viewer;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/FilterListClick")]
public class HorizontalListClickDecision : Decision {
    public override bool Decide(StateController controller)
    {
        bool playSecondSampleClick = HorizontalList.HorinzontalButtonClicked;
        HorizontalList.HorinzontalButtonClicked = false;
        return playSecondSampleClick;
    }
}
