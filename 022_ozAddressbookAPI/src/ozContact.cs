using System;
using System.Collections.Generic;
using System.Linq;

namespace ozAddressbookAPI
{
    [Serializable]
    public class ozItem : IComparable
    {
        public string Id { get; set; }
        public string Name { get; set; }

        #region IComparable Member

        /// <summary>
        /// Equality is by Name alone, case-sensitive, and ignores Id. Two items with a null name
        /// are never equal, even to each other. List.Contains uses this, so group membership checks
        /// match contacts by name.
        /// </summary>
        public override bool Equals(object obj)
        {
            ozItem p = obj as ozItem;
            if (p == null) { return false; }
            if (p.Name == null || Name == null) { return false; }
            return Name.Equals(p.Name);
        }

        /// <summary>
        /// Orders by Name, then by Id when names tie; for example, two "Ann" items order by their
        /// Id strings. This item sorts before a non-ozItem argument, and after anything when its
        /// own Name is null.
        /// </summary>
        public int CompareTo(object obj)
        {
            ozItem p = obj as ozItem;
            if (p == null) { return -1; }
            if (Name == null) { return 1; }
            if (Name.CompareTo(p.Name) != 0) { return Name.CompareTo(p.Name); }
            return Id.CompareTo(p.Id);
        }

        #endregion
    }

    [Serializable]
    public class ozContact : ozItem
    {
        #region Fields
        
        private List<string> mobile = new List<string>();
        private List<string> telephone = new List<string>();
        private List<string> fax = new List<string>();
        private List<string> email = new List<string>();
        private List<string> im = new List<string>();
        private List<string> other = new List<string>();
        private string comment = string.Empty;
        /// <summary>
        /// Set when the object is constructed; the copy and extended constructors overwrite it.
        /// </summary>
        private DateTime createTime = DateTime.Now;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Each list is copied, so later edits to the copy's lists do not reach the original. The
        /// copies pass through the setters, so the Mobile, Telephone and Other lists also lose
        /// their first empty entry.
        /// </summary>
        public ozContact(ozContact pContact)
        {
            Id = pContact.Id;
            Name = pContact.Name;

            Mobile = new List<string>(pContact.mobile);
            Telephone = new List<string>(pContact.Telephone);
            Fax = new List<string>(pContact.Fax);
            Email = new List<string>(pContact.Email);
            Im = new List<string>(pContact.Im);
            Other = new List<string>(pContact.Other);

            Comment = pContact.Comment;
            CreateTime = pContact.CreateTime;
        }

        /// <summary>
        /// A new Guid string becomes the Id, and the constructors that take pId replace it after
        /// this runs.
        /// </summary>
        public ozContact(string pName)
        {
            Id = Guid.NewGuid().ToString();
            Name = pName;
        }

        public ozContact(string pName, string pMobile)
            : this(pName)
        {
            // Entries are trimmed but, unlike in the setters, empty ones are kept: "" gives a list
            // holding one empty string.
            foreach (var mobileAddress in pMobile.Split(','))
            {
                mobile.Add(mobileAddress.Trim());
            }
        }
        
        public ozContact(string pId, string pName, string pMobile)
            :this(pName,pMobile)
        {
            Id = pId;
        }

        #region Extended constructors

        public ozContact(string pName, string pMobile, string pTelephone, string pFax, string pEmail, string pIm, string pOther, string pComment, DateTime pCreateTime)
            :this(pName, pMobile)
        {
            foreach (var telephoneAddress in pTelephone.Split(','))
            {
                telephone.Add(telephoneAddress.Trim());
            }
            
            foreach (var faxAddress in pFax.Split(','))
            {
                fax.Add(faxAddress.Trim());
            }

            foreach (var mailAddress in pEmail.Split(','))
            {
                email.Add(mailAddress.Trim());
            }

            foreach (var imAddress in pIm.Split(','))
            {
                im.Add(imAddress.Trim());
            }

            foreach (var otherAddress in pOther.Split(','))
            {
                other.Add(otherAddress.Trim());
            }

            comment = pComment;
            createTime = pCreateTime;
        }

        public ozContact(string pId, string pName, string pMobile, string pTelephone, string pFax, string pEmail, string pIm, string pOther, string pComment, DateTime pCreateTime)
            :this(pName, pMobile, pTelephone, pFax, pEmail, pIm, pOther, pComment, pCreateTime)
        {
            Id = pId;
        }

        #endregion

        #endregion

        #region Properties

        #region Addresses member

        public List<string> Mobile
        {
            get { return mobile; }
            // The given list becomes the contact's own list, not a copy, and List.Remove drops
            // only the first empty string. Splitting "a,,b,," gives a, "", b, "", "", and this
            // leaves a, b, "", "".
            set
            {
                mobile = value;
                mobile.Remove(string.Empty);
            }
        }

        public string MobileStr
        {
            get { return string.Join(",",mobile.ToArray()); }
            // Split entries are not trimmed, so "a, b" stores " b" with its leading space. The
            // getter joins with ",", so values that contain no commas survive the round trip.
            set { Mobile = value.Split(',').ToList(); }
        }

        public List<string> Telephone
        {
            get { return telephone; }
            set { 
                telephone = value; 
                telephone.Remove(string.Empty); }
        }

        public string TelephoneStr
        {
            get { return string.Join(",", telephone.ToArray()); }
            set { Telephone = value.Split(',').ToList(); }
        }
        
        public List<string> Fax
        {
            get { return fax; }
            set {
                // The items are copied before clearing, so assigning the getter's own list to this
                // setter keeps its entries.
                var items = new List<string>(value);
                fax.Clear();
                foreach (var item in items)
                {
                    if (item != string.Empty)
                    {
                        if (!item.StartsWith("fax://"))
                        {
                            fax.Add("fax://" + item);
                        }
                        else
                        {
                            fax.Add(item);
                        }
                    }
                }
            }
        }

        public string FaxStr
        {
            get { return string.Join(",", fax.ToArray()); }
            set { Fax = value.Split(',').ToList(); }
        }

        public List<string> Email
        {
            get { return email; }
            set
            {
                var items = new List<string>(value);
                email.Clear();
                foreach (var item in items)
                {
                    if (item != string.Empty)
                    {
                        if (!item.StartsWith("email://"))
                        {
                            email.Add("email://" + item);
                        }
                        else
                        {
                            email.Add(item);
                        }
                    }  
                }
            }
        }

        public string EmailStr
        {
            get { return string.Join(",", email.ToArray()); }
            set { Email = value.Split(',').ToList(); }
        }

        public List<string> Im
        {
            get { return im; }
            set { 
                var items = new List<string>(value);
                im.Clear();
                foreach (var item in items)
                {
                    if (item != string.Empty)
                    {
                        if (!item.StartsWith("im://")) { im.Add("im://" + item);}
                        else { im.Add(item); }
                    }
                }
            }
        }

        public string ImStr
        {
            get { return string.Join(",", im.ToArray()); }
            set { Im = value.Split(',').ToList(); }
        }

        public List<string> Other
        {
            get { return other; }
            // Like Mobile, this keeps the caller's list and removes only its first empty entry.
            set { 
                other = value;
                other.Remove(string.Empty);
              }
        }

        public string OtherStr
        {
            get { return string.Join(",", other.ToArray()); }
            set { Other = value.Split(',').ToList(); }
        }

        #endregion

        #region Simple member

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        public DateTime CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }

        #endregion

        #endregion

        /// <summary>
        /// These methods return the same text as the matching *Str getters.
        /// </summary>
        public string MobileAsString()
        {
            return string.Join(",",Mobile.ToArray());
        }

        public string TelephoneAsString()
        {
            return string.Join(",", Telephone.ToArray());
        }
        
        public string FaxAsString()
        {
            return string.Join(",", Fax.ToArray());
        }

        public string EmailAsString()
        {
            return string.Join(",", Email.ToArray());
        }
        
        public string ImAsString()
        {
            return string.Join(",", Im.ToArray());
        }
        
        public string OtherAsString()
        {
            return string.Join(",", Other.ToArray());
        }
    }
}
