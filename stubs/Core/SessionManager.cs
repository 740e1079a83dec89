// Stand-in for the screen runtime's session manager, which the host keeps in the ASP.NET session
// under "SessionManager". It hands out the session's one context, message object, data broker and
// service executor, and knows the session's activities by name, so that the broker and the
// executor reach an ILBO through the activity.
using System;
using System.Collections.Generic;

namespace Ramco.VW.RT.Web.Core {
    public interface ISessionManager {
        IContext GetContextObject();
        IMessage GetMessageObject();
        IDataBroker GetDataBroker();
        IServiceExecutor GetServiceExecutor();
        IScreenObjectLauncher GetScreenObjectLauncher();
        IReport GetReportManager();
        IAuthorizedInfo GetAuthorizedInfoObject();
    }

    public class SessionManager : ISessionManager {
        private readonly Dictionary<string, IActivityEx> m_dctActivities = new Dictionary<string, IActivityEx>();
        private readonly Context m_oContext = new Context();
        private readonly ServiceExecutor m_oServiceExecutor;

        public SessionManager(ApplicationServer oServer) {
            DataBroker = new DataBroker(this);
            m_oServiceExecutor = new ServiceExecutor(this, oServer);
        }

        public MessageObject Messages { get; } = new MessageObject();
        public DataBroker DataBroker { get; }

        public void RegisterActivity(string sName, IActivityEx oActivity) {
            m_dctActivities[sName] = oActivity;
        }

        public IActivityEx GetActivity(string sName) {
            IActivityEx oActivity;
            if(!m_dctActivities.TryGetValue(sName, out oActivity)) {
                throw new Exception("Invalid activity \"" + sName + "\"");
            }
            return oActivity;
        }

        public IContext GetContextObject() { return m_oContext; }
        public IMessage GetMessageObject() { return Messages; }
        public IDataBroker GetDataBroker() { return DataBroker; }
        public IServiceExecutor GetServiceExecutor() { return m_oServiceExecutor; }

        // The screen fetches these three runtime objects but calls nothing on them, and the
        // stand-in has none to hand out.
        public IScreenObjectLauncher GetScreenObjectLauncher() { return null; }
        public IReport GetReportManager() { return null; }
        public IAuthorizedInfo GetAuthorizedInfoObject() { return null; }
    }
}
