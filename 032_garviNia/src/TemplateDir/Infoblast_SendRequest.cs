/*
 * Plain data holders for a send request and a login request. Every member is a public string field
 * with no serialization attributes, so the field names are used as written.
 */
namespace garviNia.TemplateDir
{
    public class Infoblast_SendRequest
    {
        public string username;
        public string password;
        public string msgtype;
        public string message;
        public string to;
        public string hashkey;
        public string filename;
        public string transcid;
    }

    public class Login
    {
        public string username;
        public string password;
    }
}
