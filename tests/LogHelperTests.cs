/*
 * Initialises the application log, writes an INFO line made unique by a GUID, and checks that
 * GarvoTia.log beside the test binaries contains it, so text from an earlier run cannot pass.
 */
using System;
using System.IO;
using GarvoTia.Commons;
using Xunit;

namespace GarvoTia.Tests
{
    public class LogHelperTests
    {
        [Fact]
        public void InitialisedLogWritesLineToLogFile()
        {
            Assert.Equal(0, LogHelper.InitLog());
            string line = "log line " + Guid.NewGuid();

            Assert.Equal(0, LogHelper.Info(line));

            string log = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GarvoTia.log"));
            Assert.Contains("[INFO] " + line, log);
        }
    }
}
