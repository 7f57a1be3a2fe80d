/*
 * Tests of the log manager reached as Project.Console. Each test opens a fresh scene, fills the
 * console either by running every scene check through Check or by logging through Debug, then
 * compares the entries, the per-type and per-group counters and the gizmo markers. The manager and
 * the editor settings are shared static state, so every test starts with OpenScene and tests run
 * one at a time.
 */
using System.Linq;
using ALVERIX.VketCloudSDK.Builder;
using ALVERIX.VketCloudSDK.Builder.Components;
using UnityEditor;
using UnityEngine;
using Xunit;
using static ALVERIX.VketCloudSDK.DebugLog.Tests.Project;

namespace ALVERIX.VketCloudSDK.DebugLog.Tests
{
    /// <summary>
    /// The console jobs, run from DebugLogSystem as the editor runs them.
    /// </summary>
    public class ConsoleTests
    {
        [Fact]
        public void CheckForErrorsCountsEntriesAndMarksEachObjectWithItsWorstType()
        {
            // Four of the five required settings exist, so only the player one is missing. The
            // field holds a cube with a negative x scale, and a second cube outside it has an
            // unreadable mesh.
            OpenScene();
            Object("World Settings").AddComponent<VketCloudSetting>();
            Object("Base").AddComponent<BaseSetting>();
            Object("Despawn").AddComponent<DespawnHeightSetting>();
            var field = Object("Field");
            field.AddComponent<HEOField>();
            var cube = Cube("Cube", field);
            cube.transform.localScale = new Vector3(-1, 1, 1);
            var stray = Cube("Stray");
            stray.GetComponent<MeshFilter>().sharedMesh.isReadable = false;

            var logs = Check();

            Assert.Equal(new[] { LogGroup.EssentialObjects, LogGroup.EssentialObjects, LogGroup.Transform, LogGroup.FBX }, logs.Select(entry => entry.LogGroup).OrderBy(group => group));
            Assert.Single(Entries("DebugConsole_EssentialObjects_PlayerMessage"));
            // The two errors are the missing player and the unreadable mesh. The negative scale
            // and the other EssentialObjects entry are the two warnings, and no entry is a plain
            // Log.
            Assert.Equal((4, 0, 2, 2), (Console.AllLogCount, Console.LogCount, Console.WarningCount, Console.ErrorCount));
            Assert.Equal((2, 1, 1, 0), (Console.EssentialObjectsCount, Console.FbxCount, Console.TransformCount, Console.UnknownCount));
            // Markers are keyed by the object an entry points at: the GameObject for the mesh
            // case, the Transform for the scale case.
            Assert.Equal(LogType.Error, GizmosHelper.GizmosTypes[stray]);
            Assert.Equal(LogType.Warning, GizmosHelper.GizmosTypes[cube.transform]);
            Assert.Equal(2, GizmosHelper.GizmosTypes.Count);
        }

        [Fact]
        public void ConsoleMessagesBecomeUnknownEntriesAndTheWorldSettingExceptionIsLinked()
        {
            OpenScene();

            Debug.Log("loaded");
            Debug.LogWarning("slow");
            // The error text begins with the world-setting text, so it is linked to that
            // RelatedLog despite the text after it. The plain warning gets no link.
            Debug.LogError(RelatedLogInfo.WorldSetting.Text + "d__12.MoveNext ()");

            Assert.Equal(new[] { LogType.Log, LogType.Warning, LogType.Error }, Console.Logs.Select(entry => entry.LogType));
            Assert.All(Console.Logs, entry => Assert.Equal(LogGroup.Unknown, entry.LogGroup));
            Assert.Equal("loaded", Console.Logs[0].Message);
            Assert.Null(Console.Logs[1].RelatedLog);
            Assert.Same(RelatedLogInfo.WorldSetting.RelatedLog, Console.Logs[2].RelatedLog);
            Assert.Equal((3, 1, 1, 1, 3), (Console.AllLogCount, Console.LogCount, Console.WarningCount, Console.ErrorCount, Console.UnknownCount));
        }

        [Fact]
        public void ExceptionsCountAsErrorsAndAssertsInNoSeverity()
        {
            OpenScene();

            // Called directly with a message, stack trace and type, as a log callback delivers
            // them.
            Console.UnknownLogMessageReceived("thrown", "at Main ()", LogType.Exception);
            Console.UnknownLogMessageReceived("failed", "at Main ()", LogType.Assert);
            Debug.LogError("broken");

            // The exception counts as an error beside LogError. The assert reaches no type counter
            // but still counts in AllLogCount and UnknownCount.
            Assert.Equal((3, 0, 0, 2, 3), (Console.AllLogCount, Console.LogCount, Console.WarningCount, Console.ErrorCount, Console.UnknownCount));
        }

        [Fact]
        public void FifteenRepeatsOfAMessageLeaveTen()
        {
            OpenScene();

            for (var i = 0; i < 15; i++)
            {
                Debug.Log("again");
            }
            // Fifteen identical messages leave ten entries, and the counters stop at ten too.
            Assert.Equal((10, 10, 10), (Console.AllLogCount, Console.LogCount, Console.UnknownCount));
            Debug.Log("once");

            Assert.Equal(10, Console.Logs.Count(entry => entry.Message == "again"));
            Assert.Single(Console.Logs, entry => entry.Message == "once");
        }

        [Fact]
        public void LogsAreClearedOnRequestOnSceneOpenWhileCompilingAndKnownOnesBeforeARun()
        {
            OpenScene();
            Debug.Log("kept");
            Check();
            // The empty scene lacks all five required settings, giving one EssentialObjects entry
            // for each.
            Assert.Equal(5, Console.EssentialObjectsCount);

            // Drops the entries made by checks and keeps console messages, with the counters
            // following.
            Console.ClearKnownLogs();
            Assert.Equal("kept", Assert.Single(Console.Logs).Message);
            Assert.Equal((1, 1, 0, 0), (Console.AllLogCount, Console.UnknownCount, Console.EssentialObjectsCount, Console.ErrorCount));

            Console.ClearLogs();
            Assert.Empty(Console.Logs);

            Debug.Log("before open");
            OpenScene();
            Assert.Empty(Console.Logs);

            Debug.Log("before compile");
            Check();
            // The update callback is invoked by hand; with the compile flag set, the console drops
            // every entry and zeroes the counters.
            EditorApplication.isCompiling = true;
            EditorApplication.update();
            Assert.Empty(Console.Logs);
            Assert.Equal((0, 0, 0, 0, 0), (Console.AllLogCount, Console.LogCount, Console.ErrorCount, Console.EssentialObjectsCount, Console.UnknownCount));
        }
    }
}
