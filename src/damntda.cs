/*
 * Two serializable classes back a document-attachment screen in a web session. activity hands out
 * damntdamain screen objects by code, either as one shared instance or as several instances kept
 * by index, and holds a name-to-value context table for the activity. damntdamain owns ten Edit
 * controls: on construction it registers their views and then their identities, takes values from
 * data items and posted screen XML, and writes them back as hidden fields in outgoing screen XML.
 * On the "edamainsccount1ui" event it runs a service whose inputs are bound to those controls.
 * Most failures are logged to the session message object under an error code and rethrown wrapped;
 * PerformTask logs and returns false instead.
 */
using System;
using System.Xml;
using System.Web;
using System.Web.UI;
using Ramco.VW.RT.Web.Controls;
using Ramco.VW.RT.Web.Core;

namespace damntda {
    /// <summary>
    /// Activity-level factory and context holder; every method looks up ILBO codes with
    /// case-sensitive string matching, so only "damntdamain" is accepted.
    /// </summary>
    [Serializable]
    public class activity : IActivityEx {
        /// <summary>
        /// Activity context store; the Hashtable indexer returns null for a name that was never
        /// set, so unknown names read as null rather than failing.
        /// </summary>
        private System.Collections.Hashtable htContextItems = new System.Collections.Hashtable();
        /// <summary>
        /// Single lazily created screen instance used by GetILBO and DisposeILBO; it is separate
        /// from the indexed instances in the cyclic table.
        /// </summary>
        private damntdamain m_odamntdamain;
        /// <summary>
        /// Indexed screen instances keyed by the boxed long value lILBOIndex - 1, so index 1 is
        /// stored under key 0 and index 3 under key 2.
        /// </summary>
        System.Collections.Hashtable m_odamntdamain_Cyclic = new System.Collections.Hashtable();

        /// <summary>
        /// Creates the screen on the first call and returns that same object on later calls until
        /// DisposeILBO drops it; any other code throws, is logged as Act0001 and rethrown.
        /// </summary>
        public IILBO GetILBO(string sILBOCode) {
            try {
                switch(sILBOCode) {
                    case "damntdamain" :
                        if(m_odamntdamain == null) {
                            m_odamntdamain = new damntdamain();
                        }
                        return m_odamntdamain;
                    default : {
                        throw new Exception("Invalid ILBOCode");
                    }
                }
            }
            catch(Exception e) {
                FillMessageObject("activity : GetILBO( sILBOCode = \"" + sILBOCode + "\")", "Act0001", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Dropping the reference means the next GetILBO builds a fresh damntdamain, which reruns
        /// the constructor and so starts with empty controls and a new context table.
        /// </summary>
        public void DisposeILBO(string sILBOCode) {
            try {
                switch(sILBOCode) {
                    case "damntdamain" :
                        if(m_odamntdamain != null) {
                            m_odamntdamain = null;
                        }
                        break;
                    default : {
                        throw new Exception("Invalid ILBOCode");
                    }
                }
            }
            catch(Exception e) {
                FillMessageObject("activity : DisposeILBO( sILBOCode = \"" + sILBOCode + "\")", "Act0002", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Repeated calls with the same index return the same object; a new index creates one on
        /// demand. Index 0 is not rejected and is simply stored under key -1.
        /// </summary>
        public IILBO GetILBOEx(string sILBOCode, long lILBOIndex) {
            try {
                switch(sILBOCode) {
                    case "damntdamain" :
                         // Contains and the indexer both use the long key lILBOIndex - 1, so the
                         // lookup and the store always agree on the key type.
                         if(!m_odamntdamain_Cyclic.Contains(lILBOIndex - 1)) {
                             m_odamntdamain_Cyclic[lILBOIndex - 1] = new damntdamain();
                         }
                         return (IILBO)m_odamntdamain_Cyclic[lILBOIndex - 1];
                    default : {
                        throw new Exception("GetILBOEx : Invalid ILBOCode");
                    }
                }
            }
            catch(Exception e) {
                FillMessageObject("activity : GetILBOEx( sILBOCode = \"" + sILBOCode + "\")", "Act0001", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// A positive index removes only that entry, and Hashtable.Remove does nothing for a key
        /// that is absent. Zero or a negative index clears every indexed instance.
        /// </summary>
        public void DisposeILBOEx(string sILBOCode, long lILBOIndex) {
            try {
                switch(sILBOCode) {
                    case "damntdamain" :
                        if(lILBOIndex > 0) {
                            m_odamntdamain_Cyclic.Remove(lILBOIndex - 1);
                        } else {
                            m_odamntdamain_Cyclic.Clear();
                        }
                        break;
                    default : {
                        throw new Exception("DisposeILBOEx : Invalid ILBOCode");
                    }
                }
            }
            catch(Exception e) {
                FillMessageObject("activity : DisposeILBOEx( sILBOCode = \"" + sILBOCode + "\")", "Act0002", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Returns whatever object was last stored under the name, or null if none was.
        /// </summary>
        public object GetContextValue(string sContextName) {
            try {
                return htContextItems[sContextName];
            }
            catch(Exception e) {
                FillMessageObject("activity : GetContextValue(sContextName = \"" + sContextName + "\")", "Act0003", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Overwrites any earlier value for the same name; a null value is stored like any other.
        /// </summary>
        public void SetContextValue(string sContextName, object sContextValue) {
            try {
                htContextItems[sContextName] = sContextValue;
            }
            catch(Exception e) {
                FillMessageObject("activity : SetContextValue(sContextName = \"" + sContextName + "\", sContextValue = " + sContextValue + ")", "Act0004", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Adds an entry to the session's message object with the given error number, text and
        /// method signature. The empty catch means a failure to log, such as no current HTTP
        /// context or no session manager, is silently dropped, so the caller's own rethrow still
        /// happens.
        /// </summary>
        private void FillMessageObject(string sMethod, string sErrNumber, string sErrMessage) {
            try {
                ISessionManager oSessionManager = (ISessionManager)HttpContext.Current.Session["SessionManager"];
                IMessage oMessage = oSessionManager.GetMessageObject();
                oMessage.AddMessage(sErrNumber, sErrMessage, sMethod, string.Empty, "5");
            }
            catch(Exception) {
            }
        }
    }

    /// <summary>
    /// Screen object for the attachment page; three names in its context table are redirected to
    /// the rvwrt controls instead of the Hashtable.
    /// </summary>
    [Serializable]
    class damntdamain : IILBO {
        /// <summary>
        /// Screen-level context store for every name except ICT_PARENTOU, ICT_PARENTCOMPONENT and
        /// ICT_LAUNCHINGOU, which live in control values.
        /// </summary>
        private System.Collections.Hashtable htContextItems = new System.Collections.Hashtable();
        
        /// <summary>
        /// These three rvwrt controls hold parent and launching context; they get views in
        /// AddViewInfo but no identity in InitializeControls and are never rendered into screen
        /// XML.
        /// </summary>
        Edit m_conrvwrt_cctxt_component = new Edit();
        Edit m_conrvwrt_cctxt_ou = new Edit();
        Edit m_conrvwrt_lctxt_ou = new Edit();
        /// <summary>
        /// The seven controls below are the screen's hidden fields; each gets both a view and a
        /// HiddenText identity.
        /// </summary>
        Edit m_conhdnhdnaction = new Edit();
        Edit m_conhdnhdncompkey = new Edit();
        Edit m_conhdnhdnguid = new Edit();
        Edit m_conhdnhdntrantype = new Edit();
        Edit m_conhdnhdntrncode = new Edit();
        Edit m_conhdntxtcsou = new Edit();
        Edit m_contxtcount = new Edit();
        /// <summary>
        /// Context values are stored first, then AddViewInfo, then InitializeControls. AddViewInfo
        /// reads the session manager, so constructing this class outside a request with a session
        /// fails and is rethrown wrapped.
        /// </summary>
        public damntdamain() {
            try {
                SetContextValue("ICT_COMPONENTNAME", "EAMDA");
                SetContextValue("ICT_COMPONENTDESCRIPTION", "Document Attachment");
                SetContextValue("ICT_ACTIVITYNAME", "damntda");
                SetContextValue("ICT_ACTIVITYDESCRIPTION", "Document Attachment");
                SetContextValue("ICT_ILBOCODE", "damntdamain");
                SetContextValue("ICT_ILBODESCRIPTION", "Attach Documents");
                AddViewInfo();
                InitializeControls();
            }
            catch(Exception e) {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Gives the seven hidden controls their identity and HiddenText type. ResetControls calls
        /// it again after clearing values, so it must be safe to repeat on the same controls.
        /// </summary>
        private void InitializeControls() {
            try {
                #region " Edits Initialization "
                   m_conhdnhdnaction.SetIdentity("hdnhdnaction", ControlType.HiddenText);
                m_conhdnhdncompkey.SetIdentity("hdnhdncompkey", ControlType.HiddenText);
                m_conhdnhdnguid.SetIdentity("hdnhdnguid", ControlType.HiddenText);
                m_conhdnhdntrantype.SetIdentity("hdnhdntrantype", ControlType.HiddenText);
                m_conhdnhdntrncode.SetIdentity("hdnhdntrncode", ControlType.HiddenText);
                m_conhdntxtcsou.SetIdentity("hdntxtcsou", ControlType.HiddenText);
                m_contxtcount.SetIdentity("txtcount", ControlType.HiddenText);
                #endregion
            }
            catch(Exception e) {
                FillMessageObject("damntdamain : InitializeControls()", "ILBO0001", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Clears the values of the seven hidden controls and reapplies their identities. Views
        /// from AddViewInfo are not added again, and the three rvwrt controls keep their values.
        /// </summary>
        public void ResetControls() {
            try {
                m_conhdnhdnaction.Clear();
                m_conhdnhdncompkey.Clear();
                m_conhdnhdnguid.Clear();
                m_conhdnhdntrantype.Clear();
                m_conhdnhdntrncode.Clear();
                m_conhdntxtcsou.Clear();
                m_contxtcount.Clear();
                InitializeControls();
            }
            catch(Exception e) {
                FillMessageObject("damntdamain : ResetControls()", "ILBO0002", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Registers one view per control with its data type: "integer" for hdntxtcsou and "char"
        /// for all the others. The second argument is true for the seven hidden fields and false
        /// for the three rvwrt context controls.
        /// </summary>
        private void AddViewInfo() {
            try {
                ISessionManager oSessionManager;
                IContext oContext;

                oSessionManager = (ISessionManager)HttpContext.Current.Session["SessionManager"];
                oContext = oSessionManager.GetContextObject();
                m_conhdnhdnaction.AddView("hdnhdnaction", true, "char", string.Empty, string.Empty);
                m_conhdnhdncompkey.AddView("hdnhdncompkey", true, "char", string.Empty, string.Empty);
                m_conhdnhdnguid.AddView("hdnhdnguid", true, "char", string.Empty, string.Empty);
                m_conhdnhdntrantype.AddView("hdnhdntrantype", true, "char", string.Empty, string.Empty);
                m_conhdnhdntrncode.AddView("hdnhdntrncode", true, "char", string.Empty, string.Empty);
                m_conhdntxtcsou.AddView("hdntxtcsou", true, "integer", string.Empty, string.Empty);
                m_contxtcount.AddView("txtcount", true, "char", string.Empty, string.Empty);
                m_conrvwrt_lctxt_ou.AddView("rvwrt_lctxt_ou", false, "char", string.Empty, string.Empty);
                m_conrvwrt_cctxt_ou.AddView("rvwrt_cctxt_ou", false, "char", string.Empty, string.Empty);
                m_conrvwrt_cctxt_component.AddView("rvwrt_cctxt_component", false, "char", string.Empty, string.Empty);
            }
            catch(Exception e) {
                FillMessageObject("damntdamain : AddViewInfo()", "ILBO0003", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// The ID is lower-cased before matching, so "TxtCount" and "txtcount" return the same
        /// control. Ten IDs are known; any other throws, is logged as ILBO0004 and rethrown.
        /// </summary>
        public IControl GetControl(string sControlID) {
            try {
                switch(sControlID.ToLower()) {
                    case "hdnhdnaction" : return m_conhdnhdnaction;
                    case "hdnhdncompkey" : return m_conhdnhdncompkey;
                    case "hdnhdnguid" : return m_conhdnhdnguid;
                    case "hdnhdntrantype" : return m_conhdnhdntrantype;
                    case "hdnhdntrncode" : return m_conhdnhdntrncode;
                    case "hdntxtcsou" : return m_conhdntxtcsou;
                    case "txtcount" : return m_contxtcount;
                    case "rvwrt_cctxt_component" : return m_conrvwrt_cctxt_component;
                    case "rvwrt_cctxt_ou" : return m_conrvwrt_cctxt_ou;
                    case "rvwrt_lctxt_ou" : return m_conrvwrt_lctxt_ou;
                    default : {
                        throw new Exception("Invalid ControlID");
                    }
                }
            }
            catch(Exception e) {
                FillMessageObject("damntdamain : GetControl(sControlID = \"" + sControlID + "\")", "ILBO0004", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Neither link branch maps any data item name, so this returns string.Empty for every
        /// link, name and instance.
        /// </summary>
        public string GetDataItem(string sLinkID, string sDataItemName, long nInstance) {
            string sValue = string.Empty;
            try {
                switch(sLinkID){
                    case "31776": 
                        switch(sDataItemName){
                        }
                        break;
                    case "0": 
                        switch(sDataItemName){
                        }
                        break;
                }
                return sValue;
            }
            catch(Exception e) {
                FillMessageObject("damntdamain : GetDataItem(sLinkID = \"" + sLinkID + "\", sDataItemName = \"" + sDataItemName + "\", nInstance = " + nInstance + ")", "ILBO0005", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Neither link branch maps any data item name, so this returns 0 for every link and name.
        /// </summary>
        public long GetDataItemInstances(string sLinkID, string sDataItemName) {
            long nInstance = 0;
            try {
                switch(sLinkID){
                    case "31776":
                            switch(sDataItemName){
                            }
                            break;
                    case "0":
                            switch(sDataItemName){
                            }
                            break;
                }
                return nInstance;
            }
            catch(Exception e) {
                FillMessageObject("damntdamain : GetDataItemInstances(sLinkID = \"" + sLinkID + "\", sDataItemName = \"" + sDataItemName + "\")", "ILBO0006", e.Message);
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Link "ezeeview" is ignored before the switch. Link "31776" copies six known item names
        /// into controls, always at instance 0. Unknown links and names are ignored without error.
        /// </summary>
        public void SetDataItem(string sLinkID, string sDataItemName, long nInstance, string sValue) {
            try {
                if(sLinkID == "ezeeview") { return; }
                switch(sLinkID){
                    case "31776":
                                switch(sDataItemName){
                                    case "action" :
                                        m_conhdnhdnaction.SetControlValue("hdnhdnaction", sValue, 0);
                    break;
                case "compkey" :
                   m_conhdnhdncompkey.SetControlValue("hdnhdncompkey", sValue, 0);
                    break;
                // "csou" goes to the launching-OU control, not to hdntxtcsou, so
                // GetContextValue("ICT_LAUNCHINGOU") will return this value.
                case "csou" :
                   m_conrvwrt_lctxt_ou.SetControlValue("rvwrt_lctxt_ou", sValue, 0);
                    break;
                case "hdnguid" :
                   m_conhdnhdnguid.SetControlValue("hdnhdnguid", sValue, 0);
                    break;
                case "trancode" :
                   m_conhdnhdntrncode.SetControlValue("hdnhdntrncode", sValue, 0);
                    break;
                case "trantype" :
                   m_conhdnhdntrantype.SetControlValue("hdnhdntrantype", sValue, 0);
                    break;
                }
                break;
            case "0":
                switch(sDataItemName){
                }
                break;
        }
    }
    catch(Exception e) {
        FillMessageObject("damntdamain : SetDataItem(sLinkID = \"" + sLinkID + "\", sDataItemName = \"" + sDataItemName + "\", nInstance = " + nInstance + ", sValue = \"" + sValue + "\")", "ILBO0007", e.Message);
        throw new Exception(e.Message, e);
    }
}

    /// <summary>
    /// Every variable name falls through the empty switch, so null is returned.
    /// </summary>
    public IGlobalVariable GetVariable(string sVariable) {
        try {
            switch(sVariable){
            }
            return null;
        }
        catch(Exception e) {
            FillMessageObject("damntdamain : GetVariable(sVariable = \"" + sVariable + "\")", "ILBO0008", e.Message);
            throw new Exception(e.Message, e);
        }
    }

    /// <summary>
    /// sTargetURL is set before the try because an out parameter must be assigned on every path,
    /// including the catch. Unlike the other methods, a failure here is logged as ILBO0009 and
    /// returned as false rather than rethrown.
    /// </summary>
    public bool PerformTask(string sControlID, string sEventName, string sEventDetails, out string sTargetURL) {
        sTargetURL = string.Empty;
        try {
            ISessionManager oSessionManager = (ISessionManager)HttpContext.Current.Session["SessionManager"];
            IDataBroker oDataBroker = oSessionManager.GetDataBroker();
            IScreenObjectLauncher oScreenObjectLauncher = oSessionManager.GetScreenObjectLauncher();
            IMessage oMessage = oSessionManager.GetMessageObject();
            IReport oReport = oSessionManager.GetReportManager();
            IContext oContext = oSessionManager.GetContextObject();
            switch(sEventName) {
                case "edamainsccount1ui" : 
                    // Records the last task type in the session context before the service runs;
                    // the service result becomes the return value.
                    oContext.SetContextValue("SCT_LASTTASK_TYPE", "UI");
                    if(!ExecuteService("edamainsccountui_ser")) {
                        return false;
                    }
                    return true;
                case "edamainsccount1hp" : 
                    // Marks the session's last task as HELP without running any service;
                    // GetScreenData later reads this to tag the screen as a help launch.
                    oContext.SetContextValue("SCT_LASTTASK_TYPE", "HELP");
                    return true;
                default : return true;
            }
        }
        catch(Exception e) {
            FillMessageObject("damntdamain : PerformTask(sControlID = \"" + sControlID + "\",  sEventName = \"" + sEventName + "\", sEventDetails = \"" + sEventDetails + "\")", "ILBO0009", e.Message);

            return false;
        }
    }

    /// <summary>
    /// Only the empty tab name is accepted. The root attributes fc, ihsp and ivsp go into this
    /// screen's context, and each child of the first child node is routed to a control by its "n"
    /// attribute.
    /// </summary>
    public void UpdateScreenData(string sTabName, XmlNode nodeScreenInfo) {
        try {
            XmlNode nodeD;
            ISessionManager oSessionManager = (ISessionManager)HttpContext.Current.Session["SessionManager"];
            IContext oContext = oSessionManager.GetContextObject();
            string sctCurrentTask = (string)oContext.GetContextValue("SCT_CURRENT_TASK");
            sTabName.ToLower();
        switch(sTabName) {
            case "":
                // A missing fc, ihsp or ivsp attribute makes Attributes[...] return null and
                // .Value throw, which is logged as ILBO0010 and rethrown.
                SetContextValue("ICT_FOCUSCONTROL", nodeScreenInfo.Attributes["fc"].Value);
                SetContextValue("ICT_ILBOHSP", nodeScreenInfo.Attributes["ihsp"].Value);
                SetContextValue("ICT_ILBOVSP", nodeScreenInfo.Attributes["ivsp"].Value);
                for(int i = 0; i < nodeScreenInfo.ChildNodes[0].ChildNodes.Count; i++) {
                    nodeD = nodeScreenInfo.ChildNodes[0].ChildNodes[i];
                    switch(nodeD.Attributes["n"].Value) {
                        case "hdnhdnaction" :
                            m_conhdnhdnaction.UpdateControlData(nodeD); break;
                        case "hdnhdncompkey" :
                            m_conhdnhdncompkey.UpdateControlData(nodeD); break;
                        case "hdnhdnguid" :
                            m_conhdnhdnguid.UpdateControlData(nodeD); break;
                        case "hdnhdntrantype" :
                            m_conhdnhdntrantype.UpdateControlData(nodeD); break;
                        case "hdnhdntrncode" :
                            m_conhdnhdntrncode.UpdateControlData(nodeD); break;
                        case "hdntxtcsou" :
                            m_conhdntxtcsou.UpdateControlData(nodeD); break;
                        case "txtcount" :
                            m_contxtcount.UpdateControlData(nodeD); break;
                        // An unknown name throws partway through the loop, so controls named in
                        // earlier nodes keep their updated values while later nodes are skipped.
                        // The rvwrt controls cannot be set this way.
                        default: {
                            throw new Exception("Invalid ControlID");
                        }
                    }
                }
                break;
            default : {
                throw new Exception("Invalid TabName");
            }
        }
    }
    catch(Exception e) {
        FillMessageObject("damntdamain : UpdateScreenData(sTabName = \"" + sTabName + "\", nodeScreenInfo =\"" + nodeScreenInfo.OuterXml + "\")", "ILBO0010", e.Message);
        throw new Exception(e.Message, e);
    }
}

/// <summary>
/// Pulls data into this screen through the data broker for activity damntda and ILBO damntdamain.
/// It returns true or throws; it never returns false.
/// </summary>
public bool PreProcess1() {
    try {
        ISessionManager oSessionManager = (ISessionManager)HttpContext.Current.Session["SessionManager"];
        IDataBroker oDataBroker = oSessionManager.GetDataBroker();
        oDataBroker.Transfer(TransferDirection.In, "damntda", "damntdamain");
        return true;
    }
    catch(Exception e) {
        FillMessageObject("damntdamain : PreProcess1()", "ILBO0011", e.Message);
        throw new Exception(e.Message, e);
    }
}

/// <summary>
/// Runs the same inbound broker transfer as PreProcess1 but logs failures under ILBO0012.
/// </summary>
public bool PreProcess2() {
    try {
        ISessionManager oSessionManager = (ISessionManager)HttpContext.Current.Session["SessionManager"];
        IDataBroker oDataBroker = oSessionManager.GetDataBroker();
        oDataBroker.Transfer(TransferDirection.In, "damntda", "damntdamain");
        return true;
    }
    catch(Exception e) {
        FillMessageObject("damntdamain : PreProcess2()", "ILBO0012", e.Message);
        throw new Exception(e.Message, e);
    }
}

/// <summary>
/// Returns true in every case.
/// </summary>
public bool PreProcess3() {
    try {
        return true;
    }
    catch(Exception e) {
        FillMessageObject("damntdamain : PreProcess3()", "ILBO0013", e.Message);
        throw new Exception(e.Message, e);
    }
}

/// <summary>
/// ICT_PARENTCOMPONENT, ICT_PARENTOU and ICT_LAUNCHINGOU are read from the rvwrt controls; every
/// other name comes from the Hashtable. For example, after SetDataItem("31776", "csou", 0, "X"),
/// ICT_LAUNCHINGOU reads back whatever value that control holds.
/// </summary>
public object GetContextValue(string sContextName) {
    try {
        if(sContextName != "ICT_PARENTOU" && sContextName != "ICT_PARENTCOMPONENT" && sContextName != "ICT_LAUNCHINGOU") {
            return htContextItems[sContextName];
        }
        if(sContextName == "ICT_PARENTCOMPONENT") {
            return m_conrvwrt_cctxt_component.GetControlValue("rvwrt_cctxt_component");
        } else if(sContextName == "ICT_PARENTOU") {
            return m_conrvwrt_cctxt_ou.GetControlValue("rvwrt_cctxt_ou");
        } else if(sContextName == "ICT_LAUNCHINGOU") {
            return m_conrvwrt_lctxt_ou.GetControlValue("rvwrt_lctxt_ou");
        }
        return null;
    }
    catch(Exception e) {
        FillMessageObject("damntdamain : GetContextValue(sContextName = \"" + sContextName + "\")", "ILBO0014", e.Message);
        throw new Exception(e.Message, e);
    }
}

/// <summary>
/// The three redirected names are cast to string, so a non-string value throws InvalidCastException
/// and is logged as ILBO0015, while null passes the cast. Every other name is stored in the
/// Hashtable as given.
/// </summary>
public void SetContextValue(string sContextName, object sContextValue) {
    try {
        if(sContextName != "ICT_PARENTOU" && sContextName != "ICT_PARENTCOMPONENT" && sContextName != "ICT_LAUNCHINGOU") {
            htContextItems[sContextName] = sContextValue;
        }
        if(sContextName == "ICT_PARENTCOMPONENT") {
            m_conrvwrt_cctxt_component.SetControlValue("rvwrt_cctxt_component", (string)sContextValue);
        } else if(sContextName == "ICT_PARENTOU") {
            m_conrvwrt_cctxt_ou.SetControlValue("rvwrt_cctxt_ou", (string)sContextValue);
        } else if(sContextName == "ICT_LAUNCHINGOU") {
            m_conrvwrt_lctxt_ou.SetControlValue("rvwrt_lctxt_ou", (string)sContextValue);
        }
    }
    catch(Exception e) {
        FillMessageObject("damntdamain : SetContextValue(sContextName = \"" + sContextName + "\", sContextValue = " + sContextValue + ")", "ILBO0015", e.Message);
        throw new Exception(e.Message, e);
    }
}

/// <summary>
/// Builds the outgoing screen XML under nodeScreenInfo. Existing ii and ci nodes are found through
/// absolute paths on the owner document, so they are reused only when they sit at trpi/scri; new
/// ones are appended to nodeScreenInfo.
/// </summary>
public void GetScreenData(string sTabName, XmlNode nodeScreenInfo) {
    try {
        XmlDocument oXMLDoc = nodeScreenInfo.OwnerDocument;
        XmlElement nodeTI;
        XmlElement nodeDTI;
        XmlElement nodeCI;

        ISessionManager oSessionManager = (ISessionManager)HttpContext.Current.Session["SessionManager"];
        IContext oContext = oSessionManager.GetContextObject();
        IAuthorizedInfo oAuthorizedInfo = oSessionManager.GetAuthorizedInfoObject();

        // When an ii node already exists, its dst attribute and the session's SCT_SETPAGE_STATUS
        // are both set to "0".
        if(oXMLDoc.SelectSingleNode("trpi/scri/ii") == null) {
            nodeTI = oXMLDoc.CreateElement("ii");
            nodeScreenInfo.AppendChild(nodeTI);
        } else {
            nodeTI = oXMLDoc.SelectSingleNode("trpi/scri/ii") as XmlElement;
            nodeTI.SetAttribute("dst", "0");
            oContext.SetContextValue("SCT_SETPAGE_STATUS", "0");
        }

        if(sTabName == string.Empty) {
            nodeTI.SetAttribute("at", (string)GetContextValue("ICT_ACTIVE_TAB"));
            // The local help flag becomes HELP only when the session's last task was HELP, this
            // screen has an ICT_PARENTILBO, and the session has no ICT_HELPTASK_TYPE.
            if(((string)oContext.GetContextValue("SCT_LASTTASK_TYPE") == "HELP") && GetContextValue("ICT_PARENTILBO") != null && oContext.GetContextValue("ICT_HELPTASK_TYPE") == null){
                SetContextValue("ICT_HELPTASK_TYPE", oContext.GetContextValue("SCT_LASTTASK_TYPE"));
            }
            // Once the local flag is HELP it stays HELP, because only the else branch sets
            // NOTHELP. Every later render then tags ttype HELP and blanks the session's last task
            // type.
            if(((string)GetContextValue("ICT_HELPTASK_TYPE") == "HELP")) {
                nodeTI.SetAttribute("ttype", "HELP");
                oContext.SetContextValue("SCT_LASTTASK_TYPE", "");
            } else {
                SetContextValue("ICT_HELPTASK_TYPE", "NOTHELP");
                nodeTI.SetAttribute("ttype", "NOTHELP");
            }
        }

        // Each call appends a new dti element, even if earlier calls already added one.
        nodeDTI = oXMLDoc.CreateElement("dti");
        nodeScreenInfo.AppendChild(nodeDTI);

        if(oXMLDoc.SelectSingleNode("trpi/scri/ci") == null) {
            nodeCI = oXMLDoc.CreateElement("ci");
            nodeScreenInfo.AppendChild(nodeCI);
        } else {
            nodeCI = oXMLDoc.SelectSingleNode("trpi/scri/ci") as XmlElement;
        }

        sTabName.ToLower();
        switch(sTabName) {
            case "":
                // The focus control and both scroll positions are written out, then the scroll
                // positions are reset to "0". Later renders therefore send "0" unless
                // UpdateScreenData posts new values.
                nodeTI.SetAttribute("fc", (string)GetContextValue("ICT_FOCUSCONTROL"));
                nodeTI.SetAttribute("ihsp", (string)GetContextValue("ICT_ILBOHSP"));
                SetContextValue("ICT_ILBOHSP", "0");
                nodeTI.SetAttribute("ivsp", (string)GetContextValue("ICT_ILBOVSP"));
                SetContextValue("ICT_ILBOVSP", "0");

                // Six hidden fields are rendered into the ci node. Any other tab name throws
                // below, but the ii, dti and ci nodes appended above stay in the document.
                m_conhdnhdnaction.RenderAsXML(RenderType.Hidden, nodeCI);
                m_conhdnhdncompkey.RenderAsXML(RenderType.Hidden, nodeCI);
                m_conhdnhdnguid.RenderAsXML(RenderType.Hidden, nodeCI);
                m_conhdnhdntrantype.RenderAsXML(RenderType.Hidden, nodeCI);
                m_conhdnhdntrncode.RenderAsXML(RenderType.Hidden, nodeCI);
                m_contxtcount.RenderAsXML(RenderType.Hidden, nodeCI);
                break;
            default : {
                throw new Exception("Invalid TabName");
            }
        }
    } catch(Exception e) {
        FillMessageObject("damntdamain : GetScreenData(sTabName = \"" + sTabName + "\", nodeScreenInfo = \"" + nodeScreenInfo.OuterXml + "\")", "ILBO0016", e.Message);
        throw new Exception(e.Message, e);
    }
}

/// <summary>
/// Makes sure a ci node exists, then adds nothing for the empty tab. Any other tab name also does
/// nothing, because there is no default case that throws.
/// </summary>
public void GetTaskData(string sTabName, string sTaskName, XmlNode nodeScreenInfo) {
    try {
        ISessionManager oSessionManager = (ISessionManager)HttpContext.Current.Session["SessionManager"];
        IContext oContext = oSessionManager.GetContextObject();
        XmlDocument oXMLDoc = nodeScreenInfo.OwnerDocument;
        XmlElement nodeCI;
        if(oXMLDoc.SelectSingleNode("trpi/scri/ci") == null) {
            nodeCI = oXMLDoc.CreateElement("ci");
            nodeScreenInfo.AppendChild(nodeCI);
        } else {
            nodeCI = oXMLDoc.SelectSingleNode("trpi/scri/ci") as XmlElement;
        }

        sTabName.ToLower();
        switch(sTabName) {
            case "" :
                break;
        }
    } catch (Exception e) {
        FillMessageObject("damntdamain : GetTaskData(sTabName = \"" + sTabName + "\", sTaskName = \"" + sTaskName + "\",  nodeScreenInfo = \"" + nodeScreenInfo.OuterXml + "\" )", "ILBO0017", e.Message);
        throw new Exception(e.Message, e);
    }
}

/// <summary>
/// The empty tab maps to the page file damntda_damntdamain.htm; any other tab name throws, is
/// logged as ILBO0018 and rethrown.
/// </summary>
public string GetDisplayURL(string sTabName) {
    try {
        sTabName.ToLower();
        switch(sTabName) {
            case "" :
                return "damntda_damntdamain.htm";
            default : {
                throw new Exception("Invalid TabName");
            }
        }
    }
    catch(Exception e) {
        FillMessageObject("damntdamain : GetDisplayURL(sTabName = \"" + sTabName + "\")", "ILBO0018", e.Message);
        throw new Exception(e.Message, e);
    }
}

/// <summary>
/// The service name is matched in lower case. For the one known service, it sets the execution and
/// segment context, binds five service inputs to this screen's controls (count to txtcount and so
/// on), then returns the executor's result.
/// </summary>
private bool ExecuteService(string sServiceName) {
    try {
        ISessionManager oSessionManager = (ISessionManager)HttpContext.Current.Session["SessionManager"];
        IServiceExecutor oServiceExecutor = oSessionManager.GetServiceExecutor();
        switch(sServiceName.ToLower()) {
            case "edamainsccountui_ser":
                oServiceExecutor.SetExecutionContext("eamda", "edamainsccountui_ser", "damntda", "damntdamain");
                // Segment "uiseg" is registered with the literal "2" and no flow attributes before
                // any data source is bound, so the bindings below belong to that segment.
                oServiceExecutor.SetSegmentContext("uiseg", "2", false, FlowAttribute.None, false);
                oServiceExecutor.SetServiceDataSource("count", FlowAttribute.None, "damntdamain", "txtcount", "txtcount", string.Empty);
                oServiceExecutor.SetServiceDataSource("hdnaction", FlowAttribute.None, "damntdamain", "hdnhdnaction", "hdnhdnaction", string.Empty);
                oServiceExecutor.SetServiceDataSource("hdncompkey", FlowAttribute.None, "damntdamain", "hdnhdncompkey", "hdnhdncompkey", string.Empty);
                // This line holds two bindings: hdntrantype to hdnhdntrantype, followed by
                // hdntrncode to hdnhdntrncode.
                oServiceExecutor.SetServiceDataSource("hdntrantype", FlowAttribute.None, "damntdamain", "hdnhdntrantype", "hdnhdntrantype", string.Empty);                oServiceExecutor.SetServiceDataSource("hdntrncode", FlowAttribute.None, "damntdamain", "hdnhdntrncode", "hdnhdntrncode", string.Empty);
                 return oServiceExecutor.ExecuteService();

            default: {
                throw new Exception("Invalid Service");
            }
        }
    }
    catch(Exception e) {
        FillMessageObject("damntdamain : ExecuteService(sServiceName = \"" + sServiceName + "\")", "ILBO0019", e.Message);
        throw new Exception(e.Message, e);
    }
}

/// <summary>
/// Same as the activity's logger: it adds the error to the session message object and drops any
/// failure to log, so the caller's rethrow still happens.
/// </summary>
private void FillMessageObject(string sMethod, string sErrNumber, string sErrMessage) {
    try {
        ISessionManager oSessionManager = (ISessionManager)HttpContext.Current.Session["SessionManager"];
        IMessage oMessage = oSessionManager.GetMessageObject();
        oMessage.AddMessage(sErrNumber, sErrMessage, sMethod, string.Empty, "5");
    }
    catch(Exception) {
    }
}
}
}
