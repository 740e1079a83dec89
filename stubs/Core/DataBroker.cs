// Stand-in for the screen runtime's data broker. The launching screen leaves values for an
// activity and ILBO (link ID, data item, value); Transfer hands each of them once to that ILBO's
// SetDataItem.
using System.Collections.Generic;

namespace Ramco.VW.RT.Web.Core {
    public interface IDataBroker {
        void Transfer(TransferDirection eDirection, string sActivity, string sILBO);
    }

    public class DataBroker : IDataBroker {
        private class DataItem {
            public string Activity, ILBO, LinkID, Name, Value;
        }

        private readonly SessionManager m_oSessionManager;
        private readonly List<DataItem> m_lstItems = new List<DataItem>();

        public DataBroker(SessionManager oSessionManager) {
            m_oSessionManager = oSessionManager;
        }

        public void AddDataItem(string sActivity, string sILBO, string sLinkID, string sDataItemName, string sValue) {
            m_lstItems.Add(new DataItem { Activity = sActivity, ILBO = sILBO, LinkID = sLinkID, Name = sDataItemName, Value = sValue });
        }

        public void Transfer(TransferDirection eDirection, string sActivity, string sILBO) {
            IILBO oILBO = m_oSessionManager.GetActivity(sActivity).GetILBO(sILBO);
            List<DataItem> lstTransfer = m_lstItems.FindAll(oItem => oItem.Activity == sActivity && oItem.ILBO == sILBO);
            m_lstItems.RemoveAll(lstTransfer.Contains);
            foreach(DataItem oItem in lstTransfer) {
                oILBO.SetDataItem(oItem.LinkID, oItem.Name, 0, oItem.Value);
            }
        }
    }
}
