using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ALVERIX.VketCloudSDK.Builder;
using ALVERIX.VketCloudSDK.Core;
using Newtonsoft.Json;
using UnityEditor;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog {
    /// <summary>
    /// シーン上にあるヘリオススクリプトを確認し、エンコードがズレないように確認するデバックログです。
    /// </summary>
    [SceneCheck]
    public class HeliScriptEncodingDebugLog : IKnownError {

        /// <summary>
        /// チェック実行時に呼び出され、エンコードを確認するデバックログです。
        /// </summary>
        /// <param name="data">エラーシーン確認用の追加引数です。</param>
        public IEnumerable<LogEntry> OnVketCheckRun(DebugLogData data) {
            var entries = new List<LogEntry>();
            
            // BaseSettingコンポーネントがついているもの
            {
                var bases = DebugLogDataHelper.GetAllComponentsInScene<BaseSetting>();
                foreach (var b in bases) {
                    if (b.gameObject.name == "Preview" || b.gameObject.name == "PreviewObject"){
                        continue;
                    }
                    
                    if(b.gameObject.CompareTag("EditorOnly")) {
                        continue;
                    }

                    // The file is read three times, once by each helper, and each helper works on
                    // its own.
                    foreach (var heoScript in b.heoScripts) {
                        if (heoScript != null) {
                            string path = GetScriptFullPath(heoScript);
                            Encoding textEncoding = ReadTextFileEncoding(path);
                            bool bom = CheckForBOM(path);
                            
                            // A file is flagged if it starts with a UTF-8 or UTF-16 BOM, or if
                            // decoding falls back to the default encoding; BOM-less UTF-8 that
                            // decodes cleanly yields the UTF8Encoding instance and passes.
                            if (DetectUTF16Encoding(path) || bom || textEncoding == Encoding.BigEndianUnicode || textEncoding ==Encoding.ASCII || textEncoding ==Encoding.Unicode || textEncoding ==Encoding.Default || textEncoding ==Encoding.UTF32 || textEncoding ==Encoding.UTF7) {
                                // エンコードに不備がある
                                entries.Add(new LogEntry(
                                                         LogType.Warning,
                                                         LogGroup.FileName,
                                                         TranslationDatabase.GetTranslation("DebugLogSystem_HeliScriptWrongEncoding_Text"),
                                                         TranslationDatabase.GetTranslation("DebugLogSystem_HeliScriptWrongEncoding_Hint"),
                                                         DateTime.Now,
                                                         heoScript
                                                        ));
                            }
                        }
                    }
                }
            }
            
            
            return entries;
        }

        private bool DetectUTF16Encoding(string filePath) {
            // Reads the whole file even though only the first two bytes are examined.
            byte[] bom = File.ReadAllBytes(filePath);
            if (bom.Length >= 2) {
                if (bom[0] == 0xff && bom[1] == 0xfe) // UTF-16LE BOM
                    return true;
                if (bom[0] == 0xfe && bom[1] == 0xff) // UTF-16BE BOM
                    return true;
            }
            return false;
        }
        
        private bool CheckForBOM(string filePath) {
            using (var file = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
                if (file.Length < 3) return false; // ファイルが3バイト未満ならBOMはない
                byte[] bom = new byte[3];
                // The length check above guarantees that the file holds at least three bytes to
                // read here.
                file.Read(bom, 0, 3);
                
                // UTF-8 BOM: 0xEF, 0xBB, 0xBF
                return bom[0] == 0xEF && bom[1] == 0xBB && bom[2] == 0xBF;
            }
        }
        
        public Encoding ReadTextFileEncoding(string path) {
            using (var reader = new FlexiStreamReader(path))
            {
                // Make it read as much as possible : If the file is larger than the buffer, the encoding will not be correctly detected
                var buffer = new char[1024];
                // Only the first 1024 characters are decoded, so invalid UTF-8 later in the file
                // does not trigger the fallback and the file passes as UTF-8. A shorter file is read
                // to its end, so a character cut off there also triggers it.
                reader.ReadBlock(buffer, 0, buffer.Length);

                // CurrentEncoding is only settled after a read, because BOM detection and the
                // fallback both happen while decoding.
                return reader.CurrentEncoding;
            }
        }
        
        /// <summary>
        /// 対象のテキストアセットの絶対パスを取得する関数です。
        /// </summary>
        /// <param name="textAsset">絶対パスを取得する対象のテキストアセットです。</param>
        /// <returns>テキストアセットの絶対パスです。</returns>
        private string GetScriptFullPath(TextAsset textAsset) {
            return Path.GetFullPath(AssetDatabase.GetAssetPath(textAsset));
        }

    }
}
