/*
 * Greedily word-wraps text into lines of at most maxChars characters, keeps the source's own line
 * breaks and blank lines, and splits any word longer than the limit into fixed-size pieces.
 */
using System.Windows.Forms;

namespace Snooker_Manager_POS.Logic;

public static class TextWrapper
{
    public static List<string> WrapText(string text, int maxChars)
    {
        var lines = new List<string>();
        // Null or empty input yields an empty list rather than one blank line.
        if (string.IsNullOrEmpty(text))
        {
            return lines;
        }

        // Split by line breaks first
        var sourceLines = text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

        foreach (var sourceLine in sourceLines)
        {
            // A whitespace-only source line becomes one empty output line, so paragraph gaps
            // survive.
            if (string.IsNullOrWhiteSpace(sourceLine))
            {
                lines.Add("");
                continue;
            }

            // Runs of spaces collapse because empty entries are dropped; tabs are not separators.
            var words = sourceLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var currentLine = new System.Text.StringBuilder();

            foreach (var word in words)
            {
                if (word.Length > maxChars)
                {
                    // If the word itself is longer than maxChars, force break it
                    if (currentLine.Length > 0)
                    {
                        lines.Add(currentLine.ToString().TrimEnd());
                        currentLine.Clear();
                    }
                    var w = word;
                    // With maxChars 5, a 12-character word emits two 5-character lines, and its
                    // 2-character tail starts the current line so later words can join it.
                    while (w.Length > maxChars)
                    {
                        lines.Add(w.Substring(0, maxChars));
                        w = w.Substring(maxChars);
                    }
                    currentLine.Append(w);
                }
                else if (currentLine.Length + word.Length + (currentLine.Length > 0 ? 1 : 0) > maxChars)
                {
                    // The added 1 counts the joining space, so with maxChars 10, "hello" plus
                    // "world" needs 11 and starts a new line.
                    lines.Add(currentLine.ToString().TrimEnd());
                    currentLine.Clear();
                    currentLine.Append(word);
                }
                else
                {
                    if (currentLine.Length > 0)
                    {
                        currentLine.Append(" ");
                    }
                    currentLine.Append(word);
                }
            }

            if (currentLine.Length > 0)
            {
                lines.Add(currentLine.ToString().TrimEnd());
            }
        }

        return lines;
    }
}
