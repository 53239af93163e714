/*
 * Builds a SMIL presentation from an MMS's parts. It is one slide whose parts all play together
 * for 5000 ms, on a 160×160 root split into an Image region and a Text region.
 */
using System.Text;

namespace quareZo
{
    /// <summary>
    /// Builds the SMIL presentation of a message: one slide showing every part, images and
    /// video in the Image region, text below it, audio played alongside.
    /// </summary>
    public class SMIL
    {
        public string buildFromMMS(MMSMessage mms)
        {
            StringBuilder body = new StringBuilder();
            foreach (MMSMessageAttachment attachment in mms.attachments)
            {
                string type = attachment.contentType.ToLowerInvariant();
                string src = " src=\"" + attachment.getFileName() + "\"";
                // The prefixes are checked in order. A part matching none of them, such as the
                // application/smil presentation itself, adds nothing, so the SMIL never refers to
                // itself.
                if (type.StartsWith("image/"))
                    body.Append("<img" + src + " region=\"Image\"/>");
                else if (type.StartsWith("video/"))
                    body.Append("<video" + src + " region=\"Image\"/>");
                else if (type.StartsWith("audio/"))
                    body.Append("<audio" + src + "/>");
                else if (type.StartsWith("text/"))
                    body.Append("<text" + src + " region=\"Text\"/>");
            }
            // The Image region covers heights 0–120 and the Text region covers 120–160; together
            // they fill the 160-high root.
            return "<smil><head><layout><root-layout width=\"160\" height=\"160\"/>"
                + "<region id=\"Image\" left=\"0\" top=\"0\" width=\"160\" height=\"120\" fit=\"meet\"/>"
                + "<region id=\"Text\" left=\"0\" top=\"120\" width=\"160\" height=\"40\"/>"
                + "</layout></head><body><par dur=\"5000ms\">" + body + "</par></body></smil>";
        }
    }
}
