namespace RalraTix.Common.Enums
{
    /// <summary>
    /// Values run 1 to 25 without gaps and are set explicitly, so reordering members keeps them.
    /// Zero names no category.
    /// </summary>
    public enum LookupCategory
    {
        CONTINENTS = 1,
        DEPARTMENTS = 2,
        STATUS = 3,
        GENDER = 4,
        CURRENCY = 5,
        COREINDUSTRY = 6,
        JOBSPECIALIZATIONS = 7,
        SERVICEPROVIDERTYPES = 8,
        DOCUMENTTYPES = 9,
        VESSELTYPES = 10,
        PAYMENTMODES = 11,
        CALENDARITEMTYPES = 12,
        JOBTYPES = 13,
        WEBCONTENTTYPES = 14,
        REMINDERFREQUENCY = 15,
        MARITALSTATUS = 16,
        NATIONALITY = 17,
        MEMBERSOURCE = 18,
        QUALIFICATION = 19,
        SOCIALNETWORKTYPE = 20,
        REMINDERTYPE = 21,
        COUNTRIES = 22,
        ASSIGNMENTTYPES = 23,
        PlaceType = 24,
        Contact = 25
    }
}
