/*
 * Holds program-wide static state: the window state and sleep flag that make the classSQL.SQL
 * overloads skip queries, the LIMIT value added to SELECTs, user fields and the connection
 * options.
 */
using System.Windows.Forms;

namespace Drarivel
{
    class classUser
    {
        public static FormWindowState mainWindowState = FormWindowState.Normal;
        public static bool boolComputerAsleep = false;
        public static bool boolEnableRowEnter = true;

        public static int ID, Tab, IndexZmatkovitost, IndexExpedicia, IndexDopyt, IndexVyrobok, IndexVydajMat, IndexRV, IndexChat, IndexNacenovanie, IndexPoziadavka, LimitSqlPrikazu, IndexZoznamVyrobkov;
        public static string Titul, Meno, Priezvisko, Zaradenie, strLastSelect;


        public static AppOptions AppOptions { get; set; }
    }
}
