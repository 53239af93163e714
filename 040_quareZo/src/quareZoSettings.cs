using System.Collections;

namespace quareZo
{
    /// <summary>
    /// Operator MMS settings. mmscList holds the operator table (raw name to ozMMSCEntry); none is
    /// shipped, so it starts empty and the MMSC URL and WAP gateway come from the user's settings.
    /// WSP.processSettings fills myNiceSettings and operatorNames from it.
    /// </summary>
    public class quareZoSettings
    {
        public IDictionary mmscList = new Hashtable();
        public Hashtable myNiceSettings = new Hashtable();
        public ArrayList operatorNames = new ArrayList();
    }
}
