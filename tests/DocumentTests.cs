/*
 * Runs classSQL's document storage against the live database named in appsettings.json: forms with
 * a typed note, product drawings by index, and sketches per request. Each test clears or adds its
 * own rows, stores through classSQL, then checks the result either by exporting to temporary files
 * or by reading rows back with SqlTests.Db. Tests touching the same tables rely on the
 * assembly-wide setting that stops them running in parallel.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Drarivel.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// Settings are loaded for each test instance so classUser.AppOptions is filled before any
        /// database call.
        /// </summary>
        public DocumentTests() => Program.NacitajNastavenia();

        /// <summary>
        /// Gives the bytes of a blank PNG of the given size, so orientation can be checked after
        /// export.
        /// </summary>
        static byte[] Obrazok(int sirka, int vyska)
        {
            using (var bitmapa = new Bitmap(sirka, vyska))
            using (var ms = new MemoryStream())
            {
                bitmapa.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Only a random path in the temp folder; the export call creates the file.
        /// </summary>
        static string NovySubor() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        [Fact]
        public void FormIsStoredWithTheTypedNoteAndExportedByItsNameOrPartOfIt()
        {
            // The leading % also removes "stara-ziadost-o-cenu.docx", so rows left by earlier runs
            // cannot match the partial-name export below.
            SqlTests.Db("DELETE FROM tabformular WHERE NazovSuboru LIKE @p0", "%ziadost-o-cenu.docx");
            SqlTests.Db("INSERT INTO tabformular (NazovSuboru, DataSuboru) VALUES (@p0, @p1)", "stara-ziadost-o-cenu.docx", new byte[] { 1 });
            byte[] data = { 7, 8, 9 };
            // The test expects SaveFormToSQL to show a modal dialog asking for a note; this timer
            // ticks inside that dialog's message loop, types the note into its only TextBox and
            // presses its accept button.
            var casovac = new Timer { Interval = 200 };
            casovac.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault();
                // Until the dialog has opened, the tick does nothing and fires again 200 ms later.
                if (dialog == null) return;
                casovac.Stop();
                dialog.Controls.OfType<TextBox>().Single().Text = "pre zakaznika";
                dialog.AcceptButton.PerformClick();
            };
            casovac.Start();
            classSQL.SaveFormToSQL("ziadost-o-cenu.docx", data);
            casovac.Dispose();
            string subor = NovySubor(), stara = NovySubor();
            classSQL.ExportFormToHDD("ziadost-o-cenu.docx", subor);
            // "stara" matches only part of "stara-ziadost-o-cenu.docx", and the test expects that
            // row's single byte to be exported.
            classSQL.ExportFormToHDD("stara", stara);

            Assert.Equal("pre zakaznika", SqlTests.Db("SELECT PoznamkaFormulara FROM tabformular WHERE NazovSuboru = @p0", "ziadost-o-cenu.docx"));
            Assert.Equal(data, File.ReadAllBytes(subor));
            Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(stara));
            File.Delete(subor);
            File.Delete(stara);
        }

        [Fact]
        public void LowestIndexDrawingIsExportedAndOnlyAPortraitOneIsTurnedToJpeg()
        {
            SqlTests.Db("DELETE FROM tabvykres WHERE IDVyrobok IN (@p0, @p1)", 501, 502);
            // Product 501 gets a landscape drawing at index 2 and a portrait one at index 1;
            // exporting with index 0 must pick index 1, the 20×40 one.
            classSQL.SaveVykresToSQL(501, 2, Obrazok(30, 20));
            classSQL.SaveVykresToSQL(501, 1, Obrazok(20, 40));
            byte[] nasirku = Obrazok(30, 20);
            classSQL.SaveVykresToSQL(502, 1, nasirku);
            string otoceny = NovySubor(), nezmeneny = NovySubor();
            classSQL.ExportVykresToHDD(501, 0, otoceny);
            classSQL.ExportVykresToHDD(502, 0, nezmeneny);

            using (var obraz = Image.FromFile(otoceny))
            {
                Assert.Equal(ImageFormat.Jpeg, obraz.RawFormat);
                // The portrait 20×40 drawing comes out as a JPEG of 40×20, a quarter turn, while
                // the landscape one for 502 is written byte for byte.
                Assert.Equal(new Size(40, 20), obraz.Size);
            }
            Assert.Equal(nasirku, File.ReadAllBytes(nezmeneny));
            File.Delete(otoceny);
            File.Delete(nezmeneny);
        }

        [Fact]
        public void DrawingIsReadBackByItsId()
        {
            classSQL.SaveVykresToSQL(503, 1, Obrazok(11, 12));
            // The highest id right after the first save is taken as the 11×12 drawing's id, before
            // the second save adds another row.
            int id = System.Convert.ToInt32(SqlTests.Db("SELECT MAX(IDVykres) FROM tabvykres"));
            classSQL.SaveVykresToSQL(503, 2, Obrazok(13, 14));

            // Reading by that id must return the first image, not the later 13×14 one for the same
            // product.
            Assert.Equal(new Size(11, 12), classSQL.VykresZSQLDoPictureBox(id).Size);
        }

        [Fact]
        public void NewSketchReplacesTheOldAndNullRemovesIt()
        {
            classSQL.SaveNakresToSQL(601, new byte[] { 1 });
            // A second save for the same request replaces the first row instead of adding one;
            // COUNT(*) comes back as a long, hence 1L.
            classSQL.SaveNakresToSQL(601, new byte[] { 2 });

            Assert.Equal(1L, SqlTests.Db("SELECT COUNT(*) FROM tabziadankanakres WHERE IDZiadanka = @p0", 601));
            Assert.Equal(new byte[] { 2 }, SqlTests.Db("SELECT NakresData FROM tabziadankanakres WHERE IDZiadanka = @p0", 601));
            // Saving null removes the request's sketch row altogether.
            classSQL.SaveNakresToSQL(601, null);
            Assert.Equal(0L, SqlTests.Db("SELECT COUNT(*) FROM tabziadankanakres WHERE IDZiadanka = @p0", 601));
        }
    }
}
