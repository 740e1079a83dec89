/*
 * Exercises the Attach Documents screen, ILBO damntdamain of activity damntda, only through IILBO
 * and the activity. xUnit builds a new instance for every test, so each test gets its own request,
 * session, application server, session manager and activity. Open queues launching-screen items in
 * the data broker and runs the three preprocess steps. Render collects screen and task data into a
 * fresh trpi/scri skeleton, and Rendered, Value and MessageNumbers read the results back. The
 * cases cover filling, rendering, posting, the count and help tasks, context routing, ILBO
 * lifetime, control lookup and the message numbers logged when a call fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Xml;
using Ramco.VW.RT.Web.Core;
using Xunit;

namespace tests {
    // Each test opens a request with an in-process session holding a stand-in session manager and
    // drives the screen through damntda.activity, as the example host does.
    public class ScreenTests {
        private readonly ApplicationServer m_oServer = new ApplicationServer();
        private readonly SessionManager m_oSessionManager;
        private readonly damntda.activity m_oActivity = new damntda.activity();

        public ScreenTests() {
            // Sets the static HttpContext.Current again for each test, so no session is shared
            // between tests.
            HttpContext.Current = new HttpContext(new HttpRequest(string.Empty, "http://localhost/", string.Empty), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            m_oSessionManager = new SessionManager(m_oServer);
            HttpContext.Current.Session["SessionManager"] = m_oSessionManager;
            m_oSessionManager.RegisterActivity("damntda", m_oActivity);
        }

        /// <summary>
        /// Takes name/value pairs, as in Open("compkey", "C1"). An odd count throws
        /// IndexOutOfRangeException at the missing value.
        /// </summary>
        private IILBO Open(params string[] asItems) {
            for(int i = 0; i < asItems.Length; i += 2) {
                m_oSessionManager.DataBroker.AddDataItem("damntda", "damntdamain", "31776", asItems[i], asItems[i + 1]);
            }
            IILBO oILBO = m_oActivity.GetILBO("damntdamain");
            oILBO.PreProcess1();
            oILBO.PreProcess2();
            oILBO.PreProcess3();
            return oILBO;
        }

        private static XmlElement Render(IILBO oILBO) {
            XmlDocument oScreen = new XmlDocument();
            oScreen.LoadXml("<trpi><scri/></trpi>");
            XmlNode nodeScri = oScreen.SelectSingleNode("trpi/scri");
            oILBO.GetScreenData(string.Empty, nodeScri);
            oILBO.GetTaskData(string.Empty, string.Empty, nodeScri);
            return (XmlElement)nodeScri;
        }

        /// <summary>
        /// Reads the first v under the ci control whose n equals the ID. A control that was not
        /// rendered gives a NullReferenceException.
        /// </summary>
        private static string Rendered(XmlElement nodeScri, string sControlID) {
            return nodeScri.SelectSingleNode("ci/c[@n='" + sControlID + "']/v").InnerText;
        }

        private static XmlElement Posted(string sXML) {
            XmlDocument oPosted = new XmlDocument();
            oPosted.LoadXml(sXML);
            return oPosted.DocumentElement;
        }

        private string[] MessageNumbers() {
            return m_oSessionManager.Messages.Messages.Select(oMessage => oMessage.Number).ToArray();
        }

        /// <summary>
        /// Reads the view whose name equals the control ID, so it works only for controls that have
        /// such a view.
        /// </summary>
        private static string Value(IILBO oILBO, string sControlID) {
            return oILBO.GetControl(sControlID).GetControlValue(sControlID);
        }

        [Fact]
        public void OpenFromLaunchingScreenFillsHiddenControls() {
            // Shows how names are mapped: compkey fills hdnhdncompkey, trancode fills
            // hdnhdntrncode, and csou goes to the ICT_LAUNCHINGOU context instead of the
            // hdntxtcsou control.
            IILBO oILBO = Open("action", "attach", "compkey", "C1", "csou", "7", "hdnguid", "G1", "trancode", "T1", "trantype", "WO");
            // Uses a different link ID after opening. The asserts show hdnhdncompkey keeps C1, so
            // this write does not reach that control.
            oILBO.SetDataItem("ezeeview", "compkey", 0, "C9");

            Assert.Equal("attach", Value(oILBO, "hdnhdnaction"));
            Assert.Equal("C1", Value(oILBO, "hdnhdncompkey"));
            Assert.Equal("G1", Value(oILBO, "hdnhdnguid"));
            Assert.Equal("T1", Value(oILBO, "hdnhdntrncode"));
            Assert.Equal("WO", Value(oILBO, "hdnhdntrantype"));
            Assert.Equal("7", oILBO.GetContextValue("ICT_LAUNCHINGOU"));
            Assert.Equal(string.Empty, Value(oILBO, "hdntxtcsou"));
        }

        [Fact]
        public void RenderWritesScreenInfoAndTheSixHiddenControls() {
            IILBO oILBO = Open("action", "attach", "compkey", "C1", "trantype", "WO");
            XmlElement nodeScri = Render(oILBO);

            XmlElement nodeII = (XmlElement)nodeScri.SelectSingleNode("ii");
            foreach(string sAttribute in new[] { "at", "ttype", "fc", "ihsp", "ivsp" }) {
                Assert.True(nodeII.HasAttribute(sAttribute), sAttribute);
            }
            Assert.NotNull(nodeScri.SelectSingleNode("dti"));
            // Exactly these six controls are rendered, in this order. hdntxtcsou and the context
            // controls are not among them.
            Assert.Equal(new[] { "hdnhdnaction", "hdnhdncompkey", "hdnhdnguid", "hdnhdntrantype", "hdnhdntrncode", "txtcount" },
                nodeScri.SelectNodes("ci/c").Cast<XmlElement>().Select(nodeC => nodeC.GetAttribute("n")).ToArray());
            Assert.Equal("attach", Rendered(nodeScri, "hdnhdnaction"));
            Assert.Equal("WO", Rendered(nodeScri, "hdnhdntrantype"));
            Assert.Equal("damntda_damntdamain.htm", oILBO.GetDisplayURL(string.Empty));
        }

        [Fact]
        public void PostTakesFocusScrollAndValuesAndScrollIsSentOnce() {
            IILBO oILBO = Open("compkey", "C1");
            // The posted fc, ihsp and ivsp attributes set the focus control and scroll position,
            // and each posted c element sets that control's view.
            oILBO.UpdateScreenData(string.Empty, Posted("<scri fc='txtcount' ihsp='120' ivsp='40'><ci><c n='hdnhdncompkey'><v n='hdnhdncompkey'>C2</v></c><c n='txtcount'><v n='txtcount'>5</v></c></ci></scri>"));

            XmlElement nodeII = (XmlElement)Render(oILBO).SelectSingleNode("ii");
            Assert.Equal("txtcount", nodeII.GetAttribute("fc"));
            Assert.Equal("120", nodeII.GetAttribute("ihsp"));
            Assert.Equal("40", nodeII.GetAttribute("ivsp"));
            Assert.Equal("C2", Value(oILBO, "hdnhdncompkey"));
            Assert.Equal("5", Value(oILBO, "txtcount"));

            // A second render sends the scroll position as "0", so a posted scroll position is
            // rendered only once.
            nodeII = (XmlElement)Render(oILBO).SelectSingleNode("ii");
            Assert.Equal("0", nodeII.GetAttribute("ihsp"));
            Assert.Equal("0", nodeII.GetAttribute("ivsp"));
        }

        [Fact]
        public void CountTaskCountsTheDocumentsOfTheTransaction() {
            // Two of the three documents belong to (C1, WO, T1), so the count is 2. c.pdf is filed
            // under T2 and is not counted.
            m_oServer.AttachDocument("C1", "WO", "T1", "a.pdf");
            m_oServer.AttachDocument("C1", "WO", "T1", "b.pdf");
            m_oServer.AttachDocument("C1", "WO", "T2", "c.pdf");
            IILBO oILBO = Open("compkey", "C1", "trantype", "WO", "trancode", "T1");
            string sTargetURL;

            Assert.True(oILBO.PerformTask(string.Empty, "edamainsccount1ui", string.Empty, out sTargetURL));
            Assert.Equal("2", Rendered(Render(oILBO), "txtcount"));
        }

        [Fact]
        public void HelpTaskMarksTheNextRenderOfAChildScreen() {
            IILBO oILBO = Open();
            // With a parent ILBO set, the render marks the screen NOTHELP until the help task has
            // run, after which it is marked HELP.
            oILBO.SetContextValue("ICT_PARENTILBO", "parent");
            Assert.Equal("NOTHELP", Render(oILBO).SelectSingleNode("ii/@ttype").Value);

            string sTargetURL;
            Assert.True(oILBO.PerformTask(string.Empty, "edamainsccount1hp", string.Empty, out sTargetURL));
            Assert.Equal("HELP", Render(oILBO).SelectSingleNode("ii/@ttype").Value);
        }

        [Fact]
        public void ContextValuesAreKeptWhereTheirNameRoutesThem() {
            IILBO oILBO = Open();
            // ICT_PARENTOU, ICT_PARENTCOMPONENT and ICT_LAUNCHINGOU are stored in the rvwrt
            // context controls. Other names are kept on the ILBO, apart from the activity's own
            // context, and a name never set gives null.
            oILBO.SetContextValue("ICT_PARENTOU", "OU1");
            oILBO.SetContextValue("ICT_PARENTCOMPONENT", "COMP");
            oILBO.SetContextValue("ICT_LAUNCHINGOU", "OU2");
            oILBO.SetContextValue("ICT_OTHER", 42);
            m_oActivity.SetContextValue("ICT_OTHER", "activity");

            Assert.Equal("OU1", Value(oILBO, "rvwrt_cctxt_ou"));
            Assert.Equal("COMP", Value(oILBO, "rvwrt_cctxt_component"));
            Assert.Equal("OU2", Value(oILBO, "rvwrt_lctxt_ou"));
            Assert.Equal("OU1", oILBO.GetContextValue("ICT_PARENTOU"));
            Assert.Equal(42, oILBO.GetContextValue("ICT_OTHER"));
            Assert.Equal("activity", m_oActivity.GetContextValue("ICT_OTHER"));
            Assert.Null(oILBO.GetContextValue("ICT_NEVERSET"));
        }

        [Fact]
        public void ILBOInstancesLiveUntilDisposed() {
            // GetILBO returns the same instance until DisposeILBO. GetILBOEx keeps one instance
            // per index, and disposing index 0 replaces every indexed instance, as index 2 shows.
            IILBO oILBO = m_oActivity.GetILBO("damntdamain");
            Assert.Same(oILBO, m_oActivity.GetILBO("damntdamain"));
            m_oActivity.DisposeILBO("damntdamain");
            Assert.NotSame(oILBO, m_oActivity.GetILBO("damntdamain"));

            IILBO oFirst = m_oActivity.GetILBOEx("damntdamain", 1);
            IILBO oSecond = m_oActivity.GetILBOEx("damntdamain", 2);
            Assert.Same(oFirst, m_oActivity.GetILBOEx("damntdamain", 1));
            Assert.NotSame(oFirst, oSecond);
            m_oActivity.DisposeILBOEx("damntdamain", 1);
            Assert.NotSame(oFirst, m_oActivity.GetILBOEx("damntdamain", 1));
            Assert.Same(oSecond, m_oActivity.GetILBOEx("damntdamain", 2));
            m_oActivity.DisposeILBOEx("damntdamain", 0);
            Assert.NotSame(oSecond, m_oActivity.GetILBOEx("damntdamain", 2));
        }

        [Fact]
        public void ControlsAreFoundInAnyCaseAndResetEmptiesThem() {
            IILBO oILBO = Open("compkey", "C1");
            // Control IDs are matched regardless of case, and ResetControls leaves values empty.
            Assert.Same(oILBO.GetControl("hdnhdncompkey"), oILBO.GetControl("HdnHdnCompKey"));

            oILBO.ResetControls();
            Assert.Equal(string.Empty, Value(oILBO, "hdnhdncompkey"));
        }

        [Fact]
        public void UnknownNamesAreLoggedAndRethrown() {
            // The thrown exception wraps an inner one with the message "Invalid ILBOCode".
            // Fetching the known ILBO logs nothing.
            Exception oError = Assert.Throws<Exception>(() => m_oActivity.GetILBO("nosuch"));
            Assert.Equal("Invalid ILBOCode", oError.InnerException.Message);
            IILBO oILBO = m_oActivity.GetILBO("damntdamain");
            Assert.Throws<Exception>(() => oILBO.GetDisplayURL("other"));
            // Render runs inside the lambda with the empty tab name and succeeds. Only
            // GetScreenData with tab "other" throws, which gives exactly one message for that
            // step.
            Assert.Throws<Exception>(() => oILBO.GetScreenData("other", Render(oILBO)));
            Assert.Throws<Exception>(() => oILBO.GetControl("nosuch"));

            // Messages are listed in call order: the unknown ILBO, then the display URL, then the
            // screen data, then the control.
            Assert.Equal(new[] { "Act0001", "ILBO0018", "ILBO0016", "ILBO0004" }, MessageNumbers());
        }

        [Fact]
        public void UnknownPostedControlStopsThePostAndLaterControlsKeepTheirValues() {
            IILBO oILBO = Open("action", "attach", "compkey", "C1");
            // The unknown control stops the post after hdnhdnaction is already set to "view".
            // hdnhdncompkey comes after it and keeps C1, and a single ILBO0010 is logged.
            Assert.Throws<Exception>(() => oILBO.UpdateScreenData(string.Empty, Posted("<scri fc='' ihsp='0' ivsp='0'><ci><c n='hdnhdnaction'><v n='hdnhdnaction'>view</v></c><c n='nosuch'/><c n='hdnhdncompkey'><v n='hdnhdncompkey'>C2</v></c></ci></scri>")));

            Assert.Equal("view", Value(oILBO, "hdnhdnaction"));
            Assert.Equal("C1", Value(oILBO, "hdnhdncompkey"));
            Assert.Equal(new[] { "ILBO0010" }, MessageNumbers());
        }

        [Fact]
        public void RoutedContextNameRejectsANonStringValue() {
            IILBO oILBO = Open();
            // A routed name accepts only a string, unlike ICT_OTHER, which stored 42.
            Assert.Throws<Exception>(() => oILBO.SetContextValue("ICT_PARENTOU", 7));
            Assert.Equal(new[] { "ILBO0015" }, MessageNumbers());
        }

        [Fact]
        public void TaskWithoutSessionManagerFailsWithoutThrowing() {
            IILBO oILBO = Open();
            // Without the session manager in the session, the task returns false instead of
            // throwing.
            HttpContext.Current.Session.Remove("SessionManager");
            string sTargetURL;
            Assert.False(oILBO.PerformTask(string.Empty, "edamainsccount1ui", string.Empty, out sTargetURL));
        }
    }
}
