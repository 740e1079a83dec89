// Stand-in for the screen runtime's screen object (ILBO) interface: the calls that the runtime
// makes on a screen to fill it, post to it, run its tasks and render it.
using System.Xml;
using Ramco.VW.RT.Web.Controls;

namespace Ramco.VW.RT.Web.Core {
    public interface IILBO {
        void ResetControls();
        IControl GetControl(string sControlID);
        string GetDataItem(string sLinkID, string sDataItemName, long nInstance);
        long GetDataItemInstances(string sLinkID, string sDataItemName);
        void SetDataItem(string sLinkID, string sDataItemName, long nInstance, string sValue);
        IGlobalVariable GetVariable(string sVariable);
        bool PerformTask(string sControlID, string sEventName, string sEventDetails, out string sTargetURL);
        void UpdateScreenData(string sTabName, XmlNode nodeScreenInfo);
        bool PreProcess1();
        bool PreProcess2();
        bool PreProcess3();
        object GetContextValue(string sContextName);
        void SetContextValue(string sContextName, object sContextValue);
        void GetScreenData(string sTabName, XmlNode nodeScreenInfo);
        void GetTaskData(string sTabName, string sTaskName, XmlNode nodeScreenInfo);
        string GetDisplayURL(string sTabName);
    }
}
