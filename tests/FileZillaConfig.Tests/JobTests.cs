/*
 * Runs end-to-end checks of FileZillaManager and the console app against fresh copies of a sample
 * config found under a "stubs" folder, so no test writes to the sample itself. Each test copies
 * the sample into its own temporary folder and loads it through FileZillaManager. It then either
 * checks the parsed values, or edits, saves and loads again to check the round trip. The app test
 * runs the built program with dotnet, and the reload test puts a shell script where the server
 * executable is expected, then waits for the file that script writes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Versioning;
using System.Threading;
using FileZillaConfig.ConfigClasses;
using FileZillaConfig.Types;
using Xunit;

namespace FileZillaConfig.Tests
{
    /// <summary>
    /// One test a job, on copies of the stand-in's sample config. The tests of one class run one
    /// after another, so the two that start processes never overlap.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// On Unix the backslashes are ordinary file-name characters, so this whole string names
        /// one file, which Path.Combine appends as it is.
        /// </summary>
        private const String ConfigName = @"C:\Program Files (x86)\FileZilla Server\FileZilla Server.xml";

        /// <summary>
        /// Walks up from the test output folder until a parent holds a "stubs" folder; if none
        /// does, the walk passes the root, GetDirectoryName returns null and Path.Combine throws.
        /// </summary>
        private static String SampleConfig()
        {
            String dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "stubs", ConfigName);
        }

        /// <summary>
        /// Copies the sample config into a new temporary folder T as "fz\FileZilla Server.xml"
        /// and returns T + "/fz", the folder as FileZillaManager sees it.
        /// </summary>
        private static String CopySample()
        {
            // Each call gets its own unique folder, so tests that run later never see an earlier
            // test's edits.
            String temp = Directory.CreateTempSubdirectory().FullName;
            // On Unix this is one file in temp named "fz\FileZilla Server.xml", the same name that
            // temp/fz joined with a backslash and the file name produces.
            File.Copy(SampleConfig(), Path.Combine(temp, @"fz\FileZilla Server.xml"));
            // The returned "fz" folder does not exist as a directory; only the backslash-joined
            // name built from it leads to the copied file.
            return Path.Combine(temp, "fz");
        }

        [Fact]
        public void ProgramPrintsTheConfigAsXml()
        {
            String temp = Directory.CreateTempSubdirectory().FullName;
            // The copy is named after the default install path, so a program that opens that path
            // relative to its working directory finds it.
            File.Copy(SampleConfig(), Path.Combine(temp, ConfigName));
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = temp,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "FileZillaConfigApp.dll"));
            using Process program = Process.Start(start);
            // Closing stdin hands the program end-of-input at once, so any console read it makes
            // returns instead of waiting forever.
            program.StandardInput.Close();
            // Output is read to the end before waiting, so a full pipe buffer cannot block the
            // child while the test waits on its exit.
            String output = program.StandardOutput.ReadToEnd();
            Assert.True(program.WaitForExit(60000));

            Assert.Equal(0, program.ExitCode);
            Assert.Contains("<User Name=\"alice\">", output);
            Assert.Contains("<User Name=\"guest\">", output);
            Assert.Contains("<Group Name=\"staff\">", output);
        }

        [Fact]
        public void LoadConfigReadsTheFile()
        {
            FileZillaManager fzm = new FileZillaManager(CopySample());
            fzm.LoadConfig();

            ServerSettings settings = fzm.Settings;
            Assert.Equal("21 2121", settings.ServerPorts.portString);
            // getPortRange returns a lookup keyed "min" and "max".
            Assert.Equal(50000, settings.Passive.getPortRange()["min"]);
            Assert.Equal(50100, settings.Passive.getPortRange()["max"]);
            Assert.True(settings.Passive.UseCustomPortRange);
            Assert.Equal(LoggingType.DifferentLog, settings.Logging.FileType);
            Assert.True(settings.Security.StrictIPFilterIncoming);
            LimitCriteria download = Assert.Single(settings.SpeedLimits.DownloadLimitRules);
            Assert.Equal(new TimeSpan(8, 0, 0), download.FromTime);
            Assert.Equal(new TimeSpan(18, 30, 0), download.ToTime);

            // Users come back in file order, so index 0 and 1 match the sample's order.
            Assert.Equal(2, fzm.Users.Count);
            User alice = fzm.Users[0];
            Assert.Equal("alice", alice.Name);
            Assert.Equal("5f933566e6a228758725650790720349", alice.Password.Get);
            Assert.Equal("staff", alice.Group);
            Assert.Equal(CheckType.Enabled, alice.Enabled);
            // User flags are three-state, and Inherited defers to the group, unlike the plain
            // booleans on Group further down.
            Assert.Equal(CheckType.Inherited, alice.ForceSSL);
            Assert.Equal(CheckType.Inherited, alice.BypassServerDownloadLimit);
            Assert.Equal("192.168.1.*", alice.IPFilter.Allowed);
            Folder home = alice.Folders.List[0];
            Assert.Equal(Permission.FileRead | Permission.FileWrite | Permission.DirList | Permission.DirSubdirs, home.Permissions);
            Assert.True(home.IsHome);
            Folder shared = alice.Folders.List[1];
            Assert.False(shared.IsHome);
            Assert.Equal("/srv/ftp/alice/shared", Assert.Single(shared.Aliases));
            LimitCriteria upload = Assert.Single(alice.SpeedLimits.UploadLimitRules);
            Assert.Equal(new DateTime(2026, 12, 24), upload.Date);
            Assert.Equal(WeekDays.Saturday | WeekDays.Sunday, upload.WeekDays);
            Assert.Equal(CheckType.Disabled, fzm.Users[1].Enabled);

            Group staff = Assert.Single(fzm.Groups);
            Assert.True(staff.Enabled);
            Assert.True(staff.BypassUserLimit);
            Assert.False(staff.ForceSSL);
        }

        [Fact]
        public void LoadConfigWithoutAFileThrows()
        {
            String empty = Path.Combine(Directory.CreateTempSubdirectory().FullName, "fz");
            // Assert.Throws<Exception> matches only the exact Exception type, not a subclass, so
            // LoadConfig must throw a plain Exception.
            Exception e = Assert.Throws<Exception>(() => new FileZillaManager(empty).LoadConfig());
            Assert.Equal("Config file doesn't exist in specified directory", e.Message);
        }

        [Fact]
        public void SaveWritesTheEditsBack()
        {
            String dir = CopySample();
            FileZillaManager fzm = new FileZillaManager(dir);
            fzm.LoadConfig();
            // The space and apostrophe in the name, and the apostrophe in the folder path, check
            // that XML escaping survives save and reload.
            User carol = new User("carol o'neil");
            carol.Password.SetPassword("carolpass");
            Folder folder = new Folder("/srv/ftp/carol's files");
            folder.Permissions = Permission.FileRead | Permission.DirList;
            folder.Aliases.Add("/srv/ftp/carol");
            carol.Folders.List.Add(folder);
            carol.Folders.SetHomeFolder("/srv/ftp/carol's files");
            // The rule leaves ToTime and Date unset, so the reload shows that the set fields come
            // back without the unset ones.
            carol.SpeedLimits.DownloadLimitRules.Add(new LimitCriteria { Speed = 30, WeekDays = WeekDays.Monday, FromTime = new TimeSpan(9, 0, 0) });
            fzm.Users.Add(carol);
            fzm.Settings.MaxUsers = 7;
            fzm.Settings.Security.StrictIPFilterOutgoing = false;
            fzm.Save();
            // Setting StrictIPFilterOutgoing to false is written as "No Strict Out FXP" = 1, the
            // inverted flag.
            Assert.Contains("<Item name=\"No Strict Out FXP\" type=\"numeric\">1</Item>", File.ReadAllText(dir + @"\FileZilla Server.xml"));

            FileZillaManager reread = new FileZillaManager(dir);
            reread.LoadConfig();
            Assert.Equal(7, reread.Settings.MaxUsers);
            Assert.Equal(3, reread.Users.Count);
            User saved = reread.Users[2];
            Assert.Equal("carol o'neil", saved.Name);
            // Get returns the stored hash, so this compares hashes rather than the plain text.
            Assert.Equal(carol.Password.Get, saved.Password.Get);
            Folder savedFolder = Assert.Single(saved.Folders.List);
            Assert.Equal(Permission.FileRead | Permission.DirList, savedFolder.Permissions);
            Assert.True(savedFolder.IsHome);
            Assert.Equal("/srv/ftp/carol", Assert.Single(savedFolder.Aliases));
            LimitCriteria rule = Assert.Single(saved.SpeedLimits.DownloadLimitRules);
            Assert.Equal(30, rule.Speed);
            Assert.Equal(WeekDays.Monday, rule.WeekDays);
            Assert.Equal(new TimeSpan(9, 0, 0), rule.FromTime);
        }

        [Fact]
        [UnsupportedOSPlatform("windows")]
        public void ReloadStartsTheServerAndSaveAndReloadSavesTheFile()
        {
            String dir = CopySample();
            // temp is the parent of "fz", and the script, config, record and seen.xml all sit
            // directly in it.
            String temp = Path.GetDirectoryName(dir);
            String record = Path.Combine(temp, "record");
            // Stands in for the server program: records the config it sees, then its arguments.
            String server = dir + @"\FileZilla Server.exe";
            // The script derives the config name by swapping ".exe" for ".xml" in its own path and
            // copies it to seen.xml. It writes its arguments to a temp file and then renames it,
            // so WaitFor never reads a half-written record.
            File.WriteAllText(server, "#!/bin/sh\nd=$(dirname \"$0\")\ncp \"${0%.exe}.xml\" \"$d/seen.xml\"\n"
                + "echo \"$@\" > \"$d/record.tmp\"\nmv \"$d/record.tmp\" \"$d/record\"\n");
            // Without the execute bit the script cannot be started as a program.
            File.SetUnixFileMode(server, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            FileZillaManager fzm = new FileZillaManager(dir);
            fzm.LoadConfig();

            fzm.Reload();
            Assert.Equal("/reload-config", WaitFor(record));
            fzm.Users.Add(new User("dave"));
            // Deleting the first record makes the second WaitFor see only the write from
            // SaveAndReload.
            File.Delete(record);

            fzm.SaveAndReload();
            Assert.Equal("/reload-config", WaitFor(record));
            // seen.xml is the copy taken when the script ran, so dave being in it shows the save
            // finished before the server started.
            Assert.Contains("<User Name=\"dave\">", File.ReadAllText(Path.Combine(temp, "seen.xml")));
        }

        /// <summary>
        /// Polls up to 300 times at 100 ms, about 30 seconds; if the file never appears,
        /// ReadAllText throws and fails the test. Trim drops echo's trailing newline.
        /// </summary>
        private static String WaitFor(String file)
        {
            for (int i = 0; i < 300 && !File.Exists(file); i++)
                Thread.Sleep(100);
            return File.ReadAllText(file).Trim();
        }
    }
}
