// Stand-in for the screen runtime's service executor. A screen names the service and binds each
// service data item to a control's view; ExecuteService reads the bound values from the ILBO,
// runs the service on the application server stand-in and writes its answers back to the bound
// controls.
using System.Collections.Generic;
using Ramco.VW.RT.Web.Controls;

namespace Ramco.VW.RT.Web.Core {
    public interface IServiceExecutor {
        void SetExecutionContext(string sComponent, string sService, string sActivity, string sILBO);
        void SetSegmentContext(string sSegmentName, string sSequence, bool bMultiInstance, FlowAttribute eFlow, bool bMandatory);
        void SetServiceDataSource(string sDataItem, FlowAttribute eFlow, string sILBO, string sControlID, string sViewName, string sFormat);
        bool ExecuteService();
    }

    public class ServiceExecutor : IServiceExecutor {
        private class DataSource {
            public string DataItem, ILBO, ControlID, ViewName;
        }

        private readonly SessionManager m_oSessionManager;
        private readonly ApplicationServer m_oServer;
        private readonly List<DataSource> m_lstSources = new List<DataSource>();
        private string m_sComponent, m_sService, m_sActivity;

        public ServiceExecutor(SessionManager oSessionManager, ApplicationServer oServer) {
            m_oSessionManager = oSessionManager;
            m_oServer = oServer;
        }

        public void SetExecutionContext(string sComponent, string sService, string sActivity, string sILBO) {
            m_sComponent = sComponent;
            m_sService = sService;
            m_sActivity = sActivity;
            m_lstSources.Clear();
        }

        // The application server stand-in takes every data item of a service in one segment.
        public void SetSegmentContext(string sSegmentName, string sSequence, bool bMultiInstance, FlowAttribute eFlow, bool bMandatory) {
        }

        public void SetServiceDataSource(string sDataItem, FlowAttribute eFlow, string sILBO, string sControlID, string sViewName, string sFormat) {
            m_lstSources.Add(new DataSource { DataItem = sDataItem, ILBO = sILBO, ControlID = sControlID, ViewName = sViewName });
        }

        public bool ExecuteService() {
            IActivityEx oActivity = m_oSessionManager.GetActivity(m_sActivity);
            Dictionary<string, string> dctInputs = new Dictionary<string, string>();
            foreach(DataSource oSource in m_lstSources) {
                dctInputs[oSource.DataItem] = BoundControl(oActivity, oSource).GetControlValue(oSource.ViewName);
            }
            IDictionary<string, string> dctAnswers = m_oServer.Execute(m_sComponent, m_sService, dctInputs);
            if(dctAnswers == null) {
                m_oSessionManager.GetMessageObject().AddMessage("SE0001", "Unknown service \"" + m_sService + "\" of component \"" + m_sComponent + "\"", "ServiceExecutor : ExecuteService()", string.Empty, "5");
                return false;
            }
            foreach(DataSource oSource in m_lstSources) {
                string sValue;
                if(dctAnswers.TryGetValue(oSource.DataItem, out sValue)) {
                    BoundControl(oActivity, oSource).SetControlValue(oSource.ViewName, sValue);
                }
            }
            return true;
        }

        private static IControl BoundControl(IActivityEx oActivity, DataSource oSource) {
            return oActivity.GetILBO(oSource.ILBO).GetControl(oSource.ControlID);
        }
    }
}
