// Stand-in for Xamarin.Essentials: Preferences kept in a file beside the program (so a login survives a restart),
// SecureStorage kept encrypted in another file with its key in a file only the user may read (the phone's keystore),
// and Connectivity read from the machine's network interfaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "xamarin.essentials.preferences.json");
        static readonly object gate = new object();

        // The keys and values kept in a file (Preferences' and SecureStorage's).
        internal static Dictionary<string, string> Read(string file)
            => File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        internal static void Write(string file, Dictionary<string, string> all) => File.WriteAllText(file, JsonSerializer.Serialize(all));

        public static string Get(string key, string defaultValue)
        {
            lock (gate)
                return Read(path).TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            lock (gate)
            {
                var all = Read(path);
                all[key] = value;
                Write(path, all);
            }
        }
    }

    // Each value sealed with AES-GCM: its nonce (12 bytes), its tag (16), then the cipher text.
    public static class SecureStorage
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "xamarin.essentials.securestorage.json");
        static readonly string keyPath = Path.Combine(AppContext.BaseDirectory, "xamarin.essentials.securestorage.key");
        static readonly object gate = new object();

        static AesGcm Cipher()
        {
            if (!File.Exists(keyPath))
            {
                File.WriteAllBytes(keyPath, RandomNumberGenerator.GetBytes(32));
                if (!OperatingSystem.IsWindows())
                    File.SetUnixFileMode(keyPath, UnixFileMode.UserRead | UnixFileMode.UserWrite);
            }
            return new AesGcm(File.ReadAllBytes(keyPath), 16);
        }

        // The value kept under the key, or null when there is none or it no longer opens with the key.
        public static Task<string> GetAsync(string key)
        {
            lock (gate)
            {
                if (!Preferences.Read(path).TryGetValue(key, out var sealedValue))
                    return Task.FromResult<string>(null);
                var bytes = Convert.FromBase64String(sealedValue);
                var plain = new byte[bytes.Length - 28];
                using var cipher = Cipher();
                try { cipher.Decrypt(bytes.AsSpan(0, 12), bytes.AsSpan(28), bytes.AsSpan(12, 16), plain); }
                catch (CryptographicException) { return Task.FromResult<string>(null); }
                return Task.FromResult(Encoding.UTF8.GetString(plain));
            }
        }

        public static Task SetAsync(string key, string value)
        {
            lock (gate)
            {
                var plain = Encoding.UTF8.GetBytes(value);
                var bytes = new byte[28 + plain.Length];
                RandomNumberGenerator.Fill(bytes.AsSpan(0, 12));
                using (var cipher = Cipher())
                    cipher.Encrypt(bytes.AsSpan(0, 12), plain, bytes.AsSpan(28), bytes.AsSpan(12, 16));
                var all = Preferences.Read(path);
                all[key] = Convert.ToBase64String(bytes);
                Preferences.Write(path, all);
            }
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (gate)
            {
                var all = Preferences.Read(path);
                if (!all.Remove(key))
                    return false;
                Preferences.Write(path, all);
                return true;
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
                // Unlike Xamarin.Essentials, which can report ConstrainedInternet or Unknown on a
                // phone, this stub gives only Internet, Local or None.
                if (up.Any(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetIPProperties().UnicastAddresses.Count > 0))
                    return NetworkAccess.Internet;
                return up.Count > 0 ? NetworkAccess.Local : NetworkAccess.None;
            }
        }
    }
}
