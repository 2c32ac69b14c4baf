// Stand-in for Plugin.DeviceInfo, written from the RalraTix callers alone: a device id and an app
// id, both stable for this machine (hashes of /etc/machine-id, or of the machine name).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Id { get; }

        string GenerateAppId();
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    internal class DeviceInfoImplementation : IDeviceInfo
    {
        private readonly string _machine = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;

        public string Id => Hash("device:" + _machine);

        public string GenerateAppId()
        {
            return Hash("app:" + _machine);
        }

        private static string Hash(string text)
        {
            using (var sha = SHA256.Create())
            {
                var bytes = new byte[16];
                Array.Copy(sha.ComputeHash(Encoding.UTF8.GetBytes(text)), bytes, 16);
                return new Guid(bytes).ToString();
            }
        }
    }
}
