/// <summary>
/// State controller exposing the reorient and alpha controllers that reorient actions use.
/// </summary>
public class ReorientStateController : StateController
{
    public ReorientController ReorientController;
    public AlphaController AlphaController;
}
