/*
 * Content kinds numbered explicitly from 1 to 12 without gaps, so zero matches no member and
 * reordering members keeps each value.
 */
namespace RalraTix.Common.Enums
{
    public enum ContentType
    {
        News = 1,
        FeaturedCompaniesImage = 2,
        FeaturedProviderImage = 3,
        Advertisements = 4,
        BulletineBoard = 5,
        Announcement = 6,
        Logo = 7,
        FooterBanner = 8,
        HeaderBanner = 9,
        TermsAndConditions = 10,
        DocumentIcons = 11,
        About = 12
    }
}
