/*
 * Enumerates the groups a log can belong to, with implicit values counting up from zero in
 * declaration order.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEditor;
using UnityEditor.ProjectWindowCallback;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.Video;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum LogGroup
    {
        UnityOption,
        EssentialObjects,
        FileName,
        Video,
        Audio,
        UIRendering,
        MeshRenderer,
        MeshCollider,
        LightingMap,
        Transform,

        FBX,
        Texture,
        Camera,
        /// <summary>
        /// As the last member, Unknown has the underlying value 13.
        /// </summary>
        Unknown,
    }
}
