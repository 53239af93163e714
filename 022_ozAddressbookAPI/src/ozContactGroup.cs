/*
 * Models a named group of contacts along with subscription settings: user account, keywords,
 * greeting and goodbye messages, and an allow flag. Equality and ordering by Name come from
 * ozItem.
 */
using System;
using System.Collections.Generic;

namespace ozAddressbookAPI
{
    [Serializable]
    public class ozContactGroup : ozItem
    {
        /// <summary>
        /// Copies Id, Name and the text settings but not the members or the flag: the copy starts
        /// with an empty Contacts list and Allowsubscription false.
        /// </summary>
        public ozContactGroup(ozContactGroup pGroup)
        {
            Allowsubscription = false;
            Contacts = new List<ozContact>();
            Id = pGroup.Id;
            Name = pGroup.Name;
            Useraccount = pGroup.Useraccount;
            Subscribekeyword = pGroup.Subscribekeyword;
            Greetingmessage = pGroup.Greetingmessage;
            Unsubscribekeyword = pGroup.Unsubscribekeyword;
            Byemessage = pGroup.Byemessage;
        }

        /// <summary>
        /// Every text setting starts empty and Contacts starts as a new empty list, so members can
        /// be added straight away without a null check.
        /// </summary>
        public ozContactGroup(string pName)
        {
            Allowsubscription = false;
            Byemessage = string.Empty;
            Unsubscribekeyword = string.Empty;
            Greetingmessage = string.Empty;
            Subscribekeyword = string.Empty;
            Useraccount = string.Empty;
            Contacts = new List<ozContact>();
            Id = Guid.NewGuid().ToString();
            Name = pName;
        }

        /// <summary>
        /// Chains to the name constructor, which assigns a new Guid that pId then replaces.
        /// </summary>
        public ozContactGroup(string pId, string pName)
            : this(pName)
        {
            Id = pId;
        }

        public ozContactGroup(string pId, string pName, string pUseraccount, string pSubscribekeyword, string pGreetingmessage, string pUnsubscribekeyword, string pByemessage,
            bool pAllowsubscription)
            :this(pId, pName)
        {
            Useraccount = pUseraccount;
            Subscribekeyword = pSubscribekeyword;
            Greetingmessage = pGreetingmessage;
            Unsubscribekeyword = pUnsubscribekeyword;
            Byemessage = pByemessage;
            Allowsubscription = pAllowsubscription;
        }

        #region Properties

        public List<ozContact> Contacts { get; set; }
        public string Useraccount { get; set; }
        public string Subscribekeyword { get; set; }
        public string Greetingmessage { get; set; }
        public string Unsubscribekeyword { get; set; }
        public string Byemessage { get; set; }
        public bool Allowsubscription { get; set; }

        #endregion
    }
}
