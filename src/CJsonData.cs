/*
 * Extracts flat name/value pairs from a JSON reply without a JSON library. ParseJson accepts only
 * text that starts with {"success":true. It takes what follows "data":[{, splits it into one
 * string per {...} object while keeping [...] arrays whole, and applies a regex to each object to
 * fill one dictionary per object in DataList. Values are stored as raw text with the outer quotes
 * removed, and arrays keep their bracketed form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace RestoreLib
{
    public class CJsonData
    {
        private bool success = false;
        private Dictionary<string, string> errors = new Dictionary<string, string>();
        private List<Dictionary<string, string>> dataList = new List<Dictionary<string, string>>();

        /// <summary>
        /// Starts with one empty dictionary, so DataList[0] exists even when nothing is parsed.
        /// </summary>
        public CJsonData()
        {
            dataList.Add(new Dictionary<string, string>());
        }

        public bool Success
        {
            get { return success; }
            set { success = value; }
        }

        public Dictionary<string, string> Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        public List<Dictionary<string, string>> DataList
        {
            get { return dataList; }
            set { dataList = value; }
        }

        /// <summary>
        /// JSONを分析し、DataListにNameValuePairを記録します
        /// </summary>
        /// <param name="json">JSONデータ</param>
        /// <returns></returns>
        public bool ParseJson(string json)
        {
            // "hoge":hogehoge or "hoge":["hoge1","hoge2"]
            // を取り出す式に検索
            Regex rex = new Regex("\"[^\"]*\":(\"[^\"]*\"|\\[[^\\]]*\\]|[^,]+)}?,");

            // 先頭が{"success":true から始まる場合はsuccessをtrueとする
            if (json.StartsWith("{\"success\":true"))
            {
                // The prefix must match exactly, with no whitespace, for the reply to count as
                // successful.
                Success = true;
            }
            else
            {
                // Any other start is not treated as a parse error: Success is false, true is
                // returned and DataList is left unchanged.
                Success = false;
                return true;
            }

            // 取り出した配列をDictionaryに突っ込む
            string keystr = "\"data\":[{";
            int keyindex = json.IndexOf(keystr);

            // A reply without a data array returns false while Success stays true.
            if (keyindex < 0)
            {
                return false;
            }

            // "data":[{サーチ以降の文字列を取り出す
            string jsondata = json.Substring(keyindex + keystr.Length);

            // }]}を削除し{}で囲む
            jsondata = jsondata.Replace("}]}", "");
            // Example: the text after the key, "a":1},{"b":2}]}, loses its }]} and is wrapped in
            // braces to become {"a":1},{"b":2}.
            jsondata = "{" + jsondata + "}";

            // {}の内容によって、{}で区切られた文字列のリストを作る
            bool inparen = false;
            List<string> jsontokenlist = new List<string>();
            char[] chars = jsondata.ToCharArray();
            StringBuilder sb = null;
            for (int i = 0; i < chars.Length; i++)
            {
                // {}で区切る
                if (chars[i].Equals('{'))
                {
                    if (inparen)
                    {
                        sb.Append(chars[i]);
                    }
                    else
                    {
                        // An opening brace outside an array starts a new object buffer. A nested
                        // object trips the debug assertion instead.
                        if (sb == null)
                        {
                            sb = new StringBuilder();
                        }
                        else
                        {
                            System.Diagnostics.Debug.Assert(false);
                        }
                    }
                }
                else if (chars[i].Equals('}'))
                {
                    if (inparen)
                    {
                        sb.Append(chars[i]);
                    }
                    else
                    {
                        // A closing brace outside an array stores the object text without its
                        // braces.
                        if (sb != null)
                        {
                            jsontokenlist.Add(sb.ToString());
                            sb = null;
                        }
                        else
                        {
                            System.Diagnostics.Debug.Assert(false);
                        }
                    }
                }
                else if(chars[i].Equals('['))
                {
                    inparen = true;
                    sb.Append(chars[i]);
                }
                else if (chars[i].Equals(']'))
                {
                    if (inparen)
                    {
                        inparen = false;
                        sb.Append(chars[i]);
                    }
                    else
                    {
                        System.Diagnostics.Debug.Assert(false);
                    }
                }
                else
                {
                    // Characters between objects, such as the separating comma, have no open
                    // buffer and are dropped. In debug builds they trip the assertion.
                    if (sb != null)
                    {
                        sb.Append(chars[i]);
                    }
                    else
                    {
                        System.Diagnostics.Debug.Assert(false);
                    }
                }
            }

            // Only double quotes are trimmed, from both ends of keys and values.
            char[] trimChoice = { '"' };

            // Object j fills DataList[j]. Index 0 reuses the dictionary created in the
            // constructor.
            for (int j = 0; j < jsontokenlist.Count; j++)
            {
                // Dictionaryがなければ追加
                if (DataList.Count < j + 1)
                {
                    DataList.Add(new Dictionary<string, string>());
                }

                // Regexを適用
                string jsontoken = jsontokenlist[j] + ",";
                MatchCollection mc = rex.Matches(jsontoken);

                // サーチ結果をDictionaryに突っ込む
                foreach (Match m in mc)
                {
                    // Drops the trailing comma that the regex required.
                    string rec = m.Value.Substring(0, m.Value.Length - 1);
                    // Splits at the first colon, so a value may contain colons but a key may not.
                    int idx = rec.IndexOf(':');
                    if (idx < 0)
                    {
                        System.Diagnostics.Debug.Assert(false);
                        return false;
                    }
                    string key = rec.Substring(0, idx);
                    string value = rec.Substring(idx + 1);

                    // 名前の")を除く
                    key = key.Trim(trimChoice);
                    // Array values keep their inner quotes. For example, ["x","y"] is stored as
                    // that text.
                    value = value.Trim(trimChoice);

                    // Dictionaryに写し直す
                    DataList[j][key] = value;
                }
            }

            return true;
        }
    }
}
