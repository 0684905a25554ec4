/*
 * Runs the real Autotext form against a throwaway game folder, which the constructor creates and
 * makes current and which Dispose deletes after restoring the old directory. RaiseOnDropPanel
 * builds a file-drop event, creates a form, reads its private DropPanel through reflection and
 * invokes a drag handler on it. Drop writes the input text, raises the drop while a timer closes
 * any message box, then reads the Autotext.cs the form produced. The tests check the generated
 * lines, the removal of brace comments, where parsing stops, and which file names accept a drag.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Autotext.Tests
{
    /// <summary>
    /// Drives the form as the program builds it: raises the drag events on its DropPanel inside a
    /// temporary game folder, then reads the script it wrote.
    /// </summary>
    public class AutotextTests : IDisposable
    {
        /// <summary>
        /// Captured before the constructor changes directory, so Dispose can put it back.
        /// </summary>
        private readonly string startFolder = Directory.GetCurrentDirectory();
        /// <summary>
        /// A random name under the temp folder gives each test instance its own tree.
        /// </summary>
        private readonly string gameFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public AutotextTests()
        {
            Directory.CreateDirectory(Path.Combine(gameFolder, "game", "gameScripts", "UI"));
            // With this as the current directory, Drop finds the generated script inside
            // gameFolder.
            Directory.SetCurrentDirectory(gameFolder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(startFolder);
            // Recursive, so the input file and the generated script go with the folder.
            Directory.Delete(gameFolder, true);
        }

        private static DragEventArgs RaiseOnDropPanel(string handler, string file)
        {
            DragEventArgs e = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }),
                0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            using (Autotext form = new Autotext())
            {
                // DropPanel is private, and the handler is looked up on Control because
                // OnDragEnter and OnDragDrop are protected.
                object panel = typeof(Autotext).GetField("DropPanel", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(form);
                typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(panel, new object[] { e });
            }
            // Returned so callers can read the Effect the handler set.
            return e;
        }

        private string[] Drop(string autotext)
        {
            string file = Path.Combine(gameFolder, "autotext.txt");
            File.WriteAllText(file, autotext);
            // The drop may show a message box; its modal loop runs this timer, which closes it.
            using (Timer closeMessage = new Timer { Interval = 100, Enabled = true })
            {
                closeMessage.Tick += (sender, e) => Form.ActiveForm?.Close();
                RaiseOnDropPanel("OnDragDrop", file);
            }
            return File.ReadAllLines(Path.Combine(gameFolder, "game", "gameScripts", "UI", "Autotext.cs"));
        }

        [Fact]
        public void DropWritesTheScript()
        {
            // The brace block is dropped. <c1><f2> becomes color 1 and font 2. The apostrophe
            // becomes \' and the line break becomes \n. Entries with an empty or blank tag are not
            // written.
            string[] script = Drop(
                "{ Texts of the main menu.\n  [Old] [Unused] }\n" +
                "[<c1><f2>\"It's here\"] [Greet]\n" +
                "[Two\nlines] [Multi]\n" +
                "[No tag] []\n" +
                "[Blank tag] [ ]\n");

            Assert.Equal(new[]
            {
                "$Autotext = new ScriptObject() { canSave = false; };",
                "$Autotext.Greet = new ScriptObject(AutotextGreet) {",
                "\t color = 1;",
                "\t font = 2;",
                "\t text = \"It\\'s here\";",
                "\t canSave = false;",
                "};",
                "$Autotext.Multi = new ScriptObject(AutotextMulti) {",
                "\t text = \"Two\\nlines\";",
                "\t canSave = false;",
                "};",
            }, script);
        }

        [Theory]
        [InlineData("autotext.txt", DragDropEffects.Copy)]
        [InlineData("autotext.TXT", DragDropEffects.None)]
        public void DragEnterOffersCopyOnlyForTxt(string file, DragDropEffects effect)
        {
            // Only the lowercase .txt name gets Copy; "autotext.TXT" gets None.
            Assert.Equal(effect, RaiseOnDropPanel("OnDragEnter", file).Effect);
        }

        private static readonly string[] KeptScript =
        {
            "$Autotext = new ScriptObject() { canSave = false; };",
            "$Autotext.Kept = new ScriptObject(AutotextKept) {",
            "\t text = \"Kept\";",
            "\t canSave = false;",
            "};",
        };

        /// <summary>
        /// Nested and unclosed braces are removed. A stray closing brace discards everything before
        /// it.
        /// </summary>
        [Theory]
        [InlineData("{ { [Gone] [Inner] } [Gone] [Middle] } [Kept] [Kept]")]
        [InlineData("[Kept] [Kept] { [Gone] [Open]")]
        [InlineData("[Gone] [Start] } [Kept] [Kept]")]
        [InlineData("[Kept] [Kept] { { [Gone] [Open]")]
        public void CommentsAreCutOut(string autotext)
        {
            Assert.Equal(KeptScript, Drop(autotext));
        }

        /// <summary>
        /// A bracket without a partner ends the entries, but pairs before it are still written.
        /// </summary>
        [Theory]
        [InlineData("[Kept] [Kept] [Lone]")]
        [InlineData("[Kept] [Kept] [Open")]
        [InlineData("[Kept] [Kept] [Text] [Open")]
        public void EntriesEndAtAnUnpairedBracket(string autotext)
        {
            Assert.Equal(KeptScript, Drop(autotext));
        }
    }
}
