/*
 * Runs the whole example as a separate mono process and scripts it through standard input, from
 * the menu through a won level to the scoreboard and back out. The process prints the scenes it
 * loads and the texts it shows. The test reads that output once the process ends, then checks that
 * PlayerPrefs were written under a throwaway config folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void ExamplePlaysFromTheMenuThroughALevelToTheScoreboardAndExits()
    {
        // Pointing XDG_CONFIG_HOME at a fresh folder keeps the game's PlayerPrefs out of the
        // user's settings and lets the test find and delete them afterwards.
        var config = Path.Combine(Path.GetTempPath(), "example-test-" + Guid.NewGuid().ToString("N"));
        var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnityHost.exe") + "\"")
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        start.EnvironmentVariables["XDG_CONFIG_HOME"] = config;
        using (var example = Process.Start(start))
        {
            // Three hits win the level, and 151 frames cover the wait before the scoreboard. The
            // empty last item ends the script with a newline.
            example.StandardInput.Write(string.Join("\n", "frames 1", "click StartButton", "click SinglePlayerButton", "click VerySimpleLevelButton", "frames 1",
                "hit Player1", "hit Player1", "hit Player1", "frames 151", "click QuitButton", "frames 1", "click ExitButton", ""));
            example.StandardInput.Flush();
            // Output is read to its end before waiting, so a full output pipe can't block the game
            // while the test waits for it to exit.
            var output = example.StandardOutput.ReadToEnd();
            Assert.True(example.WaitForExit(60000));

            Assert.Contains("scene: VerySimpleLevelScene", output);
            Assert.Contains("text Player1LevelInfo/Player1Win: Good Job!", output);
            Assert.Contains("scene: ScoreboardScene", output);
            // Only output after the scoreboard counts, so this proves Quit led back to the main
            // menu.
            Assert.Contains("scene: MainScene", output.Substring(output.IndexOf("scene: ScoreboardScene", StringComparison.Ordinal)));
            Assert.DoesNotContain("error:", output);
            // The expected exit code is nonzero after ExitButton.
            Assert.NotEqual(0, example.ExitCode);
        }

        Assert.True(File.Exists(Path.Combine(config, "EyeRace", "PlayerPrefs.txt")));
        Directory.Delete(config, true);
    }
}
