// Stand-in for the screen runtime's control interface: what a service executor reads and writes
// on a control, one value per named view.
namespace Ramco.VW.RT.Web.Controls {
    public interface IControl {
        string GetControlValue(string sViewName);
        void SetControlValue(string sViewName, string sValue);
    }
}
