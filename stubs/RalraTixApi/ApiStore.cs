// Stand-in for the RalraTix web API (which can't be had here): the state of one started server, seeded
// from copies of the RalraTix.Fake sample data, and the work behind each action.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalraTix.Common.Enums;
using RalraTix.Common.Models;
using RalraTix.Fake.Data;
using RalraTix.Fake.Helper;

namespace RalraTixApi
{
    /// <summary>
    /// Members, lookups, preferences, documents, assignments and home feeds of one server, with its tokens and
    /// uploads. Handle runs one action under a lock and returns the reply data and header token, or throws Failure.
    /// </summary>
    internal class ApiStore
    {
        internal class Failure : Exception
        {
            public Failure(int status, int severity, string message) : base(message)
            {
                Status = status;
                Severity = severity;
            }

            public int Status { get; }

            public int Severity { get; }
        }

        // The sample assignments, alerts and events name no member; they are member 1's, whose profile the
        // samples fill in.
        private const int SampleMemberId = 1;

        // Actions that a guest token may call as well as a member token.
        private static readonly HashSet<string> PublicActions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "GetSettings", "GetDataList", "GetImages", "GetPublicNews", "GetAbout", "GetAnnouncementSummary" };

        private readonly object _lock = new object();
        private readonly Dictionary<string, Func<JToken, int, object>> _actions;
        private readonly Dictionary<string, int> _tokens = new Dictionary<string, int>(); // token -> member id, 0 = guest
        private readonly Dictionary<int, string> _passwordHashes = new Dictionary<int, string>();
        private readonly List<Member> _members = Copy(FakeMemberData.Members);
        private readonly List<Education> _educations = Copy(FakeEducationData.Educations);
        private readonly List<NextOfKin> _nextOfKins = Copy(FakeNextOfKinData.NextOfKins);
        private readonly List<Setting> _settings = Copy(FakeSettingData.Settings);
        private readonly Dictionary<int, string> _signUpCountries = Copy(FakeSettingPairData.SettingPairs).ToDictionary(x => x.Code, x => x.Name);
        private readonly Dictionary<int, Dictionary<string, string>> _preferences = new Dictionary<int, Dictionary<string, string>>();
        private readonly List<Assignment> _assignments = Copy(FakeAssignmentData.Assignments);
        private readonly List<Document> _documents = Copy(FakeDocumentData.Documents);
        private readonly Dictionary<int, Media> _attachments = new Dictionary<int, Media>(); // by docid
        private readonly Dictionary<string, Media> _uploads = new Dictionary<string, Media>(); // by reference number
        private readonly Dictionary<string, int> _searchIds = new Dictionary<string, int>(); // ids given to searched names
        private readonly byte[] _documentIcon = ImageHelpers.ImageResourceToBytes("RalraTix.Fake.Resources.Images.document_icon.png");
        private readonly Dictionary<int, List<Alert>> _alerts = new Dictionary<int, List<Alert>> { { SampleMemberId, Copy(FakeAlertData.Alerts) } };
        private readonly List<Announcement> _announcements = Copy(FakeAnnouncementData.Announcements);
        private readonly List<Event> _events = Copy(FakeEventData.Events);
        private readonly List<Media> _media = Copy(FakeMediaData.Medias);

        public ApiStore()
        {
            var photo = ImageHelpers.ImageResourceToBytes("RalraTix.Fake.Resources.Images.profile_photo.png");
            var banner = ImageHelpers.ImageResourceToBytes("RalraTix.Fake.Resources.Images.footerbanner.png");
            var status = _settings.First(x => x.CategoryId == LookupCategory.STATUS);
            // Every member starts with the sample setting service's preferences, as string pairs ("1"/"0" for flags).
            var preferences = JObject.FromObject(new RalraTix.Fake.Services.SettingService().GetPreferences(0).Result.Data).Properties()
                .ToDictionary(x => x.Name, x => x.Value.Type == JTokenType.Boolean ? ((bool)x.Value ? "1" : "0") : x.Value.ToString());
            foreach (var member in _members)
            {
                _passwordHashes[member.MemberId] = Md5(member.Password);
                member.Password = null;
                member.Photo = member.Photo ?? photo;
                member.Status = member.Status ?? new UserStatus { StatusId = status.LookupId, Status = status.Value };
                // The samples name gender, marital status, citizenship and country in text only; their ids come
                // from the lookups, which get a row for each name they lack.
                member.GenderId = LookupId(LookupCategory.GENDER, member.Gender);
                member.MaritalStatusId = LookupId(LookupCategory.MARITALSTATUS, member.MaritalStatus);
                member.CitizenshipId = LookupId(LookupCategory.NATIONALITY, member.Citizenship);
                member.ResidentCountryId = LookupId(LookupCategory.COUNTRIES, member.ResidentCountry);
                _preferences[member.MemberId] = new Dictionary<string, string>(preferences);
            }
            _nextOfKins.ForEach(x => x.CountryId = LookupId(LookupCategory.COUNTRIES, x.Country));
            // The samples name the issuers of documents in text only; each gets the id that a search gives that name.
            _documents.ForEach(x => x.IssuedById = x.IssuedBy == null ? 0 : SearchId(SearchMode.ServiceProvider + ":" + x.IssuedBy.ToLowerInvariant()));
            // The samples give the document types no sub type, which the app requires on save: each gets one of its name,
            // which the sample documents of that type carry as stored documents would.
            foreach (var type in _settings.Where(x => x.CategoryId == LookupCategory.DOCUMENTTYPES && x.ParentId == 0).ToList())
            {
                var subType = new Setting { CategoryId = type.CategoryId, LookupId = _settings.Max(x => x.LookupId) + 1, Value = type.Value, ParentId = type.LookupId };
                _settings.Add(subType);
                foreach (var document in _documents.Where(x => x.DoctypeId == type.LookupId))
                {
                    document.DocSubtypeId = subType.LookupId;
                    document.SubDocumentType = subType.Value;
                }
            }
            _documents.ForEach(x => x.ColorCode = AlertColour(x));
            _assignments.ForEach(x => x.MemberId = x.MemberId == 0 ? SampleMemberId : x.MemberId);
            // Reminder ids are shared by alerts and events, so UpdateMemberAction can find either.
            var reminderId = 0;
            _alerts[SampleMemberId].ForEach(x => x.ReminderId = ++reminderId);
            _events.ForEach(x =>
            {
                x.ReminderId = ++reminderId;
                x.MemberId = x.MemberId == 0 ? SampleMemberId : x.MemberId;
            });
            // The app reads news HTML from filecontent; a banner without content gets the sample banner image.
            foreach (var media in _media.Where(x => x.FileContent == null || x.FileContent.Length == 0))
                media.FileContent = media.Html != null ? Encoding.UTF8.GetBytes(media.Html) : banner;
            foreach (var document in _documents.Where(x => x.FileName != null))
                _attachments[document.DocId] = _media.First(x => x.FileName == document.FileName);

            _actions = new Dictionary<string, Func<JToken, int, object>>(StringComparer.OrdinalIgnoreCase)
            {
                ["MemberSignUpDefaults"] = (d, m) => _signUpCountries,
                ["GetProfile"] = (d, m) => new MemberProfile
                {
                    Member = FindMember(d),
                    NextOfKinDetails = _nextOfKins.Where(x => x.MemberId == Int(d, "memberid")).ToList(),
                    EducationDetails = _educations.Where(x => x.MemberId == Int(d, "memberid")).ToList()
                },
                ["GetProfilePhoto"] = (d, m) => FindMember(d).Photo ?? new byte[0],
                ["GetMemberStatus"] = (d, m) => new List<UserStatus> { FindMember(d).Status },
                ["GetProfileCompleteness"] = (d, m) => new ProfileStatus { Completeness = FindMember(d).Completeness },
                ["GetSeaTimeSummary"] = (d, m) => SeaTime(FindMember(d).MemberId),
                // Every member has the plan of the sample member service.
                ["GetPlanDescription"] = (d, m) => new RalraTix.Fake.Services.MemberService(null).GetPlanDescription(FindMember(d).MemberId).Result.Data,
                ["UpdateMemberStatus"] = (d, m) =>
                {
                    var status = Found(Name(LookupCategory.STATUS, Int(d, "statusid")), "status");
                    FindMember(d).Status = new UserStatus { StatusId = Int(d, "statusid"), Status = status };
                    return status;
                },
                ["UpdateMemberAction"] = (d, m) => MarkRead(Int(d, "memberid"), Int(d, "reminderid"), bool.Parse((string)d["status"] ?? "true")),
                ["ModifyProfileBasic"] = (d, m) => Describe(Populate(d, FindMember(d))),
                ["ModifyProfileContact"] = (d, m) => Describe(Populate(d, FindMember(d))),
                ["ModifyProfileEducation"] = (d, m) => d.ToObject<List<Education>>().Select(x => Upsert(_educations, x, e => e.EducationId, (e, id) => e.EducationId = id)).ToList(),
                ["DeleteEducation"] = (d, m) => _educations.Remove(Found(_educations.FirstOrDefault(x => x.MemberId == Int(d, "memberid") && x.EducationId == Int(d, "educationid")), "education")),
                ["ModifyProfileNextOfKin"] = (d, m) =>
                {
                    var nextOfKin = d.ToObject<NextOfKin>();
                    nextOfKin.Country = Name(LookupCategory.COUNTRIES, nextOfKin.CountryId);
                    return Upsert(_nextOfKins, nextOfKin, x => x.NextOfKinId, (x, id) => x.NextOfKinId = id);
                },
                ["GetAlertSummary"] = (d, m) => Summary(Alerts(Int(d["criteria"], "memberid")), Alerts(Int(d["criteria"], "memberid")).Count(x => !x.IsRead)),
                ["GetAnnouncementSummary"] = (d, m) => Summary(_announcements, _announcements.Count),
                ["GetEventSummary"] = (d, m) =>
                {
                    var events = _events.Where(x => x.MemberId == Int(d["criteria"], "memberid")).ToList();
                    return Summary(events, events.Count(x => !x.IsRead));
                },
                ["GetImages"] = (d, m) => MediaOf((ContentType)Int(d, "contenttypeid"), Int(d, "locationid")),
                ["GetPublicNews"] = (d, m) => MediaOf(ContentType.News, Int(d, "locationid")),
                ["GetAbout"] = (d, m) => MediaOf(ContentType.About, 0),
                ["GetDataList"] = (d, m) => Search(d["mode"], (string)d["criteria"]?["name"] ?? "", Int(d["criteria"], "parentId")),
                ["GetSettings"] = (d, m) => Settings(d),
                ["GetAssignmentList"] = (d, m) => _assignments.Where(x => x.MemberId == Int(d["criteria"], "memberid")).ToList(),
                ["GetAssignmentDetails"] = (d, m) => FindAssignment(m, Int(d, "assignmentid"), Int(d, "assignmenttype")),
                ["AddAssignment"] = (d, m) => AddAssignment(d.ToObject<Assignment>(), m),
                ["ModifyAssignment"] = (d, m) =>
                {
                    var assignment = d.ToObject<Assignment>();
                    var old = FindAssignment(m, assignment.AssignmentId, null);
                    assignment.MemberId = old.MemberId;
                    assignment.CreatedDate = old.CreatedDate;
                    _assignments[_assignments.IndexOf(old)] = assignment;
                    return assignment.AssignmentId.ToString();
                },
                ["DeleteAssignment"] = (d, m) => _assignments.Remove(FindAssignment(Int(d, "memberid"), Int(d, "assignmentid"), Int(d, "assignmenttype"))),
                ["GetDocumentList"] = (d, m) => _documents.Where(x => x.MemberId == Int(d["criteria"], "memberid")).ToList(),
                ["GetDocumentDetails"] = (d, m) => FindDocument(Int(d, "memberid"), Int(d, "docid")),
                ["AddDocument"] = (d, m) => SaveDocument(d.ToObject<Document>(), null, m),
                ["ModifyDocument"] = (d, m) =>
                {
                    var document = d.ToObject<Document>();
                    return SaveDocument(document, FindDocument(m, document.DocId), m);
                },
                ["DeleteDocument"] = (d, m) =>
                {
                    _documents.Remove(FindDocument(Int(d, "memberid"), Int(d, "docid")));
                    _attachments.Remove(Int(d, "docid"));
                    return Int(d, "docid").ToString();
                },
                ["DeleteAttachment"] = (d, m) =>
                {
                    var document = FindDocument(m, Int(d, "docid"));
                    document.FileName = document.FileExtension = document.ReferenceNumber = null;
                    document.FileSize = 0;
                    _attachments.Remove(document.DocId);
                    return document.DocId.ToString();
                },
                ["PreviewDocument"] = (d, m) => Found(_attachments.GetValueOrDefault(FindDocument(m, Int(d, "docid")).DocId), "attachment"),
                ["BeginUploadAttachment"] = (d, m) =>
                {
                    var referenceNumber = Guid.NewGuid().ToString("N");
                    _uploads[referenceNumber] = new Media { FileName = (string)d["filename"], FileContent = new byte[Int(d, "filesize")] };
                    return new Dictionary<string, object> { { "referencenumber", referenceNumber } };
                },
                ["UploadAttachment"] = (d, m) =>
                {
                    var upload = Found(_uploads.GetValueOrDefault((string)d["referencenumber"] ?? ""), "upload");
                    var chunk = d["filecontent"].Select(x => (byte)(int)x).ToArray();
                    var offset = Int(d, "offset");
                    if (offset + chunk.Length > upload.FileContent.Length)
                        upload.FileContent = upload.FileContent.Concat(new byte[offset + chunk.Length - upload.FileContent.Length]).ToArray();
                    chunk.CopyTo(upload.FileContent, offset);
                    return offset + chunk.Length;
                },
                ["CompleteUploadAttachment"] = (d, m) =>
                {
                    var upload = Found(_uploads.GetValueOrDefault((string)d["referencenumber"] ?? ""), "upload");
                    upload.ContentType = Path.GetExtension(upload.FileName ?? "").TrimStart('.');
                    upload.PostedDate = DateTime.UtcNow;
                    return upload.FileContent.Length;
                }
            };
        }

        /// <summary>
        /// Runs an action for the holder of token. StartSession needs no token; MemberSignUpDefaults and MemberLogin
        /// take a guest token or none; the lookups and public content take any token, the rest a member's.
        /// </summary>
        public (JToken Data, string Token) Handle(string action, string token, JToken data)
        {
            lock (_lock)
            {
                var known = token != null && _tokens.ContainsKey(token);
                if (string.Equals(action, "StartSession", StringComparison.OrdinalIgnoreCase))
                {
                    token = "guest-" + Guid.NewGuid().ToString("N");
                    _tokens[token] = 0;
                    return (token, token);
                }
                if (!_actions.ContainsKey(action) && !string.Equals(action, "MemberLogin", StringComparison.OrdinalIgnoreCase))
                    throw new Failure(404, 2, "Unknown action " + action);
                if (!string.IsNullOrEmpty(token) && !known)
                    throw new Failure(401, 4, "Invalid or expired session token");
                if (string.Equals(action, "MemberLogin", StringComparison.OrdinalIgnoreCase))
                    return Login((string)data?["username"], (string)data?["password"]);
                var memberId = known ? _tokens[token] : 0;
                if (!string.Equals(action, "MemberSignUpDefaults", StringComparison.OrdinalIgnoreCase)
                    && (!known || (memberId == 0 && !PublicActions.Contains(action))))
                    throw new Failure(401, 4, "Session expired or not logged in");
                var result = _actions[action](data, memberId);
                return (result == null ? JValue.CreateNull() : JToken.FromObject(result), token);
            }
        }

        private (JToken Data, string Token) Login(string username, string passwordHash)
        {
            var member = _members.FirstOrDefault(x => string.Equals(x.Username, username, StringComparison.OrdinalIgnoreCase));
            if (member == null || !string.Equals(_passwordHashes[member.MemberId], passwordHash, StringComparison.OrdinalIgnoreCase))
                throw new Failure(401, 4, "Invalid username/password");
            var token = "member-" + Guid.NewGuid().ToString("N");
            _tokens[token] = member.MemberId;
            var reply = JToken.FromObject(member);
            member.LastLoggedInDate = DateTime.UtcNow;
            return (reply, token);
        }

        private static List<T> Copy<T>(List<T> items)
        {
            return JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(items));
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")).Select(b => b.ToString("x2")));
        }

        private static int Int(JToken data, string key)
        {
            return (data as JObject)?[key]?.Type == JTokenType.Null ? 0 : (int?)(data as JObject)?[key] ?? 0;
        }

        private static T Found<T>(T item, string what)
        {
            return item != null ? item : throw new Failure(404, 2, "No such " + what);
        }

        private static ContentList<T> Summary<T>(List<T> items, int unread)
        {
            return new ContentList<T> { Summary = items, Total = unread };
        }

        private Member FindMember(JToken data)
        {
            return Found(_members.FirstOrDefault(x => x.MemberId == Int(data, "memberid")), "member");
        }

        private Member Populate(JToken data, Member member)
        {
            using (var reader = data.CreateReader())
                JsonSerializer.CreateDefault().Populate(reader, member);
            return member;
        }

        private string Describe(Member member)
        {
            member.Gender = Name(LookupCategory.GENDER, member.GenderId) ?? member.Gender;
            member.MaritalStatus = Name(LookupCategory.MARITALSTATUS, member.MaritalStatusId) ?? member.MaritalStatus;
            member.Citizenship = Name(LookupCategory.NATIONALITY, member.CitizenshipId) ?? member.Citizenship;
            member.ResidentCountry = Name(LookupCategory.COUNTRIES, member.ResidentCountryId) ?? member.ResidentCountry;
            member.LastModifiedDate = DateTime.UtcNow;
            return member.MemberId.ToString();
        }

        private string Upsert<T>(List<T> items, T item, Func<T, int> id, Action<T, int> setId)
        {
            var old = items.FindIndex(x => id(x) == id(item));
            if (id(item) != 0 && old < 0)
                throw new Failure(404, 2, "No such " + typeof(T).Name);
            if (old >= 0)
                items[old] = item;
            else
            {
                setId(item, items.Select(id).DefaultIfEmpty().Max() + 1);
                items.Add(item);
            }
            return id(item).ToString();
        }

        private int LookupId(LookupCategory category, string value)
        {
            if (string.IsNullOrEmpty(value))
                return 0;
            var setting = _settings.FirstOrDefault(x => x.CategoryId == category && string.Equals(x.Value, value, StringComparison.OrdinalIgnoreCase));
            if (setting == null)
                _settings.Add(setting = new Setting { CategoryId = category, LookupId = _settings.Max(x => x.LookupId) + 1, Value = value, CategoryName = category.ToString() });
            return setting.LookupId;
        }

        private string Name(LookupCategory category, int lookupId)
        {
            return _settings.FirstOrDefault(x => x.CategoryId == category && x.LookupId == lookupId)?.Value;
        }

        /// <summary>
        /// "years,months" at sea: the days of the member's at-sea assignments (type 0), open ones up to today.
        /// </summary>
        private string SeaTime(int memberId)
        {
            var days = _assignments.Where(x => x.MemberId == memberId && x.AssignmentType == 0 && x.StartDate != null)
                .Sum(x => ((x.EndDate ?? DateTime.UtcNow.Date) - x.StartDate.Value).Days);
            return $"{days / 365},{days % 365 / 30}";
        }

        private List<Alert> Alerts(int memberId)
        {
            return _alerts.TryGetValue(memberId, out var alerts) ? alerts : new List<Alert>();
        }

        private string MarkRead(int memberId, int reminderId, bool isRead)
        {
            var alert = Alerts(memberId).FirstOrDefault(x => x.ReminderId == reminderId);
            var item = _events.FirstOrDefault(x => x.MemberId == memberId && x.ReminderId == reminderId);
            if (alert == null && item == null)
                throw new Failure(404, 2, "No such reminder");
            if (alert != null)
                alert.IsRead = isRead;
            if (item != null)
                item.IsRead = isRead;
            return reminderId.ToString();
        }

        /// <summary>
        /// Media of one type; a location picks the items of that continent and those bound to none.
        /// </summary>
        private List<Media> MediaOf(ContentType type, int locationId)
        {
            return _media.Where(x => x.ContentTypeId == type && (locationId == 0 || x.ContinentId == 0 || x.ContinentId == locationId)).ToList();
        }

        /// <summary>
        /// Ranks and vessels named by the stored assignments, and service providers: the Contact lookups and the
        /// issuers named by the stored documents. Names starting with name, limited to parentId when the entry has a
        /// parent. Names without an id keep one given from 1000 up.
        /// </summary>
        private List<SearchResult> Search(JToken mode, string name, int parentId)
        {
            var entries = new List<(SearchMode Mode, int Id, string Name, int Parent)>();
            entries.AddRange(_assignments.Select(x => (SearchMode.Rank, x.RankId, x.RankName, x.DepartmentId)));
            entries.AddRange(_assignments.SelectMany(x => x.RotationalAssignments ?? new List<Rotational>()).Select(x => (SearchMode.Rank, 0, x.RankName, 0)));
            entries.AddRange(_assignments.Select(x => (SearchMode.Vessel, x.VesselId, x.Vessel, x.VesselTypeId)));
            entries.AddRange(_assignments.Select(x => (SearchMode.Vessel, x.VesselExId, x.VesselEx, x.VesselTypeId)));
            entries.AddRange(_settings.Where(x => x.CategoryId == LookupCategory.Contact).Select(x => (SearchMode.ServiceProvider, x.LookupId, x.Value, 0)));
            entries.AddRange(_documents.Select(x => (SearchMode.ServiceProvider, x.IssuedById, x.IssuedBy, 0)));
            entries.AddRange(_documents.Select(x => (SearchMode.ServiceProvider, x.IssuedByExId, x.IssuedByEx, 0)));
            // The mode comes as the SearchMode value; a mode name that is no SearchMode searches them all.
            var modes = mode?.Type == JTokenType.Integer ? new[] { (SearchMode)(int)mode }
                : Enum.TryParse((string)mode, out SearchMode named) ? new[] { named } : (SearchMode[])Enum.GetValues(typeof(SearchMode));
            return entries.Where(x => !string.IsNullOrEmpty(x.Name)).GroupBy(x => (x.Mode, x.Name.ToLowerInvariant()))
                .Select(group => (group.Key.Mode, Id: group.Max(x => x.Id) > 0 ? group.Max(x => x.Id) : SearchId(group.Key.Mode + ":" + group.Key.Item2),
                    group.First().Name, Parent: group.Max(x => x.Parent)))
                .Where(x => modes.Contains(x.Mode) && x.Name.StartsWith(name, StringComparison.OrdinalIgnoreCase)
                    && (parentId == 0 || x.Parent == 0 || x.Parent == parentId))
                .Select(x => new SearchResult { Id = x.Id, Name = x.Name }).ToList();
        }

        private int SearchId(string key)
        {
            return _searchIds.TryGetValue(key, out var id) ? id : _searchIds[key] = 1000 + _searchIds.Count;
        }

        /// <summary>
        /// Told apart by the request's shape: a category gives its lookups (a null parentid filters nothing), a
        /// typeid the member's preferences as one row of JSON pairs, and DocumentTemplate mode a template per
        /// document type (template 1 when its stored documents carry a reference and issue date, else 0).
        /// </summary>
        private object Settings(JToken data)
        {
            var criteria = data["criteria"] as JObject;
            if (criteria?["categoryid"] != null && criteria["categoryid"].Type != JTokenType.Null)
                return _settings.Where(x => x.CategoryId == (LookupCategory)Int(criteria, "categoryid")
                    && (criteria["parentid"] == null || criteria["parentid"].Type == JTokenType.Null || x.ParentId == Int(criteria, "parentid"))).ToList();
            if (criteria?["typeid"] != null && criteria["typeid"].Type != JTokenType.Null)
                return new List<SettingKeyValue>
                    { new SettingKeyValue { KeyValue = JsonConvert.SerializeObject(Found(_preferences.GetValueOrDefault(Int(criteria, "typeid")), "member")) } };
            if (Int(data, "mode") == (int)SettingMode.DocumentTemplate)
                return _settings.Where(x => x.CategoryId == LookupCategory.DOCUMENTTYPES && x.ParentId == 0).Select(x => new DocumentTemplate
                {
                    DocTypeId = x.LookupId,
                    TemplateId = _documents.Any(d => d.DoctypeId == x.LookupId && d.ReferenceNo != null && d.IssueDate != null) ? 1 : 0
                }).ToList();
            throw new Failure(400, 2, "GetSettings needs a categoryid, a typeid or the DocumentTemplate mode");
        }

        private Assignment FindAssignment(int memberId, int assignmentId, int? assignmentType)
        {
            return Found(_assignments.FirstOrDefault(x => x.MemberId == memberId && x.AssignmentId == assignmentId
                && (assignmentType == null || x.AssignmentType == assignmentType)), "assignment");
        }

        private string AddAssignment(Assignment assignment, int memberId)
        {
            assignment.AssignmentId = _assignments.Select(x => x.AssignmentId).DefaultIfEmpty().Max() + 1;
            assignment.MemberId = memberId;
            assignment.CreatedDate = DateTime.UtcNow;
            _assignments.Add(assignment);
            return assignment.AssignmentId.ToString();
        }

        private Document FindDocument(int memberId, int docId)
        {
            return Found(_documents.FirstOrDefault(x => x.MemberId == memberId && x.DocId == docId), "document");
        }

        /// <summary>The alert colour of a document: red once expired, orange from its high alert date, else yellow.</summary>
        private static string AlertColour(Document document)
        {
            var now = DateTime.UtcNow;
            return document.ExpiryDate <= now ? "R" : document.HighAlertDate <= now ? "O" : "Y";
        }

        /// <summary>
        /// Adds (old null) or replaces a document. The attachment is a completed upload named by referencenumber,
        /// else the posted filecontent, else the old attachment while the document still names a file.
        /// </summary>
        private string SaveDocument(Document document, Document old, int memberId)
        {
            document.DocId = old?.DocId ?? _documents.Select(x => x.DocId).DefaultIfEmpty().Max() + 1;
            document.MemberId = memberId;
            document.CreatedDate = old?.CreatedDate ?? DateTime.UtcNow;
            document.LastModifiedDate = DateTime.UtcNow;
            document.DocumentType = Name(LookupCategory.DOCUMENTTYPES, document.DoctypeId) ?? document.DocumentType;
            document.IssuedCountry = Name(LookupCategory.COUNTRIES, document.IssuedCountryId) ?? document.IssuedCountry;
            document.DocumentIcon = document.DocumentIcon ?? old?.DocumentIcon ?? _documentIcon;
            document.ColorCode = AlertColour(document);
            var attachment = document.ReferenceNumber != null ? _uploads.GetValueOrDefault(document.ReferenceNumber) : null;
            if (attachment != null)
                _uploads.Remove(document.ReferenceNumber);
            else if (document.FileContent?.Length > 0)
                attachment = new Media { FileName = document.FileName, FileContent = document.FileContent.Select(x => (byte)x).ToArray() };
            else if (!string.IsNullOrEmpty(document.FileName))
                attachment = _attachments.GetValueOrDefault(document.DocId);
            document.FileContent = null;
            if (attachment != null)
            {
                _attachments[document.DocId] = attachment;
                document.FileName = document.FileName ?? attachment.FileName;
                document.FileSize = attachment.FileContent.Length;
            }
            else
            {
                _attachments.Remove(document.DocId);
                document.FileName = null;
                document.FileSize = 0;
            }
            if (old != null)
                _documents[_documents.IndexOf(old)] = document;
            else
                _documents.Add(document);
            return document.DocId.ToString();
        }
    }
}
