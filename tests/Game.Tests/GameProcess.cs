// Starts the game the way a player does: the start program (player/) in its own process, with
// typed input lines on standard input and a fresh data folder, and returns what it printed; the
// input paths that several tests share, and the reading of "get" lines.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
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

        // Going online: the splash's play button, then the world map, where a new player's first
        // session shows the daily bonus.
        public static readonly string[] Online = { "wait 3", "tap SplashSceneController.PlayButtonHandler", "wait 10" };

        // Online to the world map, the daily bonus claimed and its loot closed.
        public static readonly string[] ToWorldMap = Join(Online, new[]
        {
            "tap DailyBonusPopupController.OnClaim", "wait 5",
            "tap EarnedLootResultsPopUpController.Close", "wait 5",
            "tap EarnedLootResultsPopUpController.Close", "wait 5",
        });

        // Online, the day's bonus claimed, its two loot popups closed, and the store's hint (it shows
        // once, a second after the popups) dismissed with back.
        public static readonly string[] ToWorldMapHintDismissed = Join(Online, new[]
        {
            "tap DailyBonusPopupController.OnClaim", "wait 2",
            "tap EarnedLootResultsPopUpController.Close", "wait 2",
            "tap EarnedLootResultsPopUpController.Close", "wait 3",
            "key Escape",
        });

        // A new player's first visit to the missions: the first chapter's comic, skipped, then its map.
        public static readonly string[] ToFirstMap = Join(ToWorldMap, new[]
        {
            "tap WorldMapUIManager.GoToMissionMapScene", "wait 10",
            "tap ComicSceneController.SkipButtonHandler", "wait 10",
        });

        // A new player's first stage (Forest Edge), its pre-battle open.
        public static readonly string[] ToFirstStagePreBattle = Join(ToFirstMap, new[]
        {
            "tap StageController.ClickOnStage", "wait 3",
            "tap MissionsPreBattlePopUpController.OnPlayButtonClick", "wait 3",
        });

        // A new player's first battle: its tutorials on the deck (two) and on the full energy, each
        // closed as it shows (time is frozen while they show).
        public static readonly string[] CloseBattleTutorials =
        {
            "wait 2", "tap MessageLabelController.Hide false", "wait 2", "tap MessageLabelController.Hide false",
            "wait 4", "tap MessageLabelController.Hide false",
        };

        // From a pre-battle into the battle, past its three opening messages and the tutorials.
        public static readonly string[] IntoBattle = Join(new[]
        {
            "tap PreBattlePopupController.ClickOnPlayButton", "wait 15",
            "tap PveDialogMessageController.Close", "wait 2",
            "tap PveDialogMessageController.Close", "wait 2",
            "tap PveDialogMessageController.Close", "wait 2",
        }, CloseBattleTutorials);

        // A new player's first stage, past its three opening messages.
        public static readonly string[] IntoFirstBattle = Join(ToFirstStagePreBattle, IntoBattle);

        // After a "server reward" line: the leaderboard, opened and closed with back, brings the
        // reward to the mailbox with its ranking answer, and the mailbox's rewards popup opens.
        public static readonly string[] OpenMailboxRewards =
        {
            "tap TopBarController.OpenLeaderboard", "wait 2", "key Escape", "wait 2",
            "tap MailboxBarController.OnRewardsButtonClick", "wait 3",
        };

        // The parts' lines, one part after another.
        public static string[] Join(params IEnumerable<string>[] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        // The parts' lines, one part after another, then "quit".
        public static string[] Script(params IEnumerable<string>[] parts)
        {
            return parts.SelectMany(p => p).Concat(new[] { "quit" }).ToArray();
        }

        // Plays the parts' lines and quits, in a fresh data folder.
        public static string Play(params IEnumerable<string>[] parts)
        {
            return Run(Script(parts));
        }

        // Every value that "get path" lines printed, in order.
        public static string[] Values(string log, string path)
        {
            string prefix = "[get] " + path + " = ";
            return log.Split('\n').Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length).TrimEnd('\r')).ToArray();
        }

        // The value that the first "get path" line printed, or null.
        public static string Value(string log, string path)
        {
            return Values(log, path).FirstOrDefault();
        }

        public static string Run(params string[] lines)
        {
            return RunIn(NewDataFolder(), lines);
        }

        public static string RunIn(string data, params string[] lines)
        {
            return RunWith(new[] { "--data", data }, lines);
        }

        // The start's first scene given by its --scene option.
        public static string RunScene(string scene, params string[] lines)
        {
            return RunWith(new[] { "--data", NewDataFolder(), "--scene", scene }, lines);
        }

        static string RunWith(string[] args, string[] lines)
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
            foreach (string arg in args) info.ArgumentList.Add(arg);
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
