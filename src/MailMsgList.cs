/*
 * Wraps the mail entries in a single items list.
 */
using System.Collections.Generic;

public class MailMsgList
{
    public List<MailItem> items;
}
