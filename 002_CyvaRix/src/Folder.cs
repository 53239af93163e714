/*
 * Message folders for FolderSize, ListFolder and EmptyFolder; Inbox is ordinal zero.
 */
namespace CyvaRix
{
    public enum Folder
    {
        Inbox, Outbox, Sent, Notsent, Unprocessed, Deleted, Schedulded
    }
}
