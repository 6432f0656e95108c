/*
 * String helpers built around one text format, in which each entry is [title]info[-].
 * DefaultContact and both CombineContact overloads write it, PraseContact splits it back into
 * ContactData, and GetInfoByFlag and UpdateInfoByFlag read or rewrite one entry by its title. The
 * other methods stand alone: they color URLs, build a tag line, parse a number before an
 * underscore, sort a dictionary and hash with MD5.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class TextPrase
{
    public static string SignUrl(string str)
    {
        // Strings under four characters come back unchanged. Longer ones are split on spaces and
        // rebuilt with a space after every word, so the result ends in a space.
        if (str.Length < 4)
        {
            return str;
        }

        string[] urlSigns = str.Split(' ');
        System.Text.StringBuilder stb = new System.Text.StringBuilder();

        for (int i = 0; i < urlSigns.Length; i++)
        {
            if (urlSigns[i].Contains("http"))
            {
                urlSigns[i] = urlSigns[i].Insert(0, "[0000ff]");
                urlSigns[i] = urlSigns[i].Insert(urlSigns[i].Length, "[-]");
            }
            stb.Append(urlSigns[i]);
            stb.Append(" ");
        }

        return stb.ToString();
    }

    public static void Clipboard(string txt)
    {
        AndroidClipboard.Save(txt);
    }

    public static string DefaultTag(string head)
    {
        System.Text.StringBuilder stb = new System.Text.StringBuilder();
        stb.Append(head);
        stb.Append(" ");

        // The loop writes head and then five DefaultTag copies, each followed by a space, and the
        // Remove below drops the last space.
        for (int i = 0; i < 5; i++)
        {
            stb.Append(SoftString.DefaultTag);
            stb.Append(" ");
        }

        stb.Remove(stb.Length - 1, 1);
        return stb.ToString();
    }

    public static string DefaultContact()
    {
        System.Text.StringBuilder stb = new System.Text.StringBuilder();

        // Each entry becomes [name][-], a title with empty info, which PraseContact reads back
        // with info as an empty string.
        for (int i = 0; i < SoftString.OrderContact.Length; i++)
        {
            stb.Append("[");
            stb.Append(SoftString.OrderContact[i]);
            stb.Append("]");
            stb.Append("[-]");
        }
        return stb.ToString();
    }

    /// <summary>
    /// Inputs alternate title and value, with titles at even indexes and each title's value at the
    /// next odd index; titleLength is the title plus its two brackets.
    /// </summary>
    public static string CombineContact(UIInput[] inputs)
    {
        System.Text.StringBuilder stb = new System.Text.StringBuilder();
        int titleLength = 0;

        for (int i = 0; i < inputs.Length; i++)
        {
            if (i % 2 == 0)
            {
                stb.Append("[");
                stb.Append(inputs[i].value);
                stb.Append("]");
                titleLength = inputs[i].value.Length + 2;
                continue;
            }

            // A value that is empty once spaces are removed takes its [title] back out, except at
            // index 1, so the first pair is always kept; for example Tel, 123, QQ and a blank
            // gives [Tel]123[-].
            if (string.IsNullOrEmpty(inputs[i].value.Replace(" ", string.Empty)) && i > 1)
            {
                stb.Remove(stb.Length - titleLength, titleLength);
                continue;
            }

            stb.Append(inputs[i].value);
            stb.Append("[-]");
        }
        return stb.ToString();
    }

    /// <summary>
    /// Same layout as the UIInput overload, but a blank value removes its pair at every position,
    /// the first included.
    /// </summary>
    public static string CombineContact(UILabel[] labels)
    {
        System.Text.StringBuilder stb = new System.Text.StringBuilder();
        int titleLength = 0;

        for (int i = 0; i < labels.Length; i++)
        {
            if (i % 2 == 0)
            {
                stb.Append("[");
                stb.Append(labels[i].text);
                stb.Append("]");
                titleLength = labels[i].text.Length + 2;
                continue;
            }

            if (string.IsNullOrEmpty(labels[i].text.Replace(" ", string.Empty)))
            {
                stb.Remove(stb.Length - titleLength, titleLength);
                continue;
            }

            stb.Append(labels[i].text);
            stb.Append("[-]");
        }
        return stb.ToString();
    }

    public static ContactData[] PraseContact(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return new ContactData[0];
        }


        // The first pass cuts the text at each [-] marker, and any text after the last marker is
        // discarded.
        int segmentStart = 0;
        int index = 0;
        int max = text.Length;
        List<string> segments = new List<string>();

        while (index < max)
        {
            char temp = text[index];

            if (temp == '[' && (index + 2) < max && text[index + 1] == '-' && text[index + 2] == ']')
            {
                segments.Add(text.Substring(segmentStart, index - segmentStart));
                index += 3;
                segmentStart = index;
            }
            index++;
        }

        List<ContactData> list = new List<ContactData>();

        for (int i = 0; i < segments.Count; i++)
        {
            string segment = segments[i];
            index = 0;

            // The second pass splits each segment at its first ], taking the title from the second
            // character on and the rest as info; a segment without ] adds nothing. For example
            // [Tel]123[-][QQ]456[-] gives (Tel, 123) and (QQ, 456).
            while (index < segment.Length)
            {
                char temp = segment[index];

                if (temp == ']')
                {
                    ContactData data = new ContactData();
                    data.title = segment.Substring(1, index - 1);
                    index++;
                    data.info = segment.Substring(index, segment.Length - index);
                    list.Add(data);
                    break;
                }
                index++;
            }
        }

        return list.ToArray();
    }

    public static string GetInfoByFlag(string flag, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        // The flag is matched case-insensitively by upper-casing both strings, and the value is
        // the text between the flag and the next [-]; for example flag tel in [Tel]123[-] gives
        // 123.
        flag = "[" + flag + "]";
        int index = text.ToUpper().IndexOf(flag.ToUpper());

        if (index < 0)
        {
            return string.Empty;
        }

        for (int i = index + flag.Length; i < text.Length; i++)
        {
            char temp = text[i];

            if (temp == '[' && (i + 2) < text.Length && text[i + 1] == '-' && text[i + 2] == ']')
            {
                return text.Substring(index + flag.Length, i - (index + flag.Length));
            }
        }

        return string.Empty;
    }

    public static string UpdateInfoByFlag(string flag,string info, string text)
    {
        if (string.IsNullOrEmpty(info))
        {
            info = string.Empty;
        }
        if (string.IsNullOrEmpty(text))
        {
            text = string.Empty;
        }

        flag = "[" + flag + "]";
        int index = text.ToUpper().IndexOf(flag.ToUpper());

        // An absent flag is appended at the end as a new [flag]info[-] entry.
        if (index < 0)
        {
            return text.Insert(text.Length, flag + info + "[-]");
        }

        for (int i = index + flag.Length; i < text.Length; i++)
        {
            char temp = text[i];

            if (temp == '[' && (i + 2) < text.Length && text[i + 1] == '-' && text[i + 2] == ']')
            {
                // Only the text between the flag and its [-] is replaced, so both markers stay in
                // place.
                text = text.Remove(index + flag.Length, i - (index + flag.Length));
                text = text.Insert(index + flag.Length, info);
                return text;
            }
        }

        // Reached when the flag exists but no [-] follows it, and then the whole result is empty.
        return string.Empty;
    }

    public static int GetHeadNum(string txt)
    {
        int num = 0;
        string numStr = string.Empty;
        // Reads the digits before the first underscore, so 12_abc gives 12; no underscore, a
        // leading underscore or a non-numeric prefix gives 0.
        int index = txt.IndexOf('_');

        if (index > 0)
        {
            numStr = txt.Substring(0, index);
        }

        int.TryParse(numStr, out num);
        return num;
    }

    public static Dictionary<string, string> SortDictionary(Dictionary<string, string> dic, bool isAsc, bool byKey)
    {
        // Pairs are sorted in a copy, then the same dictionary is cleared, refilled in sorted
        // order and returned, so the caller's instance changes.
        List<KeyValuePair<string, string>> myList = new List<KeyValuePair<string, string>>(dic);

        if (byKey)
        {
            myList.Sort(delegate(KeyValuePair<string, string> s1, KeyValuePair<string, string> s2)
            {
                return isAsc ? s1.Key.CompareTo(s2.Key) : s2.Key.CompareTo(s1.Key);
            });
        }
        else
        {
            myList.Sort(delegate(KeyValuePair<string, string> s1, KeyValuePair<string, string> s2)
            {
                return isAsc ? s1.Value.CompareTo(s2.Value) : s2.Value.CompareTo(s1.Value);
            });
        }

        dic.Clear();
        foreach (var pair in myList)
            dic.Add(pair.Key, pair.Value);

        return dic;
    }

    public static string MD5Sum(string input)
    {
        MD5 md5 = MD5.Create();
        // ASCII encoding turns each non-ASCII character into ?, and the 16-byte hash becomes 32
        // upper-case hex digits.
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }

        return sb.ToString();
    }
}
