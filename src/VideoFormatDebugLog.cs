/*
 * Scene checker that inspects every video trigger in the scene whose own active flag is set and
 * warns about its video's format, length and file size. A trigger with an attachable clip is
 * checked through the clip's asset path: extension, clip length and file size on disk. Otherwise
 * the URL string is checked for its extension, and its length is checked only when the URL also
 * resolves to a VideoClip asset in the project. Each warning names the clip object, which is null
 * when no asset was loaded.
 */
using System.Collections.Generic;
using ALVERIX.VketCloudSDK.Builder.Components;
using ALVERIX.VketCloudSDK.Core;
using UnityEditor;
using UnityEngine;
using UnityEngine.Video;
using System.IO;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    [SceneCheck]
    public class VideoFormatDebugLog : IKnownError
    {
        /// <summary>
        /// Working values for the current trigger, reassigned for each trigger inside the loop.
        /// </summary>
        private string path;
        private VideoClip clip;
        private string extension;
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data)
        {
            var logList = new List<LogEntry>();
            var heoVideoTriggers = DebugLogDataHelper.GetAllComponentsInScene<HEOVideoTrigger>();
            foreach (var heoVideoTrigger in heoVideoTriggers)
            {
                // The implicit bool test also skips destroyed components that still appear in the
                // list.
                if (heoVideoTrigger && heoVideoTrigger.gameObject.activeSelf)
                {
                    // Picks the source to check: a project clip asset when attachable, otherwise
                    // the videoURL string.
                    if (heoVideoTrigger.isVideoClipAttachable)
                    {
                        path = AssetDatabase.GetAssetPath(heoVideoTrigger.videoClip);
                        clip = AssetDatabase.LoadAssetAtPath<VideoClip>(path);
                        // The extension keeps its dot and its case, so ".MOV" is lowered to ".mov"
                        // below and warns, while ".MP4" passes.
                        extension = Path.GetExtension(path);
                        if (heoVideoTrigger.videoClip != null)
                        {
                            if (extension.ToLower() != ".mp4")
                            {
                                logList.Add(new LogEntry(LogType.Warning, LogGroup.Video, TranslationDatabase.GetTranslation("DebugConsole_Video_VideoFormatNotSupportedMessage"), TranslationDatabase.GetTranslation("DebugConsole_Video_VideoFormatNotSupportedHint"), System.DateTime.Now, clip, dialogContext: null));
                            }

                            // VideoClip.length is in seconds and is compared directly with the
                            // length limit.
                            if (clip.length > DebugLogSetting.MAX_VEDIO_LENGTH_VALUE)
                            {
                                logList.Add(new LogEntry(LogType.Warning, LogGroup.Video, TranslationDatabase.GetTranslation("DebugConsole_Video_MaxVideoLengthMessage"), TranslationDatabase.GetTranslation("DebugConsole_Video_MaxVideoLengthHint"), System.DateTime.Now, clip, dialogContext: null));

                            }
                        }

                        // Runs whenever the clip has an asset path, independent of the null check
                        // above.
                        if (!string.IsNullOrEmpty(path))
                        {
                            using (var fs = File.OpenRead(path))
                            {
                                // The limit is in megabytes and is scaled to bytes, limit ×
                                // 1,048,576, before comparing with the file length.
                                if (fs.Length > DebugLogSetting.MAX_VEDIO_SIZE_VALUE * 1024 * 1024)
                                {
                                    logList.Add(new LogEntry(LogType.Warning, LogGroup.Video, TranslationDatabase.GetTranslation("DebugConsole_Video_MaxVideoSizeMessage"), TranslationDatabase.GetTranslation("DebugConsole_Video_MaxVideoSizeHint"), System.DateTime.Now, clip, dialogContext: null));
                                }
                            }
                        }
                    }
                    else
                    {
                        // The URL is treated as an asset path; when it names no VideoClip asset,
                        // clip stays null and only the extension check applies.
                        clip = AssetDatabase.LoadAssetAtPath<VideoClip>(heoVideoTrigger.videoURL);
                        extension = Path.GetExtension(heoVideoTrigger.videoURL);

                        if (heoVideoTrigger.videoURL != null)
                        {
                            if (extension.ToLower() != ".mp4")
                            {
                                logList.Add(new LogEntry(LogType.Warning, LogGroup.Video, TranslationDatabase.GetTranslation("DebugConsole_Video_VideoFormatNotSupportedMessage"), TranslationDatabase.GetTranslation("DebugConsole_Video_VideoFormatNotSupportedHint"), System.DateTime.Now, clip, dialogContext: null));
                            }

                            // The length check needs a loaded clip, so URLs outside the project
                            // skip it, and this branch has no file-size check.
                            if (clip != null)
                            {

                                if (clip.length > DebugLogSetting.MAX_VEDIO_LENGTH_VALUE)
                                {
                                    logList.Add(new LogEntry(LogType.Warning, LogGroup.Video, TranslationDatabase.GetTranslation("DebugConsole_Video_MaxVideoLengthMessage"), TranslationDatabase.GetTranslation("DebugConsole_Video_MaxVideoLengthHint"), System.DateTime.Now, clip, dialogContext: null));

                                }
                            }
                        }

                    }
                }
            }

            return logList;
        }
    }
}
