/*
 * Loads one locale's key-to-text map from a delimited text file whose first row names the columns.
 * Column 0 holds keys, and each later column holds one locale. TryLoad first creates the file with
 * only a header row if it is missing, then reads every line and hands them to TryParse, which
 * picks the column whose header matches the locale. TryLoadAsync wraps the same synchronous load
 * in an enumerator that finishes in its first step.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Solbetor.Core {
    /// <summary>
    /// 문자열 지역화 소스
    /// </summary>
    public sealed class TaltaLorTextLocalizationSource : ITaltaLorLocalizationSource {
        readonly string _filePath;
        readonly string _separator;
        readonly string[] _locales;

        /// <param name="filePath">텍스트(.csv) 파일 경로</param>
        /// <param name="locales">지원하는 로컬 목록</param>
        /// <param name="separator">텍스트(.csv) 파일 구분자</param>
        public TaltaLorTextLocalizationSource(string filePath, IEnumerable<string> locales, string separator = ";") {
            _filePath = filePath;
            _separator = separator;
            // The locales are copied into a new array, so later changes to the passed sequence do
            // not alter the header written for a new file.
            _locales = locales != null ? new List<string>(locales).ToArray() : Array.Empty<string>();
        }

        public bool TryLoad(string locale, out IReadOnlyDictionary<string, string> values) {
            values = null;

            EnsureFileExists();

            if (!File.Exists(_filePath)) {
                return false;
            }

            var lines = File.ReadAllLines(_filePath, Encoding.UTF8);
            return TryParse(locale, lines, out values);
        }

        public IEnumerator TryLoadAsync(string locale, Action<bool, IReadOnlyDictionary<string, string>> callback) {
            // The callback runs during the first MoveNext, so a caller driving this as a coroutine
            // gets the result within one step.
            var isLoadSucceed = TryLoad(locale, out var values);
            callback?.Invoke(isLoadSucceed, values);
            yield break;
        }

        bool TryParse(string locale, string[] lines, out IReadOnlyDictionary<string, string> values) {
            values = null;

            if (lines == null || lines.Length == 0) {
                return false;
            }

            // Example: with header key;en;de and locale DE, the trimmed, case-insensitive match is
            // index 2, so a row title;Start;Beginn maps title to Beginn.
            var headerRow = ParseLine(lines[0]);

            // 열을 찾는다
            var valueIndex = Array.FindIndex(headerRow, header => string.Equals(header.Trim(), locale, StringComparison.OrdinalIgnoreCase));

            // 지원되지 않는 열
            if (valueIndex <= 0) {
                // Index 0 is the key column, so a locale equal to that header is treated as
                // unsupported, just like a missing one at index -1.
                Debug.LogError($"Locale [{locale}] not found in file [{_filePath}]");
                return false;
            }

            var parsedMap = new Dictionary<string, string>(StringComparer.Ordinal);

            // 행을 스캔할 때 마다 parsedMap 에 추가
            for (int rowIndex = 1; rowIndex < lines.Length; ++rowIndex) {
                var line = lines[rowIndex];

                if (string.IsNullOrWhiteSpace(line)) {
                    continue;
                }

                var cells = ParseLine(line);

                // 최소 열 조건
                if (cells.Length <= valueIndex) {
                    // A row with too few cells for the chosen locale is dropped rather than given
                    // an empty value.
                    continue;
                }

                // 키를 찾는다
                var localKey = cells[0].Trim();

                // 공백도 값으로 저장한다
                var localValue = cells[valueIndex].Trim();

                // 적어도 1자
                if (string.IsNullOrWhiteSpace(localKey)) {
                    continue;
                }

                // 덮어 쓰지는 않는다
                parsedMap.TryAdd(localKey, localValue);
            }

            // Success needs only a matching header, so a freshly created file yields true with an
            // empty map.
            values = parsedMap;
            return true;
        }

        void EnsureFileExists() {
            // 기존 파일이 있으면 NOOP
            if (File.Exists(_filePath)) {
                return;
            }

            // 파일이 저장될 폴더 없음
            var folder = Path.GetDirectoryName(_filePath);
            if (!string.IsNullOrEmpty(folder)) {
                Directory.CreateDirectory(folder);
            }

            // 기본 파일 생성: key와 지원하는 로컬 목록
            using var writer = new StreamWriter(_filePath, false, Encoding.UTF8);
            // Encoding.UTF8 writes a byte order mark, which ParseLine trims from the first header
            // cell.
            writer.WriteLine($"key{_separator}{string.Join(_separator, _locales)}");
        }

        string[] ParseLine(string line) {
            // Splitting has no quote handling, so a separator inside a value breaks it across
            // cells. Empty cells are kept so column positions stay aligned.
            return line.Trim('\uFEFF', '\r', '\n').Split(_separator, StringSplitOptions.None);
        }
    }
}
