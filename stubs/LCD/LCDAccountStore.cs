// Stands in for the maker's platform SDK (LCD): where the local platform keeps its account, a small
// text file "lcd_account.txt" under Application.persistentDataPath with the lines
// "userId=<digits>" and "hardCurrency=<gems>". A new account's id is made from a hash of the
// folder's path, so runs repeat and a second start in the same folder keeps the same id.
// The game server's side (LCDBankServer) works on it from the server's thread, under gate.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace LCD
{
    internal static class LCDAccountStore
    {
        private const string FileName = "lcd_account.txt";

        /// <summary>Held while the account is read or changed (the client's and the server's threads).</summary>
        internal static readonly object gate = new object();

        internal static string userId;
        internal static int hardCurrency;
        private static bool loaded;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath ?? string.Empty, FileName); }
        }

        /// <summary>
        /// Reads the account file once (the data folder stays the same for the process), making and
        /// saving a new account when there is none.
        /// </summary>
        internal static void Load()
        {
            lock (gate)
            {
                LoadLocked();
            }
        }

        private static void LoadLocked()
        {
            if (loaded)
            {
                return;
            }
            loaded = true;
            string path = FilePath;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq <= 0)
                    {
                        continue;
                    }
                    string key = line.Substring(0, eq).Trim();
                    string value = line.Substring(eq + 1).Trim();
                    if (key == "userId")
                    {
                        userId = value;
                    }
                    else if (key == "hardCurrency")
                    {
                        int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out hardCurrency);
                    }
                }
            }
            if (string.IsNullOrEmpty(userId))
            {
                userId = MakeUserId(path);
                SaveLocked();
            }
        }

        internal static void Save()
        {
            lock (gate)
            {
                SaveLocked();
            }
        }

        private static void SaveLocked()
        {
            string path = FilePath;
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(path,
                "userId=" + userId + "\n" +
                "hardCurrency=" + hardCurrency.ToString(CultureInfo.InvariantCulture) + "\n");
        }

        /// <summary>Twelve digits, the first not zero, from a SHA-256 of the file's full path.</summary>
        private static string MakeUserId(string path)
        {
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Path.GetFullPath(path)));
            }
            ulong n = BitConverter.ToUInt64(hash, 0);
            ulong id = 100000000000UL + n % 900000000000UL;
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
