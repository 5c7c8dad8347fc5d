// Stand-in for the Unity engine's UI (UnityEngine.UI.ILayoutElement, ILayoutController,
// ILayoutGroup, ILayoutSelfController, ILayoutIgnorer): the contracts the LayoutRebuilder uses to
// ask elements for their sizes (bottom-up) and let controllers place children (top-down).
namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutGroup : ILayoutController { }

    public interface ILayoutSelfController : ILayoutController { }

    public interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }
}
