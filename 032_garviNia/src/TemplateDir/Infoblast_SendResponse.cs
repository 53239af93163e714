/*
 * Holds the numeric reference code from a send response and turns it into text.
 */
namespace garviNia.TemplateDir
{
    public class Infoblast_SendResponse
    {
        public int RefCode;

        public static string GetResponseCode(int refCode)
        {
            switch(refCode)
            {
                case 1: return "Success";
                case -1: return "Server error";
                case -2: return "Login error";
                case -3: return "Wrong hashkey";
                case -4: return "No destination number";
                case -5: return "Invalid msgtype";
                case -6: return "Invalid method";
                // A code of 1 means success and -1 to -6 name specific failures. Every other
                // value, such as 0 or -7, ends up here.
                default: return "Unknown error code";
            }
        }
    }
}
