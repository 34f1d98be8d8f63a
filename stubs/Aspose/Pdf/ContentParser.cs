// Stand-in for Aspose.Pdf (not used: paid licence): reads and writes content streams as operators.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Aspose.Pdf
{
    /// <summary>
    /// Splits a content stream into operators that keep their operands as written, and writes them back.
    /// Bytes map one to one to characters (Latin-1), so every byte survives the round trip.
    /// </summary>
    internal static class ContentParser
    {
        internal static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private static readonly Regex InlineImageEnd = new Regex(@"\sEI(?=\s|$)");

        /// <summary>
        /// Reads the operators of a content stream, in order.
        /// </summary>
        internal static List<Operator> Parse(byte[] data)
        {
            string s = Latin1.GetString(data);
            List<Operator> result = new List<Operator>();
            List<string> operands = new List<string>();
            int i = SkipSpace(s, 0);
            while (i < s.Length)
            {
                int end = TokenEnd(s, i);
                string token = s.Substring(i, end - i);
                if ("/([<".IndexOf(token[0]) >= 0 || IsNumber(token) || token == "true" || token == "false" || token == "null")
                {
                    operands.Add(token);
                }
                else
                {
                    if (token == "BI")
                    {
                        // An inline image is kept whole, data included, from BI to EI.
                        Match m = InlineImageEnd.Match(s, end);
                        end = m.Success ? m.Index + m.Length : s.Length;
                        token = s.Substring(i, end - i);
                    }
                    result.Add(Create(token, operands.ToArray()));
                    operands.Clear();
                }
                i = SkipSpace(s, end);
            }
            return result;
        }

        /// <summary>
        /// Writes operators as a content stream, one a line.
        /// </summary>
        internal static byte[] Write(IEnumerable<Operator> operators)
        {
            return Latin1.GetBytes(string.Join("\n", operators.Select(o => o.ToString())));
        }

        /// <summary>
        /// Gives the characters of the string operands in a piece of content, joined, each byte as a character.
        /// </summary>
        internal static string DecodeStrings(string raw)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < raw.Length; i++)
            {
                if (raw[i] == '(')
                {
                    int depth = 1;
                    for (i++; i < raw.Length; i++)
                    {
                        char c = raw[i];
                        if (c == '\\' && i + 1 < raw.Length)
                        {
                            char e = raw[++i];
                            int octal = 0;
                            int digits = 0;
                            while (digits < 3 && i < raw.Length && raw[i] >= '0' && raw[i] <= '7')
                            {
                                octal = octal * 8 + raw[i++] - '0';
                                digits++;
                            }
                            if (digits > 0)
                            {
                                text.Append((char)(octal & 0xFF));
                                i--;
                            }
                            else if ("nrtbf".IndexOf(e) >= 0)
                            {
                                text.Append("\n\r\t\b\f"["nrtbf".IndexOf(e)]);
                            }
                            else if (e != '\r' && e != '\n')
                            {
                                text.Append(e);
                            }
                            continue;
                        }
                        depth += c == '(' ? 1 : c == ')' ? -1 : 0;
                        if (depth == 0)
                        {
                            break;
                        }
                        text.Append(c);
                    }
                }
                else if (raw[i] == '<')
                {
                    int end = raw.IndexOf('>', i);
                    string hex = new string(raw.Substring(i + 1, (end < 0 ? raw.Length : end) - i - 1).Where(System.Uri.IsHexDigit).ToArray()) + "0";
                    for (int k = 0; k + 1 < hex.Length; k += 2)
                    {
                        text.Append((char)System.Convert.ToByte(hex.Substring(k, 2), 16));
                    }
                    i = end < 0 ? raw.Length : end;
                }
            }
            return text.ToString();
        }

        private static Operator Create(string name, string[] operands)
        {
            double[] n = operands.All(IsNumber) ? operands.Select(o => double.Parse(o, CultureInfo.InvariantCulture)).ToArray() : new double[0];
            switch (name)
            {
                case "BT":
                    return new Operator.BT();
                case "ET":
                    return new Operator.ET();
                case "q":
                    return new Operator.GSave();
                case "Q":
                    return new Operator.GRestore();
                case "Tj" when operands.Length == 1:
                    return new Operator.ShowText(operands[0]);
                case "TJ" when operands.Length == 1:
                    return new Operator.SetGlyphsPositionShowText(operands[0]);
                case "cm" when n.Length == 6:
                    return new Operator.ConcatenateMatrix(new DOM.Matrix(n[0], n[1], n[2], n[3], n[4], n[5]));
                case "Tm" when n.Length == 6:
                    return new Operator.SetTextMatrix(new DOM.Matrix(n[0], n[1], n[2], n[3], n[4], n[5]));
                case "Td" when n.Length == 2:
                    return new Operator.MoveTextPosition(n[0], n[1]);
                default:
                    return new Operator.Other(name, operands);
            }
        }

        private static bool IsNumber(string token)
        {
            double value;
            return double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static bool IsSpace(char c)
        {
            return c == ' ' || c == '\n' || c == '\r' || c == '\t' || c == '\f' || c == '\0';
        }

        private static int SkipSpace(string s, int i)
        {
            while (i < s.Length && (IsSpace(s[i]) || s[i] == '%'))
            {
                if (s[i] == '%')
                {
                    while (i < s.Length && s[i] != '\n' && s[i] != '\r')
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                }
            }
            return i;
        }

        private static int TokenEnd(string s, int i)
        {
            char c = s[i];
            if (c == '(')
            {
                for (int depth = 0; i < s.Length; i++)
                {
                    if (s[i] == '\\')
                    {
                        i++;
                    }
                    else if (s[i] == '(')
                    {
                        depth++;
                    }
                    else if (s[i] == ')' && --depth == 0)
                    {
                        return i + 1;
                    }
                }
                return s.Length;
            }
            if (c == '<' && i + 1 < s.Length && s[i + 1] == '<')
            {
                return GroupEnd(s, i + 2, ">>");
            }
            if (c == '<')
            {
                int end = s.IndexOf('>', i);
                return end < 0 ? s.Length : end + 1;
            }
            if (c == '[')
            {
                return GroupEnd(s, i + 1, "]");
            }
            int j = i + 1;
            while (j < s.Length && !IsSpace(s[j]) && "()<>[]{}/%".IndexOf(s[j]) < 0)
            {
                j++;
            }
            return j;
        }

        private static int GroupEnd(string s, int i, string close)
        {
            for (i = SkipSpace(s, i); i < s.Length; i = SkipSpace(s, TokenEnd(s, i)))
            {
                if (string.CompareOrdinal(s, i, close, 0, close.Length) == 0)
                {
                    return i + close.Length;
                }
            }
            return s.Length;
        }
    }
}
