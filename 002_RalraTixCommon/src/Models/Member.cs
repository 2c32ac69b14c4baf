/*
 * Member holds one person's profile (names, contact details, resident address, several lookup ids
 * with their text values, dates and flags) and maps it to JSON keys given by the JsonProperty
 * attributes. Every settable property follows the same pattern: the setter compares the incoming
 * value with its backing field, returns at once if they are equal, and otherwise stores the value
 * and calls OnPropertyChanged, which raises PropertyChanged with the property's name. Strings are
 * compared ordinally, numbers and flags with ==, and dates, arrays and Status with object.Equals.
 * FullName is computed on each read, is not serialized and raises no notification of its own.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamariners.Core.Shared.Model;

using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace RalraTix.Common.Models
{
    /// <summary>
    /// Member raises its own change notifications through the PropertyChanged event declared below.
    /// Because a JSON serializer such as Newtonsoft fills objects through the public setters,
    /// populating a Member raises one notification for each property whose value differs from its
    /// field's default.
    /// </summary>
    public class Member : MemberBase, INotifyPropertyChanged
    {
        #region Properties

        private string firstName;
        /// <summary>
        /// Required only marks the property for DataAnnotations validation and never stops a setter
        /// from storing null. For strings, the default Required rule rejects null, empty and
        /// whitespace-only values, so FirstName "  " fails validation.
        /// </summary>
        [Required]
        [JsonProperty("firstname")]
        public string FirstName
        {
            get { return this.firstName; }
            set
            {
                // The ordinal comparison is case-sensitive and treats null and "" as different.
                // Changing "smith" to "Smith", or null to "", stores the value and raises the
                // event, while assigning "Smith" again does nothing.
                if (string.Equals(this.firstName, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The field is assigned before the notification so that a handler reading
                // FirstName inside the event sees the new value. Swapping these two lines would
                // give handlers the old value.
                this.firstName = value;
                this.OnPropertyChanged();
            }
        }

        private string lastName;
        [Required]
        [JsonProperty("lastname")]
        public string LastName
        {
            get { return this.lastName; }
            set
            {
                if (string.Equals(this.lastName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.lastName = value;
                this.OnPropertyChanged();
            }
        }

        private string middleName;
        [JsonProperty("middlename")]
        public string MiddleName
        {
            get { return this.middleName; }
            set
            {
                if (string.Equals(this.middleName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.middleName = value;
                this.OnPropertyChanged();
            }
        }

        private bool isPrivate;
        [JsonProperty("isprivate")]
        public bool IsPrivate
        {
            get { return this.isPrivate; }
            set
            {
                // A new instance starts with false here, so setting IsPrivate to false on a fresh
                // object raises no event. Only a real change from false to true, or back, notifies
                // listeners.
                if (this.isPrivate == value)
                {
                    return;
                }

                this.isPrivate = value;
                this.OnPropertyChanged();
            }
        }

        private DateTime lastLoggedInDate;
        [JsonProperty("lastloggedindate")]
        public DateTime LastLoggedInDate
        {
            get { return this.lastLoggedInDate; }
            set
            {
                // object.Equals boxes both DateTime values and compares their ticks only, ignoring
                // Kind. A Utc value and a Local value with the same ticks therefore count as
                // equal, and no event is raised even though Kind differs.
                if (object.Equals(this.lastLoggedInDate, value))
                {
                    return;
                }

                this.lastLoggedInDate = value;
                this.OnPropertyChanged();
            }
        }

        private int memberId;
        [JsonProperty("memberid")]
        public int MemberId
        {
            get { return this.memberId; }
            set
            {
                // The int fields start at 0, so assigning 0 to an unset id raises nothing, while
                // assigning 5 and then 5 again raises exactly one event.
                if (this.memberId == value)
                    return;
                this.memberId = value;
                this.OnPropertyChanged();
            }
        }

        private int genderId;
        [JsonProperty("genderid")]
        public int GenderId
        {
            get { return this.genderId; }
            set
            {
                if (this.genderId == value)
                    return;
                this.genderId = value;
                this.OnPropertyChanged();
            }
        }

        private int citizenshipId;
        [JsonProperty("citizenshipid")]
        public int CitizenshipId
        {
            get { return this.citizenshipId; }
            set
            {
                if (this.citizenshipId == value)
                    return;
                this.citizenshipId = value;
                this.OnPropertyChanged();
            }
        }

        private int maritalStatusId;
        [JsonProperty("maritalstatusid")]
        public int MaritalStatusId
        {
            get { return this.maritalStatusId; }
            set
            {
                if (this.maritalStatusId == value)
                    return;
                this.maritalStatusId = value;
                this.OnPropertyChanged();
            }
        }

        private string nickname;
        [JsonProperty("nickname")]
        public string Nickname
        {
            get { return this.nickname; }
            set
            {
                if (string.Equals(this.nickname, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.nickname = value;
                this.OnPropertyChanged();
            }
        }

        private string citizenship;
        [JsonProperty("citizenship")]
        public string Citizenship
        {
            get { return this.citizenship; }
            set
            {
                if (string.Equals(this.citizenship, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.citizenship = value;
                this.OnPropertyChanged();
            }
        }

        private string maritalStatus;
        [JsonProperty("maritalstatus")]
        public string MaritalStatus
        {
            get { return this.maritalStatus; }
            set
            {
                if (string.Equals(this.maritalStatus, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.maritalStatus = value;
                this.OnPropertyChanged();
            }
        }

        private string residentCountry;
        /// <summary>
        /// ResidentCountry and ResidentCountryId are both marked Required, but each is stored and
        /// validated on its own; the setters do not keep the name and the id in step.
        /// </summary>
        [Required]
        [JsonProperty("residentcountry")]
        public string ResidentCountry
        {
            get { return this.residentCountry; }
            set
            {
                if (string.Equals(this.residentCountry, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.residentCountry = value;
                this.OnPropertyChanged();
            }
        }

        private int residentCountryId;
        /// <summary>
        /// Required on an int is always satisfied, because an int can never be null. A
        /// ResidentCountryId of 0 passes validation.
        /// </summary>
        [Required]
        [JsonProperty("residentcountryid")]
        public int ResidentCountryId
        {
            get { return this.residentCountryId; }
            set
            {
                if (this.residentCountryId == value)
                    return;
                this.residentCountryId = value;
                this.OnPropertyChanged();
            }
        }

        private string residentAddress1;
        [JsonProperty("residentaddress1")]
        public string ResidentAddress1
        {
            get { return this.residentAddress1; }
            set
            {
                if (string.Equals(this.residentAddress1, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.residentAddress1 = value;
                this.OnPropertyChanged();
            }
        }

        private string residentAddress2;
        [JsonProperty("residentaddress2")]
        public string ResidentAddress2
        {
            get { return this.residentAddress2; }
            set
            {
                if (string.Equals(this.residentAddress2, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.residentAddress2 = value;
                this.OnPropertyChanged();
            }
        }

        private string residentAddress3;
        [JsonProperty("residentaddress3")]
        public string ResidentAddress3
        {
            get { return this.residentAddress3; }
            set
            {
                if (string.Equals(this.residentAddress3, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.residentAddress3 = value;
                this.OnPropertyChanged();
            }
        }

        private string residentCity;
        [JsonProperty("residentcity")]
        public string ResidentCity
        {
            get { return this.residentCity; }
            set
            {
                if (string.Equals(this.residentCity, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.residentCity = value;
                this.OnPropertyChanged();
            }
        }

        private string residentZipCode;
        [JsonProperty("residentzipcode")]
        public string ResidentZipCode
        {
            get { return this.residentZipCode; }
            set
            {
                if (string.Equals(this.residentZipCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.residentZipCode = value;
                this.OnPropertyChanged();
            }
        }

        private string primaryContact;
        [JsonProperty("primarycontact")]
        public string PrimaryContact
        {
            get { return this.primaryContact; }
            set
            {
                if (string.Equals(this.primaryContact, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.primaryContact = value;
                this.OnPropertyChanged();
            }
        }

        private string secondaryContact;
        [JsonProperty("secondarycontact")]
        public string SecondaryContact
        {
            get { return this.secondaryContact; }
            set
            {
                if (string.Equals(this.secondaryContact, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.secondaryContact = value;
                this.OnPropertyChanged();
            }
        }

        private string email1;
        /// <summary>
        /// Email1 is the only address marked Required. Its setter stores any string without
        /// checking its format, and Email2 is optional.
        /// </summary>
        [Required]
        [JsonProperty("email1")]
        public string Email1
        {
            get { return this.email1; }
            set
            {
                if (string.Equals(this.email1, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.email1 = value;
                this.OnPropertyChanged();
            }
        }

        private string email2;
        [JsonProperty("email2")]
        public string Email2
        {
            get { return this.email2; }
            set
            {
                if (string.Equals(this.email2, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.email2 = value;
                this.OnPropertyChanged();
            }
        }

        private string gender;
        [JsonProperty("gender")]
        public string Gender
        {
            get { return this.gender; }
            set
            {
                if (string.Equals(this.gender, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.gender = value;
                this.OnPropertyChanged();
            }
        }

        private string languages;
        [JsonProperty("languages")]
        public string Languages
        {
            get { return this.languages; }
            set
            {
                if (string.Equals(this.languages, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.languages = value;
                this.OnPropertyChanged();
            }
        }

        private string reference;
        [JsonProperty("reference")]
        public string Reference
        {
            get { return this.reference; }
            set
            {
                if (string.Equals(this.reference, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.reference = value;
                this.OnPropertyChanged();
            }
        }

        private bool emailVerified;
        [JsonProperty("emailverified")]
        public bool EmailVerified
        {
            get { return this.emailVerified; }
            set
            {
                if (this.emailVerified == value)
                {
                    return;
                }

                this.emailVerified = value;
                this.OnPropertyChanged();
            }
        }

        private bool subscribeNewsletter;
        [JsonProperty("subscribenewsletter")]
        public bool SubscribeNewsletter
        {
            get { return this.subscribeNewsletter; }
            set
            {
                if (this.subscribeNewsletter == value)
                {
                    return;
                }

                this.subscribeNewsletter = value;
                this.OnPropertyChanged();
            }
        }

        private DateTime createdDate;
        [JsonProperty("createddate")]
        public DateTime CreatedDate
        {
            get { return this.createdDate; }
            set
            {
                if (object.Equals(this.createdDate, value))
                {
                    return;
                }

                this.createdDate = value;
                this.OnPropertyChanged();
            }
        }

        private DateTime lastModifiedDate;
        [JsonProperty("lastmodifieddate")]
        public DateTime LastModifiedDate
        {
            get { return this.lastModifiedDate; }
            set
            {
                if (object.Equals(this.lastModifiedDate, value))
                {
                    return;
                }

                this.lastModifiedDate = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// The property name is spelled LastModifiedby, so CallerMemberName sends exactly
        /// "LastModifiedby" to listeners, and bindings must use that spelling.
        /// </summary>
        private string lastModifiedby;
        [JsonProperty("lastmodifiedby")]
        public string LastModifiedby
        {
            get { return this.lastModifiedby; }
            set
            {
                if (string.Equals(this.lastModifiedby, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.lastModifiedby = value;
                this.OnPropertyChanged();
            }
        }

        private DateTime dateOfBirth;
        [JsonProperty("dateofbirth")]
        public DateTime DateOfBirth
        {
            get { return this.dateOfBirth; }
            set
            {
                // An unset DateTime field holds DateTime.MinValue, so assigning DateTime.MinValue
                // to a new Member raises nothing, and only a later real date raises the event.
                if (object.Equals(this.dateOfBirth, value))
                {
                    return;
                }

                this.dateOfBirth = value;
                this.OnPropertyChanged();
            }
        }

        private string placeOfBirth;
        [JsonProperty("placeofbirth")]
        public string PlaceOfBirth
        {
            get { return this.placeOfBirth; }
            set
            {
                if (string.Equals(this.placeOfBirth, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.placeOfBirth = value;
                this.OnPropertyChanged();
            }
        }

        private byte[] photo;
        [JsonProperty("photo")]
        public byte[] Photo
        {
            get { return this.photo; }
            set
            {
                // For byte arrays, object.Equals compares references, not contents. Assigning a
                // new array with the same bytes raises the event. Changing bytes inside the array
                // already stored and then assigning it again raises nothing, because it is the
                // same reference. Newtonsoft writes a byte array as a base64 string.
                if (object.Equals(this.photo, value))
                {
                    return;
                }

                this.photo = value;
                this.OnPropertyChanged();
            }
        }

        private UserStatus status;
        /// <summary>
        /// This attribute gives no name, so unlike most properties here the key does not follow the
        /// lowercase pattern. The serializer's naming for the member name "Status" applies instead.
        /// </summary>
        [JsonProperty]
        public UserStatus Status
        {
            get { return this.status; }
            set
            {
                // object.Equals returns true when both values are null and false when only one is;
                // otherwise it uses whatever Equals UserStatus defines, so that type decides when
                // a Status assignment counts as a change.
                if (object.Equals(this.status, value))
                {
                    return;
                }

                this.status = value;
                this.OnPropertyChanged();
            }
        }

        private int[] _seaTime;
        [JsonProperty]
        public int[] SeaTime
        {
            // The getter hands out the stored array itself. A caller that changes elements through
            // it changes this Member without any PropertyChanged being raised.
            get { return _seaTime; }
            set
            {
                // As with Photo, equality here is by reference: assigning new int[] { 1, 2 } twice
                // raises two events even though the contents match.
                if (object.Equals(this._seaTime, value))
                {
                    return;
                }

                this._seaTime = value;
                this.OnPropertyChanged();
            }
        }

        private double completeness;
        [JsonProperty]
        public double Completeness
        {
            get { return completeness; }
            set
            {
                // Exact double equality applies: 0.5 and then 0.5 raises one event, but NaN never
                // equals NaN, so assigning double.NaN repeatedly raises the event every time.
                if (completeness == value)
                    return;
                completeness = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// FullName joins FirstName and LastName with one space and trims the ends; a null part
        /// becomes empty text. For example, FirstName "Ana" and LastName null give "Ana " and then
        /// "Ana", and both null give "". Inner spaces are kept, so "Ana " and "Lee" give "Ana
        /// Lee", and MiddleName is never included. No setter raises a change for FullName, so a
        /// binding to it is not told when either name changes.
        /// </summary>
        [JsonIgnore]
        public string FullName { get { return $"{this.FirstName} {this.LastName}".Trim(); } }

        #endregion Properties

        #region Functions

        #region IPropertyChanged

        /// <summary>
        /// Handlers run synchronously on whichever thread calls the setter, and they run before the
        /// setter returns.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the name of the calling member, so the
        /// FirstName setter passes "FirstName" without writing it out. A caller outside a setter
        /// can pass a name explicitly, and passing null or "" is the usual way to tell listeners
        /// that all properties may have changed. The method is virtual, so a subclass can override
        /// it to add work around the event.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional operator reads the delegate once, so nothing happens when there
            // are no subscribers, and a handler removed on another thread after that read cannot
            // cause a NullReferenceException. Each call creates a new PropertyChangedEventArgs
            // with this instance as the sender.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion IPropertyChanged

        #endregion Functions
    }
}
