// Stand-in for the screen runtime's activity interface: an activity hands out its screen objects
// (ILBOs), one or one per index, and keeps its own context values.
namespace Ramco.VW.RT.Web.Core {
    public interface IActivityEx {
        IILBO GetILBO(string sILBOCode);
        void DisposeILBO(string sILBOCode);
        IILBO GetILBOEx(string sILBOCode, long lILBOIndex);
        void DisposeILBOEx(string sILBOCode, long lILBOIndex);
        object GetContextValue(string sContextName);
        void SetContextValue(string sContextName, object sContextValue);
    }
}
