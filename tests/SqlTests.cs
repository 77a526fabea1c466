/*
 * Checks each overload of classSQL.SQL against a live MariaDB, using its seq_1_to_N sequence
 * tables as row sources: DataTable results capped at classUser.LimitSqlPrikazu, a paged read with
 * its total, single-value text and blob reads, commands and inserts that return the new id, and
 * the guard that stops every query while the window is minimized or the computer sleeps. Db is the
 * tests' own direct path to the database for setup and checks, apart from classSQL. The assembly
 * attribute turns off parallel runs because the tests share tables and classUser's static fields.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Drarivel.Tests
{
    public class SqlTests
    {
        public SqlTests() => Program.NacitajNastavenia();

        /// <summary>
        /// Runs a test's own setup or check with its values as parameters @p0, @p1, ... and gives
        /// back the first column of the first row.
        /// </summary>
        internal static object Db(string sql, params object[] hodnoty)
        {
            var o = classUser.AppOptions;
            // Builds its connection from the same AppOptions as the program, and each call opens
            // and disposes its own connection and command.
            using (var spojenie = new MySqlConnection($"server={o.Host};database={o.Database};user={o.LoginName};password={o.Password}"))
            using (var prikaz = new MySqlCommand(sql, spojenie))
            {
                // Value i is bound as @p{i}, so Db("... IN (@p0, @p1)", 501, 502) binds 501 to @p0
                // and 502 to @p1.
                for (int i = 0; i < hodnoty.Length; i++)
                    prikaz.Parameters.AddWithValue("@p" + i, hodnoty[i]);
                spojenie.Open();
                // ExecuteScalar gives null when no row comes back and DBNull for a NULL value;
                // COUNT(*) arrives as a long.
                return prikaz.ExecuteScalar();
            }
        }

        [Fact]
        public void StartLoadsSettingsAndSelectIsCappedAtTheirLimit()
        {
            classSQL.SQL("SELECT seq FROM seq_1_to_2000", out DataTable dt);

            // The limit comes from appsettings.json, where the test expects 1000, so a plain
            // SELECT of 2000 rows returns only 1000.
            Assert.Equal(1000, classUser.LimitSqlPrikazu);
            Assert.Equal(classUser.LimitSqlPrikazu, dt.Rows.Count);
        }

        [Fact]
        public void SelectKeepsItsOwnLimitAndIsCappedWhenEndingInSemicolon()
        {
            classSQL.SQL("SELECT seq FROM seq_1_to_2000 LIMIT 1500", out DataTable vlastny);
            // A query's own LIMIT of 1500 is kept, while a SELECT ending in a semicolon is still
            // cut to 1000.
            classSQL.SQL("SELECT seq FROM seq_1_to_2000;", out DataTable sBodkociarkou);

            Assert.Equal(1500, vlastny.Rows.Count);
            Assert.Equal(1000, sBodkociarkou.Rows.Count);
        }

        [Fact]
        public void PageGivesItsRowsAndTheTotal()
        {
            // Offset 10 and count 5 over the ordered rows 1–50 give rows 11–15, and the total
            // field reports all 50 matching rows.
            classSQL.SQL("SELECT seq FROM seq_1_to_50 ORDER BY seq", 10, 5, out DataTable dt);

            Assert.Equal(new[] { 11, 12, 13, 14, 15 }, dt.Rows.Cast<DataRow>().Select(r => System.Convert.ToInt32(r[0])));
            Assert.Equal(50, classSQL.intCelkovyPocetZazanmov);
        }

        [Fact]
        public void TextAndBlobNeedExactlyOneRow()
        {
            classSQL.SQL("SELECT 'abc'", out string jeden);
            classSQL.SQL("SELECT seq FROM seq_1_to_2", out string dva);
            classSQL.SQL("SELECT seq FROM seq_1_to_2 WHERE seq > 5", out string ziadny);
            classSQL.SQL("SELECT UNHEX('0102')", out byte[] blob);
            // A text or blob result is kept only for exactly one row: two rows or none give "" for
            // text, and two rows give null for a blob.
            classSQL.SQL("SELECT UNHEX('0102') FROM seq_1_to_2", out byte[] blobDva);

            Assert.Equal("abc", jeden);
            Assert.Equal("", dva);
            Assert.Equal("", ziadny);
            Assert.Equal(new byte[] { 1, 2 }, blob);
            Assert.Null(blobDva);
        }

        [Fact]
        public void CommandRunsOnceAndInsertGivesItsNewId()
        {
            Db("DELETE FROM tabziadankanakres WHERE IDZiadanka = @p0", 901);

            classSQL.SQL("INSERT INTO tabziadankanakres (IDZiadanka) VALUES (901)");
            // The overload without an out value just runs the command; the int overload returns
            // the new row's id.
            classSQL.SQL("INSERT INTO tabvykres (IDVyrobok, IndexVykresu) VALUES (901, 1)", out int id);

            Assert.Equal(1L, Db("SELECT COUNT(*) FROM tabziadankanakres WHERE IDZiadanka = @p0", 901));
            Assert.Equal(Db("SELECT MAX(IDVykres) FROM tabvykres"), id);
        }

        [Fact]
        public void NothingRunsWhileMinimizedOrAsleep()
        {
            // The row count taken first shows afterwards that neither blocked insert was written.
            long pred = (long)Db("SELECT COUNT(*) FROM tabvykres");
            try
            {
                // Set directly, as the program's Resize handler would on minimizing.
                classUser.mainWindowState = FormWindowState.Minimized;
                classSQL.SQL("SELECT 1", out DataTable dt);
                classSQL.SQL("SELECT 'abc'", out string text);
                classSQL.SQL("INSERT INTO tabvykres (IDVyrobok) VALUES (902)", out int id);
                // The window goes back to Normal so only the sleep flag blocks the next two calls.
                classUser.mainWindowState = FormWindowState.Normal;
                classUser.boolComputerAsleep = true;
                classSQL.SQL("SELECT UNHEX('01')", out byte[] blob);
                classSQL.SQL("INSERT INTO tabvykres (IDVyrobok) VALUES (902)");

                Assert.Null(dt);
                Assert.Equal("", text);
                Assert.Equal(0, id);
                Assert.Null(blob);
                Assert.Equal(pred, Db("SELECT COUNT(*) FROM tabvykres"));
            }
            finally
            {
                // Resetting the static flags in finally lets later tests query the database even
                // if an assertion here failed.
                classUser.mainWindowState = FormWindowState.Normal;
                classUser.boolComputerAsleep = false;
            }
        }
    }
}
