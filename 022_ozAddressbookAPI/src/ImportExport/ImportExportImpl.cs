/*
 * Base class for the import/export formats. Every operation returns NotSupported unless a subclass
 * overrides it, so a format needs to implement only the operations it handles.
 */
using ozAddressbookAPI;
using System.Collections.Generic;
using System.IO;

namespace ozAddressbookAPI.ImportExport
{
    class ImportExportImpl : IImportExport
    {
        public virtual ContactResult Import(string fileName, OzAddressbookEventsImpl phonebook)
        {
            return ContactResult.NotSupported;
        }
        
        public virtual ContactResult Export(MemoryStream ms, List<ozContact> list)
        {
            return ContactResult.NotSupported;
        }

        public virtual ContactResult Export(MemoryStream ms, OzAddressbookEventsImpl phonebook)
        {
            return ContactResult.NotSupported;
        }
    }
}
