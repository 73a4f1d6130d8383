/*
 * Checks the tab-separated lines that BigDataMethod's show and click events produce, by pointing
 * DATAPLUGIN_EVENTS_FILE at a fresh temp file and reading back what is written there. SentLine
 * handles the file, the wait and the cleanup, so each test only builds the event and compares the
 * line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace GarvoTia.Tests
{
    public class UsageEventTests
    {
        /// <summary>
        /// BigDataMethod sends on a background thread: waits, for five seconds at most, for the
        /// analytics stand-in to write its line.
        /// </summary>
        private static string SentLine(Action send)
        {
            // GetTempFileName creates an empty file, so a length of zero means nothing has been
            // sent yet.
            string path = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("DATAPLUGIN_EVENTS_FILE", path);
            try
            {
                send();
                var clock = Stopwatch.StartNew();
                while (new FileInfo(path).Length == 0 && clock.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(20);
                }
                // If five seconds pass with nothing written, the empty text is returned and the
                // assertion fails instead of the test hanging.
                return File.ReadAllText(path).TrimEnd('\n');
            }
            finally
            {
                Environment.SetEnvironmentVariable("DATAPLUGIN_EVENTS_FILE", null);
                File.Delete(path);
            }
        }

        [Fact]
        public void ShowEventDeliversBothPairs()
        {
            string line = SentLine(() => BigDataMethod.showEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ShowDialog, "mode", "bp", "supportFullSpeed", "1"));

            // The fields run: action, event code, the default sender GarvoTia, 1, and then each
            // name=value pair in the order given.
            Assert.Equal("Show\tFB3725\tGarvoTia\t1\tmode=bp\tsupportFullSpeed=1", line);
        }

        [Fact]
        public void ClickEventDeliversTwoPairsOrNone()
        {
            string line = SentLine(() => BigDataMethod.clickEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ClickModel, "mode", "ls", "supportFullSpeed", "0", "Tester"));
            Assert.Equal("Click\tFB3726\tTester\t1\tmode=ls\tsupportFullSpeed=0", line);

            // Given only a name, the event carries just the four fixed fields.
            line = SentLine(() => BigDataMethod.clickEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ClickClose, "GarvoTia"));
            Assert.Equal("Click\tFB3727\tGarvoTia\t1", line);
        }
    }
}
