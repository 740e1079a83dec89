// Stand-in for the screen runtime's control and render types: only the hidden text control that
// this screen declares, and the hidden form it renders in.
namespace Ramco.VW.RT.Web.Controls {
    public enum ControlType {
        HiddenText
    }

    public enum RenderType {
        Hidden
    }
}
