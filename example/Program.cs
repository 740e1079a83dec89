// Does the screen runtime host's part for one request: opens an ASP.NET request with an in-process
// session that holds the stand-in session manager, registers damntda.activity, and fills, posts,
// runs a task on and renders the "Attach Documents" screen.
// Usage: example.exe [item=value ...] [document=NAME ...] [post=FILE] [task=EVENT]
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Xml;
using Ramco.VW.RT.Web.Core;

namespace example {
    static class Program {
        static int Main(string[] args) {
            // The response writes to TextWriter.Null, so anything the screen writes to the HTTP
            // response is dropped, and only Console output reaches the user.
            HttpContext.Current = new HttpContext(new HttpRequest(string.Empty, "http://localhost/", string.Empty), new HttpResponse(TextWriter.Null));
            // Attaches a new, writable, in-process session with id "example" and a 20-minute
            // timeout. This must run before the next lines, which store the session manager in
            // HttpContext.Current.Session.
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("example", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            ApplicationServer oServer = new ApplicationServer();
            SessionManager oSessionManager = new SessionManager(oServer);
            HttpContext.Current.Session["SessionManager"] = oSessionManager;
            damntda.activity oActivity = new damntda.activity();
            // ExecuteService and DataBroker.Transfer find the activity by this exact name through
            // GetActivity, which throws "Invalid activity" for any name never registered.
            oSessionManager.RegisterActivity("damntda", oActivity);

            Dictionary<string, string> dctItems = new Dictionary<string, string>();
            List<string> lstDocuments = new List<string>();
            string sPostFile = null, sTask = null;
            foreach(string sArg in args) {
                // Splits at the first '=', so "a=b=c" gives name "a" and value "b=c". A result of
                // -1 (no '=') or 0 (as in "=x") is rejected below with exit code 2. An empty value
                // such as "task=" is accepted, and it still counts as given.
                int nEquals = sArg.IndexOf('=');
                if(nEquals < 1) {
                    Console.Error.WriteLine("usage: example.exe [item=value ...] [document=NAME ...] [post=FILE] [task=EVENT]");
                    return 2;
                }
                string sName = sArg.Substring(0, nEquals), sValue = sArg.Substring(nEquals + 1);
                // Matching is case-sensitive, so "Task=x" becomes an ordinary data item.
                switch(sName) {
                    case "document": lstDocuments.Add(sValue); break;
                    case "post": sPostFile = sValue; break;
                    case "task": sTask = sValue; break;
                    default:
                        dctItems[sName] = sValue;
                        // Each remaining argument is queued under link ID 31776 for damntdamain
                        // and reaches the screen once it is fetched and preprocessed. A repeated
                        // name is queued once for each occurrence, while dctItems keeps only the
                        // last value.
                        oSessionManager.DataBroker.AddDataItem("damntda", "damntdamain", "31776", sName, sValue);
                        break;
                }
            }
            // Runs only after every argument is read, so compkey, trantype and trancode may come
            // after document=. For example, "compkey=C1 trantype=WO trancode=T1 document=a.pdf"
            // files a.pdf under (C1, WO, T1), and the count task then answers 1.
            foreach(string sDocument in lstDocuments) {
                oServer.AttachDocument(Lookup(dctItems, "compkey"), Lookup(dctItems, "trantype"), Lookup(dctItems, "trancode"), sDocument);
            }

            try {
                IILBO oILBO = oActivity.GetILBO("damntdamain");
                // The three preprocess steps run in this order, as the tests' Open helper also
                // does, before any post, task or render.
                oILBO.PreProcess1();
                oILBO.PreProcess2();
                oILBO.PreProcess3();
                if(sPostFile != null) {
                    XmlDocument oPosted = new XmlDocument();
                    oPosted.Load(sPostFile);
                    // The posted file's root element is passed as the screen info, with the empty
                    // string as the tab name.
                    oILBO.UpdateScreenData(string.Empty, oPosted.DocumentElement);
                }
                if(sTask != null) {
                    string sTargetURL;
                    // Prints the task's true/false result. The target URL it returns is not used.
                    Console.WriteLine("task " + sTask + ": " + oILBO.PerformTask(string.Empty, sTask, string.Empty, out sTargetURL));
                }
                Console.WriteLine("display URL: " + oILBO.GetDisplayURL(string.Empty));
                XmlDocument oScreen = new XmlDocument();
                // GetScreenData and GetTaskData both append their output under the empty scri
                // element, which is what gets printed.
                oScreen.LoadXml("<trpi><scri/></trpi>");
                XmlNode nodeScri = oScreen.SelectSingleNode("trpi/scri");
                oILBO.GetScreenData(string.Empty, nodeScri);
                oILBO.GetTaskData(string.Empty, string.Empty, nodeScri);
                XmlWriterSettings oSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using(XmlWriter oWriter = XmlWriter.Create(Console.Out, oSettings)) {
                    oScreen.Save(oWriter);
                }
                Console.WriteLine();
                return 0;
            }
            catch(Exception e) {
                // Prints only the exception message and exits with 1.
                Console.Error.WriteLine("error: " + e.Message);
                return 1;
            }
            finally {
                // Runs after either return in the try, so messages logged before an exception are
                // still listed.
                foreach(MessageEntry oMessage in oSessionManager.Messages.Messages) {
                    Console.WriteLine("message " + oMessage.Number + " in " + oMessage.Method + ": " + oMessage.Text);
                }
            }
        }

        /// <summary>
        /// A missing item gives the empty string, so a document given without compkey is filed
        /// under an empty component key.
        /// </summary>
        static string Lookup(Dictionary<string, string> dctItems, string sName) {
            string sValue;
            return dctItems.TryGetValue(sName, out sValue) ? sValue : string.Empty;
        }
    }
}
