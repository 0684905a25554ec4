/*
 * Turns a dropped text file into a script of autotext objects. A drop on the panel reads the first
 * file and strips every brace-delimited span with RemoveComments. CollectEntries then parses the
 * rest into bracketed text and tag pairs, and WriteEntries writes them to
 * game\gameScripts\UI\Autotext.cs under the working directory before the application exits.
 * DragEnter gates the drop on a .txt extension, and each helper only takes the previous one's
 * result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace Autotext
{
    public partial class Autotext : Form
    {
        public Autotext()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One parsed text and tag pair. Fields start empty so WriteEntries can test Length to skip
        /// an unset color or font.
        /// </summary>
        class Entry
        {
            public string color = "";
            public string font = "";
            public string text = "";
            public string tag = "";
        }

        private void DropPanel_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is converted; any others are ignored.
            string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop);

            StreamReader sr = null;
            try
            {
                // A file that can't be opened shows a message and ends the drop without writing
                // anything.
                sr = new StreamReader(fileList[0]);
            }
            catch
            {
                MessageBox.Show("Couldn't load file. :( Bitch at Sam. [No, don't]");
                return;
            }

            string data = sr.ReadToEnd();
            sr.Close();

            // Braced spans are removed before parsing, so brackets inside them never become
            // entries.
            data = RemoveComments(data);

            List<Entry> entries = CollectEntries(data);
            WriteEntries(entries,
                Directory.GetCurrentDirectory() + "\\game\\gameScripts\\UI\\Autotext.cs");

            // One conversion per run; the form closes after writing.
            Application.Exit();
        }

        private void DropPanel_DragEnter(object sender, DragEventArgs e)
        {
            string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop);
            // The extension check is case-sensitive, so ".TXT" is refused; without Copy the panel
            // does not accept the drop.
            if (fileList != null && fileList.Length > 0 && Path.GetExtension(fileList[0]) == ".txt")
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private List<Entry> CollectEntries(string data)
        {
            List<Entry> entries = new List<Entry>();

            int curPos = 0;
            while (curPos < data.Length)
            {
                Entry entry = new Entry();
                // The +1 points past the "[" and turns a not-found -1 into 0, which is why 0 is
                // tested.
                int bracket = data.IndexOf("[", curPos)+1;
                if (bracket == 0)
                    break;
                int close_bracket = data.IndexOf("]", bracket);
                if (close_bracket == -1)
                    break;
                // Escaping lets the text sit inside a quoted script string: a line break becomes
                // the two characters \n, and "a" becomes \"a\".
                entry.text = data.Substring(bracket, close_bracket - bracket)
                    .Replace("\t", "")
                    .Replace("\r\n", "\\n")
                    .Replace("\n", "\\n")
                    .Replace("\"", "\\\"")
                    .Replace("'", "\\'");

                curPos = close_bracket;

                // The bracket after the text holds the tag; if it is missing, the pending text is
                // dropped and parsing stops.
                bracket = data.IndexOf("[", curPos) + 1;
                close_bracket = data.IndexOf("]", bracket);
                if (bracket == 0 || close_bracket == -1)
                    break;

                entry.tag = data.Substring(bracket, close_bracket - bracket)
                    .Replace("\t", "")
                    .Replace("\r\n", "");

                curPos = close_bracket;

                // check to see if color tag
                int color_tag = entry.text.IndexOf("<c");

                // Only the first "<c" tag is used. For example, "<c1 0 0>Hi" gives color "1 0 0"
                // and text "Hi"; font tags work the same way below.
                if (color_tag != -1 && entry.text.IndexOf(">", color_tag) != -1)
                {
                    close_bracket = entry.text.IndexOf(">", color_tag);
                    entry.color = entry.text.Substring(color_tag + 2, close_bracket - (color_tag + 2));
                    entry.text = entry.text.Substring(0, color_tag) +
                        entry.text.Substring(close_bracket + 1, entry.text.Length - (close_bracket + 1));
                }

                // check to see if font tag
                int font_tag = entry.text.IndexOf("<f");

                if (font_tag != -1 && entry.text.IndexOf(">", font_tag) != -1)
                {
                    close_bracket = entry.text.IndexOf(">", font_tag);
                    entry.font = entry.text.Substring(font_tag + 2, close_bracket - (font_tag + 2));
                    entry.text = entry.text.Substring(0, font_tag) +
                        entry.text.Substring(close_bracket + 1, entry.text.Length - (close_bracket + 1));
                }

                entry.text = entry.text.Trim();

                // remove quotes
                if (entry.text.StartsWith("\\") && entry.text.EndsWith("\""))
                {
                    // Text wrapped in quotes was escaped to \"Hi\" (6 chars), so Substring(2, 6-4)
                    // yields Hi.
                    entry.text = entry.text.Substring(2, entry.text.Length - 4);
                }

                entries.Add(entry);
            }

            return entries;
        }

        private void WriteEntries(List<Entry> list, string path)
        {
            // Any existing file at the path is overwritten.
            StreamWriter sw = new StreamWriter(path);

            // The header object is written even when there are no entries.
            sw.WriteLine("$Autotext = new ScriptObject() { canSave = false; };");

            for (int i = 0; i < list.Count; i++)
            {
                Entry entry = list[i];

                // Entries with a blank tag are skipped, since the tag names both the variable and
                // the object.
                if (entry.tag.Trim().Length > 0)
                {
                    sw.WriteLine("$Autotext." + entry.tag.Trim() + " = new ScriptObject(Autotext" + entry.tag.Trim() + ") {");
                    if (entry.color.Length > 0)
                    {
                        // Color and font are written exactly as given, without quotes.
                        sw.WriteLine("\t color = " + entry.color + ";");
                    }
                    if (entry.font.Length > 0)
                    {
                        sw.WriteLine("\t font = " + entry.font + ";");
                    }
                    sw.WriteLine("\t text = \"" + entry.text.Trim() + "\";");
                    sw.WriteLine("\t canSave = false;");
                    sw.WriteLine("};");
                }
            }

            sw.Close();
        }

        private string RemoveComments(string data)
        {
            // Holds pairs of indices: the position of a top-level "{" and the position just after
            // its matching "}".
            List<int> blockTags = new List<int>();

            int curPos = 0;
            int level = 0;
            while (curPos < data.Length)
            {
                int start_block = data.IndexOf("{", curPos);
                int end_block = data.IndexOf("}", curPos);

                if (end_block < start_block || start_block == -1)
                {
                    if (end_block > -1)
                    {
                        // A "}" before any span is recorded makes everything from the start of the
                        // data up to it a span.
                        if (blockTags.Count == 0)
                        {
                            blockTags.Add(0);
                            level = 1;
                        }
                        if (level == 1)
                        {
                            blockTags.Add(end_block+1);
                        }
                        level--;
                        curPos = end_block + 1;
                        continue;
                    }
                }

                // Reached with start_block at -1 only when neither brace remains, which ends the
                // scan.
                if ((start_block >= end_block && end_block != -1) || start_block <= -1)
                {
                    break;
                }

                // Only outermost braces are recorded; nested ones just change level.
                if (level == 0)
                {
                    blockTags.Add(start_block);
                }
                level++;
                curPos = start_block + 1;
            }

            // An odd count means the last span never closed, so it runs to the end of the data;
            // deeper than one, inner blocks were left open too and the user is told.
            if (blockTags.Count % 2 != 0)
            {
                if (level != 1)
                {
                    MessageBox.Show("Invalid block comment count.");
                }
                // add the rest of the data to the list
                blockTags.Add(data.Length);
            }

            // Pairs are cut from the back so earlier indices stay valid. For example,
            // "a{b}c{d{e}f}g" gives [1,4,5,12]; cutting 5..12 and then 1..4 leaves "acg".
            while (blockTags.Count > 0)
            {
                int endPoint = blockTags[blockTags.Count - 1];
                int startPoint = blockTags[blockTags.Count - 2];
                blockTags.RemoveRange(blockTags.Count - 2, 2);
                data = data.Substring(0, startPoint) + data.Substring(endPoint, data.Length - endPoint);
            }

            return data;
        }
    }
}
