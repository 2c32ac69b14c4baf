/*
 * Supplies sample content items of several ContentType kinds as one list built once, when the
 * class is first used, and shared through Medias. Most posting and expiry dates are offsets from
 * the UTC clock at that moment, so which items look current depends on how long the process has
 * run. The items are stored in insertion order, not by ContentId, which runs 3, 1, 4, 5, 2.
 */
#region

using System.Collections.Generic;
using RalraTix.Common.Enums;
using RalraTix.Common.Models;
using RalraTix.Fake.Helper;

#endregion

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Starts with five media items: a banner, two news items, a PDF and the terms.
    /// </summary>
    public static class FakeMediaData
    {
        /// <summary>
        /// Because the list is built during type initialization, any exception while building it,
        /// including from the resource load below, surfaces as a TypeInitializationException.
        /// FakeMediaData then stays unusable for the rest of the process.
        /// </summary>
        public static List<Media> Medias { get; } = SampleMedias;

        private static List<Media> SampleMedias
        {
            get
            {
                var items = new List<Media>();
                // The banner's window is 10 days either side of build time, 20 days in all, so its
                // ExpiryDate is in the past once more than 10 days pass. FileContent is an empty
                // array here but null on the news items, so a check for content must test both
                // null and zero length.
                items.Add(new Media
                {
                    ContentId = 3,
                    ContentTypeId = ContentType.FooterBanner,
                    CountryId = 150,
                    Country = "Sao Tome and Principe",
                    ContentTitle = "Footer Banner",
                    LinkedUrl = "http://www.imo.org/en/MediaCentre/PressBriefings/Pages/23-glomeep-guides.aspx",
                    PostedDate = System.DateTime.UtcNow.AddDays(-10),
                    ExpiryDate = System.DateTime.UtcNow.AddDays(10),
                    ContinentId = 0,
                    ContentType = "Assigned to Desk",
                    FileContent = new byte[] { }
                });
                // This news item and the next share ContentTitle and Html and differ only in
                // ContentId, LinkedUrl and dates, so they are told apart by ContentId, not by
                // title.
                items.Add(new Media
                {
                    ContentId = 1,
                    ContentTypeId = ContentType.News,
                    CountryId = 150,
                    Country = "United Kingdom",
                    ContentTitle = "Mexican Billionnaire interested in Columbia River project",
                    LinkedUrl = "http://www.imo.org/en/MediaCentre/PressBriefings/Pages/27-Panama-BWM-.aspx",
                    PostedDate = System.DateTime.UtcNow.AddDays(-10),
                    ExpiryDate = System.DateTime.UtcNow.AddDays(10),
                    ContinentId = 3,
                    ContentType = "News",
                    FileContent = null,
                    Html = @"<div align=""left""> <table border=""0"" cellspacing=""2"" cellpadding=""2"" style=""font-family:raleway; color:#121a2f""><tr><td><img src=""http://www.crewportal.example/Image/Icon-red_de2423.png"" alt=""Smiley face"" height=""42"" width=""42""></td><td><font size=""3"" color=""#121a2f"" face=""raleway""><a href=""https://www.lloydslist.com/ll/sector/ship-operations/article552633.ece"">Kongsberg launches digital platform</a></font><br/><font size=""1"" color=""#121a2f"" face=""raleway""><i>Posted On: Tue, 28 Mar 2017 07:58:14 +0100</i></font></td></tr></table></div>"
                });
                // Offsets of 9 days give an 18-day window. Sorting by PostedDate descending puts
                // this item first, since it is posted one day after ContentId 1.
                items.Add(new Media
                {
                    ContentId = 4,
                    ContentTypeId = ContentType.News,
                    CountryId = 150,
                    Country = "United Kingdom",
                    ContentTitle = "Mexican Billionnaire interested in Columbia River project",
                    LinkedUrl = "http://www.imo.org/en/MediaCentre/PressBriefings/Pages/25-WMD-2016.aspx",
                    PostedDate = System.DateTime.UtcNow.AddDays(-9),
                    ExpiryDate = System.DateTime.UtcNow.AddDays(9),
                    ContinentId = 3,
                    ContentType = "News",
                    FileContent = null,
                    Html = @"<div align=""left""> <table border=""0"" cellspacing=""2"" cellpadding=""2"" style=""font-family:raleway; color:#121a2f""><tr><td><img src=""http://www.crewportal.example/Image/Icon-red_de2423.png"" alt=""Smiley face"" height=""42"" width=""42""></td><td><font size=""3"" color=""#121a2f"" face=""raleway""><a href=""https://www.lloydslist.com/ll/sector/ship-operations/article552633.ece"">Kongsberg launches digital platform</a></font><br/><font size=""1"" color=""#121a2f"" face=""raleway""><i>Posted On: Tue, 28 Mar 2017 07:58:14 +0100</i></font></td></tr></table></div>",
                });
                // The terms and conditions carry their text in Html; GeneralService.GetTerms returns it.
                items.Add(new Media
                {
                    ContentId = 5,
                    ContentTypeId = ContentType.TermsAndConditions,
                    CountryId = 150,
                    Country = "United Kingdom",
                    ContentTitle = "Terms and Conditions",
                    PostedDate = System.DateTime.UtcNow.AddDays(-30),
                    ExpiryDate = System.DateTime.UtcNow.AddDays(365),
                    ContinentId = 3,
                    ContentType = "Terms and Conditions",
                    FileContent = null,
                    Html = @"<div align=""left"" style=""font-family:raleway; color:#121a2f""><p>By using this application you agree to keep your documents and details accurate and up to date.</p><p>Documents you mark as private are not shared with employers.</p></div>"
                });
                // The PDF is loaded from an embedded resource when the list is built. Its resource name
                // must match the file's namespace path, or loading fails. It sets no
                // ContentTypeId, dates or country.
                items.Add(new Media{ContentId =2,ContentType="pdf",FileName="samplepdf.pdf",FileContent = ImageHelpers.ImageResourceToBytes("RalraTix.Fake.Resources.Files.samplepdf.pdf")});
                return items;
            }
        }
    }
}
