/*
 * Checks single config classes without any file: setters that refuse out-of-range values, values
 * normalised on write, port list parsing, password storage, home folder choice and the XML a speed
 * limit rule writes. Rejected is the shared helper for the refusal cases.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using FileZillaConfig.ConfigClasses;
using FileZillaConfig.Types;
using Xunit;

namespace FileZillaConfig.Tests
{
    /// <summary>
    /// The rules that loading, editing and saving rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Reads the value, expects the setter to throw exactly Exception, then reads again; boxed
        /// values are compared with Equals, so two ints compare by value.
        /// </summary>
        private static void Rejected(Action set, Func<object> get)
        {
            object before = get();
            Assert.Throws<Exception>(set);
            Assert.Equal(before, get());
        }

        [Fact]
        public void RangeChecksThrowAndKeepTheOldValue()
        {
            ServerSettings s = new ServerSettings();
            Rejected(() => s.NoTransferTimeout = 300, () => s.NoTransferTimeout);
            Rejected(() => s.NoTransferTimeout = 10000, () => s.NoTransferTimeout);
            // 0 is accepted even though 300 is refused, so zero is allowed apart from the range.
            s.NoTransferTimeout = 0;
            Assert.Equal(0, s.NoTransferTimeout);
            Rejected(() => s.ConnectionTimeout = -1, () => s.ConnectionTimeout);
            Rejected(() => s.LoginTimeout = 10000, () => s.LoginTimeout);
            Rejected(() => s.Admin.Port = 0, () => s.Admin.Port);
            Rejected(() => s.Admin.Port = 65536, () => s.Admin.Port);

            s.Autoban.Attempts = 10;
            Rejected(() => s.Autoban.Attempts = 9, () => s.Autoban.Attempts);
            s.Autoban.Time = 999;
            Rejected(() => s.Autoban.Time = 0, () => s.Autoban.Time);
            Rejected(() => s.Autoban.Time = 1000, () => s.Autoban.Time);

            // Min and max can both be 8; after that, 0 and 9 are refused for the minimum and 7 and
            // 10 for the maximum.
            s.ModeZCompression.MinimumCompression = 8;
            s.ModeZCompression.MaximumCompression = 8;
            Rejected(() => s.ModeZCompression.MinimumCompression = 0, () => s.ModeZCompression.MinimumCompression);
            Rejected(() => s.ModeZCompression.MinimumCompression = 9, () => s.ModeZCompression.MinimumCompression);
            Rejected(() => s.ModeZCompression.MaximumCompression = 7, () => s.ModeZCompression.MaximumCompression);
            Rejected(() => s.ModeZCompression.MaximumCompression = 10, () => s.ModeZCompression.MaximumCompression);

            s.Passive.setPortRange(5000, 5000);
            // A minimum above the maximum is refused, and the next line checks the maximum also
            // kept 5000, so neither end changes.
            Rejected(() => s.Passive.setPortRange(6000, 5999), () => s.Passive.getPortRange()["min"]);
            Assert.Equal(5000, s.Passive.getPortRange()["max"]);
        }

        [Fact]
        public void ServerSettingsNormaliseWhatTheyWrite()
        {
            ServerSettings s = new ServerSettings();
            String longLine = new String('x', 80);
            s.WelcomeMessage = longLine + Environment.NewLine + "short";
            // The 80-character line is cut to 75, and every line gains a trailing newline, which
            // is why the split ends with an empty string.
            Assert.Equal(new[] { longLine.Substring(0, 75), "short", "" }, s.WelcomeMessage.Split(Environment.NewLine));

            s.IPBindings = "";
            Assert.Equal("*", s.IPBindings);

            // A fresh settings object writes its default port list, "21".
            XElement item = s.getXML().Elements("Item").First(i => (String)i.Attribute("name") == "Serverports");
            Assert.Equal("21", item.Value);
            Assert.Equal(new[] { 21 }, s.ServerPorts.List);
        }

        [Fact]
        public void PortStringParsesSkipsRepeatsAndRejectsOutOfRange()
        {
            PortsList ports = new PortsList();
            // The double space is skipped and the repeated 21 is dropped, keeping first-seen
            // order: "21 990".
            ports.portString = "21  990 21";
            Assert.Equal(new[] { 21, 990 }, ports.List);
            Assert.Equal("21 990", ports.portString);

            Assert.Throws<Exception>(() => ports.portString = "21 0");
            Assert.Throws<Exception>(() => ports.portString = "65536");
        }

        [Fact]
        public void PasswordIsStoredAsLowercaseMD5()
        {
            Password password = new Password();
            password.SetPassword("password");
            Assert.Equal("5f933566e6a228758725650790720349", password.Get);

            // A five-character password is refused, and the earlier hash stays.
            Rejected(() => password.SetPassword("12345"), () => password.Get);

            // storePassword keeps the value as given, with no hashing or lowercasing.
            password.storePassword("5F4DCC3B");
            Assert.Equal("5F4DCC3B", password.Get);
        }

        [Fact]
        public void FoldersKeepOneHomeAndRemoveByPathOrIndex()
        {
            Folders folders = new Folders();
            foreach (String path in new[] { "/a", "/b", "/c" })
                folders.List.Add(new Folder(path));

            folders.SetHomeFolder("/b");
            Assert.Equal(new[] { "/b" }, folders.List.Where(f => f.IsHome).Select(f => f.Path));
            // Index 2 is "/c"; setting it clears the home mark on "/b".
            folders.SetHomeFolder(2);
            Assert.Equal(new[] { "/c" }, folders.List.Where(f => f.IsHome).Select(f => f.Path));

            Assert.True(folders.RemoveFolder("/a"));
            Assert.False(folders.RemoveFolder("/a"));
            // After "/a" goes, the list is "/b", "/c", so index 2 is out of range, as is -1, and
            // index 0 removes "/b".
            Assert.False(folders.RemoveFolder(2));
            Assert.False(folders.RemoveFolder(-1));
            Assert.True(folders.RemoveFolder(0));
            Assert.Equal("/c", Assert.Single(folders.List).Path);
        }

        [Fact]
        public void RuleWithoutDateOrTimesWritesOnlySpeedAndDays()
        {
            SpeedLimits limits = new SpeedLimits();
            limits.UploadLimitRules.Add(new LimitCriteria { Speed = 40, WeekDays = WeekDays.Monday | WeekDays.Wednesday });

            XElement rule = limits.getXML().Element("Upload").Element("Rule");
            Assert.Equal("40", (String)rule.Attribute("Speed"));
            XElement days = Assert.Single(rule.Elements());
            Assert.Equal("Days", days.Name.LocalName);
            // Monday | Wednesday is written as its numeric flag value, 5.
            Assert.Equal("5", days.Value);
        }
    }
}
