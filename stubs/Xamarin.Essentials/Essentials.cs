// Stand-in for Xamarin.Essentials: Preferences kept in a file beside the program (so a login survives a restart),
// and Connectivity read from the machine's network interfaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "xamarin.essentials.preferences.json");
        static readonly object gate = new object();

        static Dictionary<string, string> Read()
            => File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

        public static string Get(string key, string defaultValue)
        {
            lock (gate)
                return Read().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            lock (gate)
            {
                var all = Read();
                all[key] = value;
                File.WriteAllText(path, JsonSerializer.Serialize(all));
            }
        }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        // Internet when an interface other than loopback is up with an address, Local with loopback alone.
        public static NetworkAccess NetworkAccess
        {
            get
            {
                var up = NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback).ToList();
                if (up.Any(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetIPProperties().UnicastAddresses.Count > 0))
                    return NetworkAccess.Internet;
                return up.Count > 0 ? NetworkAccess.Local : NetworkAccess.None;
            }
        }
    }
}
