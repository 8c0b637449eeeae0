/*
 * Splits JSON text into tokens and passes each bracket and value to a callback, along with the
 * current nesting depth and the key in effect. The callback is either the caller's delegate or one
 * that builds a tree of key/value lists. ParseJSON drives this: ParseToken removes one token from
 * the front of a string passed by reference, so every recursion level reads from the same
 * remaining text. Each opening bracket starts a deeper call that returns at its closing bracket.
 * Dump logs such a tree, and DictionaryToJson writes a flat string map back out as a JSON object.
 */
using System;
using System.Collections.Generic;

namespace epoch
{
    /// <summary>
    /// JSON文字列を解析するクラス.
    /// JSON文字列をトークンに分けて、あるトークンが見つかると
    /// JSONparser.ParsedTokenDelegateで処理を呼び出します
    /// </summary>
    public static class JSONparser
    {
        static ParsedTokenDelegate rs;

        /// <summary>
        /// Receives the depth, the key in effect and the token text. Brackets arrive as "{", "[",
        /// "}" and "]", and scalar values arrive as their unquoted text. The args array is passed
        /// through unchanged from Parse.
        /// </summary>
        public delegate void ParsedTokenDelegate(int depth, string key, string value, params object[] args);

        /// <summary>
        /// Returns false when the brackets don't balance: a stray "}" at the top level leaves depth
        /// at -1, and text that ends inside an open object leaves it above 0.
        /// </summary>
        public static bool Parse(string dataString, ParsedTokenDelegate tokenDelegate, params object[] args)
        {
            string jsonString = dataString;
            int depth = 0;
            ParseJSON(ref jsonString, ref depth, tokenDelegate, args);

            if (depth != 0)
            {
                // '{' '['の数と'}' ']'の数が合ってない
                return false;
            }

            return true;
        }

        /// <summary>
        /// A node of the tree: object members and array elements are both stored as ordered pairs,
        /// with array elements getting an empty key.
        /// </summary>
        public class KVList
        {
            public List<KVPair> list;
            public KVList()
            {
                list = new List<KVPair> ();
            }
        }

        public struct KVPair
        {
            public string key;
            /// <summary>
            /// Holds either the value text as a string or a nested KVList for an object or array.
            /// </summary>
            public object value;
        }


        /// <summary>
        /// The root list gets one pair for the outermost bracket, so the test array yields a root
        /// holding a single empty-key pair whose KVList holds two object lists. This overload
        /// doesn't report whether the brackets balance.
        /// </summary>
        public static KVList Parse(string dataString)
        {
            string jsonString = dataString;
            int depth = 0;
            KVList list = new KVList();
            Stack<KVList> s = new Stack<KVList> ();
            s.Push (list);
            ParseJSON (ref jsonString, ref depth, AddToKVList, s);
            return list;
        }

        /// <summary>
        /// Logs each non-empty key, then each string value on its own line, and descends into
        /// nested lists in order.
        /// </summary>
        public static void Dump(KVList kvl)
        {
            foreach (KVPair pair in kvl.list) {
                if (pair.key.Length > 0) {
                    UnityEngine.Debug.Log (pair.key + " = ");
                }
                if (pair.value is string)
                {
                    UnityEngine.Debug.Log ((string)pair.value);
                } 
                else if (pair.value is KVList)
                {
                    Dump ((KVList)pair.value);    
                }
            }
        }

        public static void Test()
        {
            string json = "[{\"id\":\"6\",\"gid\":\"12345\",\"name\":\"Mr Nice\",\"heroclass\":\"0\",\"mapid\":\"Arena\",\"waves\":\"4\",\"score\":\"9647\"},{\"id\":\"2\",\"gid\":\"55\",\"name\":\"한글\",\"heroclass\":\"0\",\"mapid\":\"caves3\",\"waves\":\"3\",\"score\":\"377\"}]";
            KVList l = Parse (json);
            Dump (l);
        }

        /// <summary>
        /// args[0] must be the stack of open lists, and the list on top receives new pairs. An
        /// opening bracket adds a child under the current key and pushes it; a closing bracket pops
        /// back to the parent.
        /// </summary>
        static void AddToKVList (int depth, string key, string value, params object[] args)
        {
            Stack<KVList> s = (Stack<KVList>)args [0];
            switch (value) {
            case "{":
            case "[":
                {
                    KVList parent = s.Peek ();
                    KVList child = new KVList ();
                    parent.list.Add (new KVPair { key = key, value = child });
                    s.Push (child);
                }
                break;
            case "}":
                {
                    s.Pop ();
                }
                break;
            case "]":
                {
                    s.Pop ();
                }
                break;
            default:
                {
                    KVList parent = s.Peek ();
                    parent.list.Add (new KVPair { key = key, value = value });
                }
                break;
            }
        }


        /// <summary>
        /// Reads digits most significant first: "00E9" gives 0, 0, 14, 9 and so 233. Letters map
        /// through (c - 'A') % 32 + 10, so 'A' and 'a' both give 10; other characters are not
        /// rejected.
        /// </summary>
        static uint ConvertHexString(string hexstring)
        {
            uint r = 0;
            foreach(char c in hexstring) {
                uint d;
                if (c >= '0' && c <= '9') {
                    d = (uint)(c - '0');
                } else {
                    d = (uint)((c - 'A') % 32 + 10);
                }
                r *= 16;
                r += d;
            }
            return r;
        }

        /// <summary>
        /// Builds the UTF-8 byte sequence for a code point, one char per byte: 0xE9 is below 0x800
        /// and gives 0xC3 then 0xA9. Values from 0x200000 up return "ERR!".
        /// </summary>
        static string Utf32toUtf8(uint u)
        {
            string r = string.Empty;
            if (u < 0x80) {
                r += (char)u;
            } else if (u < 0x800) {
                r += (char)((u >> 6) | 0xc0);
                r += (char)((u & 0x3f) | 0x80);
            } else if (u < 0x10000) {
                r += (char)((u >> 12) | 0xe0);
                r += (char)(((u >> 6) & 0x3f) | 0x80);
                r += (char)((u & 0x3f) | 0x80);
            } else if (u < 0x200000) {
                r += (char)((u >> 18) | 0xf0);
                r += (char)(((u >> 12) & 0x3f) | 0x80);
                r += (char)(((u >> 6) & 0x3f) | 0x80);
                r += (char)((u & 0x3f) | 0x80);
            } else {
                r = "ERR!";
            }
            return r;
        }


        static bool IsDelimiter (char c)
        {
            switch (c) {
            case '[':
            case ']':
            case '{':
            case '}':
            case ',':
            case ':':
                return true;
            default:
                return false;
            }
        }

        /// <summary>
        /// Expects s to start with the opening quote, so scanning begins at index 1. Escapes are
        /// decoded as they are met, and the loop stops at the first unescaped quote.
        /// </summary>
        static string ParseQuotedString (ref string s)
        {
            string parsed = string.Empty;
            int end = 1;
            for (; end < s.Length; ++end) {
                char c = s [end];
                if (c == '\\') {
                    switch (s [end + 1])
                    {
                    case '\\':
                        parsed += "\\";
                        ++end;
                        break;
                    case '\"':
                        parsed += "\"";
                        ++end;
                        break;
                    case '/':
                        parsed += "/";
                        ++end;
                        break;
                    case 'b':
                        parsed += "\b";
                        ++end;
                        break;
                    case 'f':
                        parsed += "\f";
                        ++end;
                        break;
                    case 'n':
                        parsed += "\n";
                        ++end;
                        break;
                    case 'r':
                        parsed += "\r";
                        ++end;
                        break;
                    case 't':
                        parsed += "\t";
                        ++end;
                        break;
                    case 'u':
                        {
                            string hex = s.Substring (end + 2, 4); // \u と後ろ4文字 = 6文字
                            char u = (char)ConvertHexString (hex);
                            parsed += u.ToString ();
                            end += 5; // \u 6文字消費
                        }
                        break;
                    }
                } else if (s [end] == '\"') {
                    break;
                } else {
                    parsed += c.ToString ();
                }
            }

            // Here end is the index of the closing quote, so +1 drops it and leaves s starting
            // just after the string.
            s = s.Substring (end + 1);
            return parsed;
        }

        /// <summary>
        /// Whitespace at the start is skipped. A delimiter is a one-character token, and a quoted
        /// string comes back without its quotes or escapes. Anything else, such as a number, true
        /// or null, runs up to whitespace or a delimiter. An empty result means no text is left, or
        /// a quoted string was empty.
        /// </summary>
        static string ParseToken (ref string s)
        {
            s = s.TrimStart ();
            string parsed = string.Empty;
            if (s.Length > 0) {
                if (IsDelimiter (s [0])) {
                    parsed = s.Substring (0, 1);
                    s = s.Substring (1);
                } else if (s [0] == '\"') {
                    parsed = ParseQuotedString (ref s);
                } else {
                    // クォートされてない文字列
                    int end = 0;
                    foreach (char c in s) {
                        if (Char.IsWhiteSpace (c) || IsDelimiter (c)) {
                            break;
                        }
                        ++end;
                    }
                    parsed = s.Substring (0, end);
                    s = s.Substring (end);
                }
            }
            return parsed;
        }

        /// <summary>
        /// Each call handles one nesting level and returns at its closing bracket or when the text
        /// runs out. key is local to the call, so values inside a new level start with an empty
        /// key, and each key stays in effect until the next one replaces it.
        /// </summary>
        static void ParseJSON(ref string jsonString, ref int depth, ParsedTokenDelegate tokenDelegate, params object[] args)
        {
            bool isValue = false;
            string key = string.Empty;
            while (true) {
                // A quoted token is a string even when it is empty or one delimiter character.
                bool quoted = jsonString.TrimStart ().StartsWith ("\"", StringComparison.Ordinal);
                string token = ParseToken (ref jsonString);
                if (token.Length <= 0 && ! quoted) {
                    break;
                }
                // Quoted tokens always go to the default case, so a quoted "{" or ":" is treated
                // as data rather than structure.
                switch (quoted ? null : token) {
                case "{":
                    tokenDelegate (depth, key, token, args);
                    ++depth;
                    ParseJSON (ref jsonString, ref depth, tokenDelegate, args);
                    break;
                case "}":
                    // Depth is lowered before the callback, so a closing bracket reports the same
                    // depth as its opening bracket.
                    --depth;
                    tokenDelegate (depth, key, token, args);
                    return;
                case "[":
                    tokenDelegate (depth, key, token, args);
                    ++depth;
                    ParseJSON (ref jsonString, ref depth, tokenDelegate, args);
                    break;
                case "]":
                    --depth;
                    tokenDelegate (depth, key, token, args);
                    return;
                case ":":
                    isValue = true;
                    break;
                case ",":
                    isValue = false;
                    break;
                default:
                    // A token becomes the key only when no ':' has just been seen and the next
                    // text starts with ':'. In {"a":"b"}, "a" becomes the key and "b" is reported
                    // with it.
                    if (! isValue && jsonString.TrimStart ().StartsWith (":", StringComparison.Ordinal)) {
                        // Token
                        key = token;
                    } else {
                        // 値
                        tokenDelegate (depth, key, token, args);
                        isValue = false;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Dictionary object to JSON.
        /// </summary>
        /// <param name="dict">Dictionary<string, string> object</param> 
        /// <returns>JSON string</returns>
        public static string DictionaryToJson(Dictionary <string, string> dict)
        {
            // Backslashes are doubled before quotes are escaped, so the backslashes added for
            // quotes are not doubled again: a"b\c becomes a\"b\\c. Line breaks are dropped, keys
            // are written as they are, and an empty dictionary gives "{}".
            string[] ja = new string[dict.Count]; 
            int i = 0;
            foreach (var item in dict)
            {
                string value = item.Value;
                value = value.Replace ("\\", "\\\\");  //"¥"の処理を処理をバックスラッシュで処理
                value = value.Replace ("\"", "\\\"");  //"を処理
                value = value.Replace ("\n", string.Empty);    // "¥"と"n"を取り除く
                value = value.Replace ("\r", string.Empty);    // "¥"と"r"を取り除く
                ja [i++] = "\"" + item.Key + "\":\"" + value + "\"";
            }
            return "{" + string.Join(",", ja) + "}";
        }

    }
}
