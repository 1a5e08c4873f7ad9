/*
 * Builds the player's mailbox from a decoded get-mail reply, reading everything from its post
 * object. Inbox entries and pending requests become MailInbox and MailRequest objects, while the
 * four user-id lists are copied as strings. Any missing section leaves its list empty, as does the
 * parameterless constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class Mail
{
    public List<MailInbox> Inbox = new List<MailInbox>();
    public List<MailRequest> Requests = new List<MailRequest>();
    public List<string> LifeRequestUsers = new List<string>();
    public List<string> TicketRequestUsers = new List<string>();

    public List<string> Tickets = new List<string>();
    public List<string> LifePresented = new List<string>();

    public Mail()
    {
    }

    public Mail(object jsonObj)
    {
        var table = JsonUtils.ForceGetHashtable(jsonObj);
        table = JsonUtils.ForceGetHashtable(table["post"]);
        if (table.ContainsKey("inbox"))
        {
            var inboxJson = table["inbox"] as ArrayList;
            foreach (Hashtable itemTable in inboxJson)
            {
                // userId and time are read without a presence check; itemType and itemId fall back
                // to 0.
                Inbox.Add(new MailInbox(JsonUtils.TryParseInt(itemTable, "itemType", 0),
                    itemTable["userId"].ToString(), int.Parse(itemTable["time"].ToString()), JsonUtils.TryParseInt(itemTable, "itemId", 0)));
            }
        }
        // The negated comparison sorts by item type, highest first, so types 0, 2, 1 come out as
        // 2, 1, 0.
        Inbox.Sort((a, b)=>-a.ItemType.CompareTo(b.ItemType));

        if (table.ContainsKey("requests"))
        {
            var requestsJson = table["requests"] as ArrayList;
            foreach (var requestItem in requestsJson)
            {
                // Request entries go through ForceGetHashtable, while the inbox entries above are
                // cast directly to Hashtable.
                var requestTable = JsonUtils.ForceGetHashtable(requestItem);
                Requests.Add(new MailRequest(requestTable["userId"].ToString(),
                    int.Parse(requestTable["time"].ToString()), JsonUtils.TryParseInt(requestTable, "itemType", 0)));
            }
        }

        JsonUtils.ParseStringArray(table, "lifeRequestUsers", LifeRequestUsers);
        JsonUtils.ParseStringArray(table, "ticketRequestUsers", TicketRequestUsers);
        JsonUtils.ParseStringArray(table, "tickets", Tickets);
        JsonUtils.ParseStringArray(table, "lifePresented", LifePresented);
    }

    
}
