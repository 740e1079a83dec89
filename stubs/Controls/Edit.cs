// Stand-in for the screen runtime's edit control. It holds one string value for each registered
// view, renders itself into the screen XML as <c n="ID" t="RENDERTYPE"><v n="VIEW">VALUE</v></c>
// and reads a posted element of that same form back.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Ramco.VW.RT.Web.Controls {
    [Serializable]
    public class Edit : IControl {
        private string m_sID;
        private readonly List<string> m_lstViews = new List<string>();
        private readonly Dictionary<string, string> m_dctValues = new Dictionary<string, string>();

        public void SetIdentity(string sID, ControlType eType) {
            m_sID = sID;
        }

        public void AddView(string sViewName, bool bScreenView, string sDataType, string sFormat, string sDefault) {
            if(!m_lstViews.Contains(sViewName)) {
                m_lstViews.Add(sViewName);
            }
        }

        public string GetControlValue(string sViewName) {
            string sValue;
            CheckView(sViewName);
            return m_dctValues.TryGetValue(sViewName, out sValue) ? sValue : string.Empty;
        }

        public void SetControlValue(string sViewName, string sValue) {
            SetControlValue(sViewName, sValue, 0);
        }

        // An edit has a single instance, so every instance number stores the same value.
        public void SetControlValue(string sViewName, string sValue, long nInstance) {
            CheckView(sViewName);
            m_dctValues[sViewName] = sValue;
        }

        public void Clear() {
            m_dctValues.Clear();
        }

        public void RenderAsXML(RenderType eRenderType, XmlNode nodeCI) {
            XmlDocument oXMLDoc = nodeCI.OwnerDocument;
            XmlElement nodeC = oXMLDoc.CreateElement("c");
            nodeC.SetAttribute("n", m_sID);
            nodeC.SetAttribute("t", eRenderType.ToString());
            foreach(string sViewName in m_lstViews) {
                XmlElement nodeV = oXMLDoc.CreateElement("v");
                nodeV.SetAttribute("n", sViewName);
                nodeV.InnerText = GetControlValue(sViewName) ?? string.Empty;
                nodeC.AppendChild(nodeV);
            }
            nodeCI.AppendChild(nodeC);
        }

        public void UpdateControlData(XmlNode nodeC) {
            foreach(XmlNode nodeV in nodeC.SelectNodes("v")) {
                SetControlValue(nodeV.Attributes["n"].Value, nodeV.InnerText);
            }
        }

        private void CheckView(string sViewName) {
            if(!m_lstViews.Contains(sViewName)) {
                throw new Exception("Invalid view \"" + sViewName + "\" for control \"" + m_sID + "\"");
            }
        }
    }
}
