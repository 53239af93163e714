using System.Collections;
using System.IO;
using System.Text;
using CyneTra;

namespace quareZo
{
    /// <summary>
    /// The parts of one MMS. Parts added here as text or SMIL are kept in memory and named in the
    /// message's attachment folder.
    /// </summary>
    public class MMSMessageAttachmentCollection : ArrayList
    {
        private string path;

        public MMSMessageAttachmentCollection(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Start parameter of the multipart/related content type: the presentation part's name.
        /// </summary>
        public string presentationID
        {
            get
            {
                MMSMessageAttachment smil = getSMIL();
                return smil == null ? "" : "<" + smil.getFileName() + ">";
            }
        }

        public bool hasSMIL()
        {
            return getSMIL() != null;
        }

        /// <summary>
        /// The presentation goes first, as receivers expect it.
        /// </summary>
        public void addSMIL(string smil)
        {
            MMSMessageAttachment attachment = new MMSMessageAttachment(Path.Combine(path, "presentation.smil"), MMSConstants.CT_APPLICATION_SMIL);
            attachment.content = smil;
            Insert(0, attachment);
        }

        /// <summary>
        /// Adds a text part, held as UTF-8 (its header says so).
        /// </summary>
        public void addText(string text)
        {
            string name = "msgtext" + (Count == 0 ? "" : Count.ToString()) + ".txt";
            MMSMessageAttachment attachment = new MMSMessageAttachment(Path.Combine(path, name), MMSConstants.CT_TEXT_PLAIN);
            attachment.content = CyneTraStrings.ByteArrayToString(Encoding.UTF8.GetBytes(text));
            Add(attachment);
        }

        private MMSMessageAttachment getSMIL()
        {
            foreach (MMSMessageAttachment attachment in this)
                if (attachment.contentType.ToLowerInvariant() == MMSConstants.CT_APPLICATION_SMIL)
                    return attachment;
            return null;
        }
    }
}
