// Stand-in for the screen runtime's session context: values by name, null when never set.
using System.Collections;

namespace Ramco.VW.RT.Web.Core {
    public interface IContext {
        object GetContextValue(string sContextName);
        void SetContextValue(string sContextName, object oContextValue);
    }

    public class Context : IContext {
        private readonly Hashtable htContextItems = new Hashtable();

        public object GetContextValue(string sContextName) {
            return htContextItems[sContextName];
        }

        public void SetContextValue(string sContextName, object oContextValue) {
            htContextItems[sContextName] = oContextValue;
        }
    }
}
