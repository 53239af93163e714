using System.Collections.Generic;
using System.IO;

namespace ozAddressbookAPI.ImportExport
{
    /// <summary>
    /// One file format of the address book. Import reads a file into the phonebook; Export writes
    /// a contact list or the whole phonebook into a stream.
    /// </summary>
    interface IImportExport
    {
        ContactResult Import(string fileName, OzAddressbookEventsImpl phonebook);
        ContactResult Export(MemoryStream ms, List<ozContact> list);
        ContactResult Export(MemoryStream ms, OzAddressbookEventsImpl phonebook);
    }
}
