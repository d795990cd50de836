// Starts the game the way a player does: the start program (player/) in its own process, with
// typed input lines on standard input and a fresh data folder, and returns what it printed.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Game.Tests
{
    public static class GameProcess
    {
        public static string NewDataFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // The value that a "get path" line printed.
        public static string Value(string log, string path)
        {
            string prefix = "[get] " + path + " = ";
            foreach (string line in log.Split('\n'))
            {
                if (line.StartsWith(prefix)) return line.Substring(prefix.Length).TrimEnd('\r');
            }
            return null;
        }

        public static string Run(params string[] lines)
        {
            return RunIn(NewDataFolder(), lines);
        }

        public static string RunIn(string data, params string[] lines)
        {
            string player = Path.Combine(AppContext.BaseDirectory, "Player.dll");
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(player);
            info.ArgumentList.Add("--data");
            info.ArgumentList.Add(data);
            var output = new StringBuilder();
            using (var p = new Process { StartInfo = info })
            {
                p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                p.Start();
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                foreach (string line in lines)
                {
                    p.StandardInput.WriteLine(line);
                }
                p.StandardInput.Close();
                if (!p.WaitForExit(180000))
                {
                    p.Kill(true);
                    throw new TimeoutException("the game did not end:\n" + output);
                }
                p.WaitForExit();
            }
            return output.ToString();
        }
    }
}
