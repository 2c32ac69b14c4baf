// Stand-in for Microsoft.Azure.Mobile (Mobile Center), written from the RalraTix callers alone:
// the analytics and crash services are named at start-up; this stand-in records nothing.
using System;

namespace Microsoft.Azure.Mobile
{
    public static class MobileCenter
    {
        public static void Start(params Type[] services)
        {
        }
    }
}

namespace Microsoft.Azure.Mobile.Analytics
{
    public static class Analytics
    {
    }
}

namespace Microsoft.Azure.Mobile.Crashes
{
    public static class Crashes
    {
    }
}
