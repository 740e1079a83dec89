// Stand-in for the application server. It holds the documents attached to each transaction
// (component key, transaction type, transaction code) and runs the one service this screen calls:
// edamainsccountui_ser of component eamda answers "count", the number of documents held for the
// transaction named by the inputs hdncompkey, hdntrantype and hdntrncode.
using System;
using System.Collections.Generic;

namespace Ramco.VW.RT.Web.Core {
    public class ApplicationServer {
        private readonly Dictionary<Tuple<string, string, string>, List<string>> m_dctDocuments = new Dictionary<Tuple<string, string, string>, List<string>>();

        public void AttachDocument(string sCompKey, string sTranType, string sTranCode, string sDocument) {
            Tuple<string, string, string> oKey = Tuple.Create(sCompKey, sTranType, sTranCode);
            if(!m_dctDocuments.ContainsKey(oKey)) {
                m_dctDocuments[oKey] = new List<string>();
            }
            m_dctDocuments[oKey].Add(sDocument);
        }

        // Returns the service's answers by data item, or null for a service that it doesn't know.
        public IDictionary<string, string> Execute(string sComponent, string sService, IDictionary<string, string> dctInputs) {
            switch((sComponent + "." + sService).ToLower()) {
                case "eamda.edamainsccountui_ser":
                    List<string> lstDocuments;
                    m_dctDocuments.TryGetValue(Tuple.Create(dctInputs["hdncompkey"], dctInputs["hdntrantype"], dctInputs["hdntrncode"]), out lstDocuments);
                    return new Dictionary<string, string> { { "count", (lstDocuments == null ? 0 : lstDocuments.Count).ToString() } };
                default:
                    return null;
            }
        }
    }
}
