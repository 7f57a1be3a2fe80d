using System.Linq;
using ALVERIX.VketCloudSDK.Builder;
using ALVERIX.VketCloudSDK.Builder.Components;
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
            Assert.Equal((4, 0, 2, 2), (Console.AllLogCount, Console.LogCount, Console.WarningCount, Console.ErrorCount));
            Assert.Equal((2, 1, 1, 0), (Console.EssentialObjectsCount, Console.FbxCount, Console.TransformCount, Console.UnknownCount));
            Assert.Equal(LogType.Error, GizmosHelper.GizmosTypes[stray]);
            Assert.Equal(LogType.Warning, GizmosHelper.GizmosTypes[cube.transform]);
            Assert.Equal(2, GizmosHelper.GizmosTypes.Count);
        }
    }
}
