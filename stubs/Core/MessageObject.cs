// Stand-in for the screen runtime's message object: it keeps every message of the session in the
// order it was added, so that the host can list them.
using System.Collections.Generic;

namespace Ramco.VW.RT.Web.Core {
    public interface IMessage {
        void AddMessage(string sNumber, string sText, string sMethod, string sDetails, string sSeverity);
    }

    public class MessageEntry {
        public string Number;
        public string Text;
        public string Method;
    }

    public class MessageObject : IMessage {
        public List<MessageEntry> Messages { get; } = new List<MessageEntry>();

        public void AddMessage(string sNumber, string sText, string sMethod, string sDetails, string sSeverity) {
            Messages.Add(new MessageEntry { Number = sNumber, Text = sText, Method = sMethod });
        }
    }
}
