/*
 * Handles the program's database access through MySqlConnector, building each connection string
 * from classUser.AppOptions. The blob helpers each open their own short-lived connection, insert
 * or read one form, drawing or sketch, and write what they read to disk, rotating tall drawings
 * first. The SQL overloads share one pattern: skip while the main window is minimized or the
 * computer asleep, open a fresh connection, let MariaDBCommand cap and count the query, fill a
 * table from the shared adapter, then close. All state is static, so each call overwrites the
 * connection, adapter and results left by the previous call.
 */
using MySqlConnector;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Drarivel
{
    internal class classSQL
    {
        /// <summary>
        /// The blob helpers rebuild MyConnection and MyCommand on every call, and myData holds the
        /// last reader they opened.
        /// </summary>
        static MySqlConnection MyConnection;
        static MySqlCommand MyCommand;
        public static MySqlDataReader myData;

        /// <summary>
        /// Used only by the SQL overloads: ConnectMariaDB replaces the connection, MariaDBCommand
        /// replaces the adapter and command builder, and each overload refills ReturnDataTable.
        /// </summary>
        static MySqlConnection MariaDBConnection;
        static DataTable ReturnDataTable;
        static MySqlDataAdapter MariaDBdataAdapter;
        static MySqlCommandBuilder MariaDBCommandBuilder;
        static int MariaDBLastIndex;
        /// <summary>
        /// intCelkovyPocetZazanmov is the row count that MariaDBCommand sets when counting is on,
        /// and the string and byte[] overloads test it for exactly one row.
        /// </summary>
        public static int intPocetNaStranu, intCelkovyPocetZazanmov;

        /// <summary>
        /// If no form matches, Read returns false and reading myData[1] throws before any file is
        /// created.
        /// </summary>
        public static void ExportFormToHDD(string _nazov, string _filepath)
        {
            MyConnection = new MySqlConnection($"server={classUser.AppOptions.Host};database={classUser.AppOptions.Database}; User={classUser.AppOptions.LoginName};Password={classUser.AppOptions.Password};;");
            // The name is matched with LIKE and wildcards on both sides, so more than one form can
            // match; a form with exactly that name comes first, and only the first row is read.
            MyCommand = new MySqlCommand("SELECT `DataSuboru`,(LENGTH (`DataSuboru`)) AS `size` FROM `tabformular` WHERE `NazovSuboru` LIKE CONCAT('%', @nazov, '%') ORDER BY `NazovSuboru` = @nazov DESC;", MyConnection);
            MyCommand.Parameters.AddWithValue("@nazov", _nazov);
            MyConnection.Open();
            try
            {
                myData = MyCommand.ExecuteReader();
                myData.Read();
                // The size column gives the blob's length, so rawData is an exact copy of the
                // stored bytes.
                int size = Convert.ToInt32(myData[1]);
                byte[] rawData = new byte[size];
                Array.Copy((byte[])myData[0], rawData, size);
                //zapis prepisu do pevneho disku
                using (FileStream file = new FileStream(_filepath, FileMode.CreateNew, FileAccess.Write))
                {
                    // The stream is opened with CreateNew, so an existing file at _filepath makes
                    // the call throw instead of being overwritten.
                    file.Write(rawData, 0, rawData.Length);
                }
            }
            finally
            {
                MyConnection.Close();
            }
        }

        /// <summary>
        /// Typed parameters send the product id, the index and the bytes as a MediumBlob. Each call
        /// inserts one new row.
        /// </summary>
        public static void SaveVykresToSQL(int _IDVyrobok, int _IndexVykresu, byte[] _VykresData)
        {
            MyConnection = new MySqlConnection($"server={classUser.AppOptions.Host};database={classUser.AppOptions.Database}; User={classUser.AppOptions.LoginName};Password={classUser.AppOptions.Password};;");
            MyCommand = new MySqlCommand("INSERT INTO `drarivel`.`tabvykres` (IDVyrobok,IndexVykresu,VykresData) VALUES(@IDVyrobok,@IndexVykresu,@VykresData)", MyConnection);
            MyCommand.Parameters.Add("@IDVyrobok", MySqlDbType.Int32);
            MyCommand.Parameters.Add("@IndexVykresu", MySqlDbType.Int32);
            MyCommand.Parameters.Add("@VykresData", MySqlDbType.MediumBlob);
            MyCommand.Parameters["@IDVyrobok"].Value = _IDVyrobok;
            MyCommand.Parameters["@IndexVykresu"].Value = _IndexVykresu;
            MyCommand.Parameters["@VykresData"].Value = _VykresData;
            MyConnection.Open();
            try
            {
                MyCommand.ExecuteNonQuery();
            }
            finally
            {
                MyConnection.Close();
            }
        }

        public static void ExportVykresToHDD(int _IDVyrobok, int _indexVykresu, string _filepath)
        {
            MyConnection = new MySqlConnection($"server={classUser.AppOptions.Host};database={classUser.AppOptions.Database}; User={classUser.AppOptions.LoginName};Password={classUser.AppOptions.Password};;");
            // The row picked is the one with the lowest IndexVykresu stored for the product. If
            // indexes 2 and 5 are stored, index 2 is exported.
            MyCommand = new MySqlCommand("SELECT `VykresData`,(LENGTH (`VykresData`)) AS `size` FROM `tabvykres` WHERE `IDVyrobok` = " + _IDVyrobok.ToString() + " AND `IndexVykresu`= (SELECT min(`IndexVykresu`) FROM `tabvykres` WHERE `IDVyrobok` = " + _IDVyrobok.ToString() + ");", MyConnection);
            MyConnection.Open();
            try
            {
                myData = MyCommand.ExecuteReader();
                myData.Read();
                int size = Convert.ToInt32(myData[1]);
                byte[] rawData = new byte[size];
                Array.Copy((byte[])myData[0], rawData, size);
                //zapis vykresu do pevneho disku
                RotateImage(ref rawData); //funkcia Otoci obrazok ak je na výšku
                using (FileStream file = new FileStream(_filepath, FileMode.CreateNew, FileAccess.Write))
                {
                    file.Write(rawData, 0, rawData.Length);
                }
            }
            finally
            {
                MyConnection.Close();
            }
        }

        /// <summary>
        /// Decodes the bytes as an image, and data that is not an image makes FromStream throw. A
        /// portrait image is turned 90 degrees clockwise, re-encoded as JPEG and swapped in through
        /// ref. Landscape and square images keep their original bytes and format.
        /// </summary>
        public static void RotateImage(ref byte[] _filedata)
        {
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(_filedata)))
            {
                if (image.Height > image.Width) //ak obrázok je NA výšku
                {
                    image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone); //rotuj o 90 stupnov
                    MemoryStream ms = new MemoryStream();
                    image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    _filedata = ms.ToArray();
                }
            }
        }
        public static void SaveFormToSQL(string _meno, byte[] _FormularData)
        {
            MyConnection = new MySqlConnection($"server={classUser.AppOptions.Host};database={classUser.AppOptions.Database}; User={classUser.AppOptions.LoginName};Password={classUser.AppOptions.Password};;");
            // The modal box blocks until the user answers. A cancelled box gives an empty string,
            // which is stored as the note.
            string inputContent = Microsoft.VisualBasic.Interaction.InputBox(null, "Zadaj poznámku k formuláru:");//(string Prompt = null, string Title = null)
            MyCommand = new MySqlCommand("INSERT INTO `drarivel`.`tabformular` (NazovSuboru,DataSuboru,PoznamkaFormulara) VALUES(@NazovSuboru,@DataSuboru,@PoznamkaFormulara)", MyConnection);
            _ = MyCommand.Parameters.Add("@NazovSuboru", MySqlDbType.String);
            _ = MyCommand.Parameters.Add("@DataSuboru", MySqlDbType.MediumBlob);
            _ = MyCommand.Parameters.Add("@PoznamkaFormulara", MySqlDbType.String);
            MyCommand.Parameters["@NazovSuboru"].Value = _meno;
            MyCommand.Parameters["@DataSuboru"].Value = _FormularData;
            MyCommand.Parameters["@PoznamkaFormulara"].Value = inputContent;

            MyConnection.Open();
            try
            {
                MyCommand.ExecuteNonQuery();
            }
            finally
            {
                MyConnection.Close();
            }
        }
        public static System.Drawing.Image VykresZSQLDoPictureBox(int _IDVykresu)
        {
            string sql = "SELECT `VykresData` FROM `tabvykres` WHERE `IDVykres` = " + _IDVykresu.ToString() + ";";
            SQL(sql, out DataTable dt);
            // Only the first row is used; if no drawing has this ID, Rows[0] throws. While minimized
            // or asleep no query runs and null is returned.
            return dt == null ? null : System.Drawing.Image.FromStream(new MemoryStream((byte[])dt.Rows[0]["VykresData"]));
        }

        /// <summary>
        /// Replaces a request's sketch. The DELETE runs first through SQL on its own connection.
        /// The insert runs only when data is given, so passing null just removes the old sketch.
        /// While minimized or asleep, SQL skips the DELETE but the insert still runs.
        /// </summary>
        public static void SaveNakresToSQL(int _IDZiadanka, byte[] _NakresData)
        {
            MyConnection = new MySqlConnection($"server={classUser.AppOptions.Host};database={classUser.AppOptions.Database}; User={classUser.AppOptions.LoginName};Password={classUser.AppOptions.Password};;");
            SQL("DELETE FROM `drarivel`.`tabziadankanakres` WHERE `IDZiadanka` = " + _IDZiadanka.ToString());
            MyCommand = new MySqlCommand("INSERT INTO `drarivel`.`tabziadankanakres` (`IDZiadanka`, `NakresData`) VALUES(@IDZiadanka, @NakresData)", MyConnection);
            MyCommand.Parameters.Add("@IDZiadanka", MySqlDbType.Int32);
            MyCommand.Parameters.Add("@NakresData", MySqlDbType.MediumBlob);
            MyCommand.Parameters["@IDZiadanka"].Value = _IDZiadanka;
            MyCommand.Parameters["@NakresData"].Value = _NakresData;
            MyConnection.Open();
            try
            {
                if (_NakresData != null) //ak some vlozil naksres, nie som vymazal nakres
                {
                    _ = MyCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                MyConnection.Close();
            }
        }

        /// <summary>
        /// Closes any previous connection and opens a new one with pooling off and a 3000-second
        /// default command timeout. On failure the user can choose Yes to retry once. The retry
        /// builds the same connection string, so it succeeds only if the server is reachable by
        /// then. No, or a second failure, ends the process.
        /// </summary>
        static void ConnectMariaDB()
        {
            if (MariaDBConnection != null)
                MariaDBConnection.Close();

            string connS = string.Format("server={0}; database={1}; user id={2}; password={3}; pooling={4}; default command timeout={5};",
                                                      classUser.AppOptions.Host, classUser.AppOptions.Database, classUser.AppOptions.LoginName, classUser.AppOptions.Password, false, "3000");
            try
            {
                MariaDBConnection = new MySqlConnection(connS);
                MariaDBConnection.Open();
            }
            catch (MySqlException ex)
            {
                if (MessageBox.Show("Chyba pripojenia na server: " + ex.Message + Environment.NewLine + Environment.NewLine + "Po stačení tlačidla Yes, sa program skúsi zistiť IP adresu servera MariaDB!" + Environment.NewLine + "Tlačidlo No ukončí program DRARIVEL", "MariaDB server nedostupný!",
                                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    connS = string.Format("server={0}; database={1}; user id={2}; password={3}; pooling={4}; default command timeout={5};",
                                                      classUser.AppOptions.Host, classUser.AppOptions.Database, classUser.AppOptions.LoginName, classUser.AppOptions.Password, false, "3000");
                    try
                    {
                        MariaDBConnection = new MySqlConnection(connS);
                        MariaDBConnection.Open();
                    }
                    catch (MySqlException ex2)
                    {
                        _ = MessageBox.Show("Chyba pripojenia na server MariaDB: " + ex2.Message + Environment.NewLine + Environment.NewLine + "Program Drarivel bude ukončený! ");
                        Environment.Exit(0);
                    }
                }
                else
                    Environment.Exit(0);
            }
        }

        static void DisConnectMariaDB()
        {
            // Relies on ConnectMariaDB having set a connection, because the process exits when no
            // connection can be made.
            MariaDBConnection.Close();
        }

        static void MariaDBCommand(string command, bool zistiPocet)
        {
            // A SELECT with no LIMIT anywhere in its text gets LIMIT classUser.LimitSqlPrikazu,
            // which replaces a trailing semicolon. With a limit of 500, "SELECT * FROM t;" becomes
            // "SELECT * FROM t LIMIT 500;". The check reads the first six characters, so a shorter
            // command throws, and any column or value containing LIMIT leaves the query uncapped.
            if (command.Substring(0, 6).ToUpper() == "SELECT")
                if (!command.ToUpper().Contains("LIMIT"))
                {
                    if (command.EndsWith(";"))
                        command = command.Remove(command.Length - 1, 1) + " LIMIT " + classUser.LimitSqlPrikazu + ";";
                    else
                        command = command + " LIMIT " + classUser.LimitSqlPrikazu + ";";
                }
            try
            {
                DataTable dt = new DataTable();
                MariaDBdataAdapter = new MySqlDataAdapter(command, MariaDBConnection);
                // Attaching the command builder lets the adapter generate insert, update and
                // delete commands for this SELECT.
                MariaDBCommandBuilder = new MySqlCommandBuilder(MariaDBdataAdapter);
                // The adapter is only built here; the command runs only when zistiPocet fills dt
                // to count the rows, so the callers run it a second time.
                if (zistiPocet)
                {
                    MariaDBdataAdapter.Fill(dt);
                    // This is the count of the whole capped result, taken before any paging the
                    // caller applies.
                    intCelkovyPocetZazanmov = dt.Rows.Count;
                }
            }
            catch (MySqlException ex)
            {
                // Errors are only shown here. The caller still fills from the same adapter
                // afterwards.
                _ = MessageBox.Show("MariaDB Chyba: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns every row of the capped query, or null while minimized or asleep.
        /// </summary>
        public static void SQL(string _cmd, out DataTable outDataTable)
        {
            if (classUser.mainWindowState != FormWindowState.Minimized && !classUser.boolComputerAsleep)
            {
                ConnectMariaDB();
                MariaDBCommand(_cmd, true);
                ReturnDataTable = new DataTable();
                _ = MariaDBdataAdapter.Fill(ReturnDataTable);
                outDataTable = ReturnDataTable;
                DisConnectMariaDB();
            }
            else
                outDataTable = null;
        }
        /// <summary>
        /// Paged variant: Fill skips _intStart records and keeps up to _intCount. Start 40 with
        /// count 20 returns rows 41 to 60 of the capped result, while intCelkovyPocetZazanmov still
        /// holds the full count.
        /// </summary>
        public static void SQL(string _cmd, int _intStart, int _intCount, out DataTable outDataTable)
        {
            if (classUser.mainWindowState != FormWindowState.Minimized && !classUser.boolComputerAsleep)
            {
                ConnectMariaDB();
                MariaDBCommand(_cmd, true);
                ReturnDataTable = new DataTable();
                _ = MariaDBdataAdapter.Fill(_intStart, _intCount, ReturnDataTable);
                outDataTable = ReturnDataTable;
                DisConnectMariaDB();
            }
            else
                outDataTable = null;
        }
        /// <summary>
        /// The statement itself runs during the counting Fill in MariaDBCommand. LAST_INSERT_ID is
        /// then read on the same connection, because its value is kept per connection. Returns 0
        /// when skipped or when the result is null.
        /// </summary>
        public static void SQL(string _cmd, out int outLastIndex)
        {
            if (classUser.mainWindowState != FormWindowState.Minimized && !classUser.boolComputerAsleep)
            {
                ConnectMariaDB();
                MariaDBCommand(_cmd, true);
                MySqlCommand lastIndexCommand = new MySqlCommand("SELECT LAST_INSERT_ID();", MariaDBConnection);
                if (lastIndexCommand.Connection.State != ConnectionState.Open)
                    lastIndexCommand.Connection.Open();
                var result = lastIndexCommand.ExecuteScalar();
                if (result != null)
                    MariaDBLastIndex = Convert.ToInt32(result);
                else
                    MariaDBLastIndex = 0;
                outLastIndex = MariaDBLastIndex;
                DisConnectMariaDB();
            }
            else
                outLastIndex = 0;
        }
        /// <summary>
        /// Returns the first column of the single row as text. Zero rows or more than one give an
        /// empty string, based on the count from MariaDBCommand.
        /// </summary>
        public static void SQL(string _cmd, out string outString)
        {
            if (classUser.mainWindowState != FormWindowState.Minimized && !classUser.boolComputerAsleep)
            {
                ConnectMariaDB();
                MariaDBCommand(_cmd, true);
                ReturnDataTable = new DataTable();
                _ = MariaDBdataAdapter.Fill(ReturnDataTable);
                if (intCelkovyPocetZazanmov != 1)
                    outString = "";
                else
                    outString = ReturnDataTable.Rows[0][0].ToString();
                DisConnectMariaDB();
            }
            else
                outString = "";
        }
        /// <summary>
        /// The statement's only run is the counting Fill inside MariaDBCommand, which is why
        /// counting stays on here.
        /// </summary>
        public static void SQL(string _cmd)
        {
            if (classUser.mainWindowState != FormWindowState.Minimized && !classUser.boolComputerAsleep)
            {
                ConnectMariaDB();
                MariaDBCommand(_cmd, true);
                DisConnectMariaDB();
            }
        }
        /// <summary>
        /// With zistiPocet false the command runs once, in this Fill, and intCelkovyPocetZazanmov
        /// keeps its previous value.
        /// </summary>
        public static void SQL(string _cmd, bool zistiPocet, int _intStart, int _intCount, out DataTable outDataTable)
        {
            if (classUser.mainWindowState != FormWindowState.Minimized && !classUser.boolComputerAsleep)
            {
                ConnectMariaDB();
                MariaDBCommand(_cmd, zistiPocet);
                ReturnDataTable = new DataTable();
                _ = MariaDBdataAdapter.Fill(_intStart, _intCount, ReturnDataTable);
                outDataTable = ReturnDataTable;
                DisConnectMariaDB();
            }
            else
                outDataTable = null;
        }
        /// <summary>
        /// Returns the first column's bytes when exactly one row comes back, otherwise null. A
        /// DBNull cell makes the cast throw.
        /// </summary>
        public static void SQL(string _cmd, out byte[] filedata)
        {
            if (classUser.mainWindowState != FormWindowState.Minimized && !classUser.boolComputerAsleep)
            {
                ConnectMariaDB();
                MariaDBCommand(_cmd, true);
                ReturnDataTable = new DataTable();
                _ = MariaDBdataAdapter.Fill(ReturnDataTable);
                if (intCelkovyPocetZazanmov != 1)
                    filedata = null;
                else
                    filedata = (byte[])ReturnDataTable.Rows[0][0];
                DisConnectMariaDB();
            }
            else
                filedata = null;
        }
    }
}
