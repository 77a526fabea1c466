/*
 * Declares, as a nested partial class of the form, a value holder whose state is almost entirely
 * decimal properties, plus a few string and boolean members. Every property except
 * DataIsLoadedFromDB has a private setter, so only members of this class, in any of its partial
 * declarations, can change those values; the form and other callers can only read them. The two
 * public bool fields and DataIsLoadedFromDB are the only members that outside code can write.
 */
using System.Management;
using System.Windows.Forms;
using MySqlConnector;
using MyTools;
using MyTools_Tlaceny_dokument;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using Newtonsoft.Json;
using Syncfusion.Pdf.Parsing;
using Syncfusion.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using static MyTools.MyConnectorTools;
using System.Data.SqlTypes;
using Microsoft.Extensions.Configuration;

namespace Drarivel
{
    public partial class frmNacenovanie : Form
    {
        public partial class ObjectVyhodnocovanie
        {
            /// <summary>
            /// Private integers, visible only inside this class; like the other numeric members
            /// they start at 0 until assigned.
            /// </summary>
            private int IdVyhodnotenie;
            private int IdNacenovanieVyhodnocovanie;
            /// <summary>
            /// Public fields, both starting false, that any holder of an instance can flip
            /// directly, without going through a property.
            /// </summary>
            public bool bEnableSQLUpdate = false;
            public bool bEnableRefresh = false;

            /// <summary>
            /// Nastavovanie group: one decimal per operation, from Rezanie through 3Dmeranie; each
            /// starts at 0m until this class assigns it.
            /// </summary>
            public decimal VyhodnocovanieNastavovanieRezanie { get; private set; }
            public decimal VyhodnocovanieNastavovanieKlasika { get; private set; }
            public decimal VyhodnocovanieNastavovanieBrusenieBuldog { get; private set; }
            public decimal VyhodnocovanieNastavovanieLapovanie { get; private set; }
            public decimal VyhodnocovanieNastavovanieKontrola { get; private set; }
            public decimal VyhodnocovanieNastavovanieBalenie { get; private set; }
            public decimal VyhodnocovanieNastavovanieCNCsustruh { get; private set; }
            public decimal VyhodnocovanieNastavovanieCNCfreza3osi { get; private set; }
            public decimal VyhodnocovanieNastavovanieCNCsustruhSPU40 { get; private set; }
            public decimal VyhodnocovanieNastavovanie3Dmeranie { get; private set; }

            /// <summary>
            /// Vyroba group repeats the ten operations of the Nastavovanie group, in the same
            /// order, so the two sets pair up one to one.
            /// </summary>
            public decimal VyhodnocovanieVyrobaRezanie { get; private set; }
            public decimal VyhodnocovanieVyrobaKlasika { get; private set; }
            public decimal VyhodnocovanieVyrobaBrusenieBuldog { get; private set; }
            public decimal VyhodnocovanieVyrobaLapovanie { get; private set; }
            public decimal VyhodnocovanieVyrobaKontrola { get; private set; }
            public decimal VyhodnocovanieVyrobaBalenie { get; private set; }
            public decimal VyhodnocovanieVyrobaCNCsustruh { get; private set; }
            public decimal VyhodnocovanieVyrobaCNCfreza3osi { get; private set; }
            public decimal VyhodnocovanieVyrobaCNCsustruhSPU40 { get; private set; }
            public decimal VyhodnocovanieVyroba3Dmeranie { get; private set; }

            /// <summary>
            /// VyhodnocovanieOstatneNakladyCena and VyhodnocovanieOstatneNakladyPocet are separate
            /// values, alongside a distinct VyhodnocovanieCenaOstatneNaklady further down.
            /// </summary>
            public decimal VyhodnocovanieRezia { get; private set; }
            public decimal VyhodnocovanieOstatneNakladyCena { get; private set; }
            public decimal VyhodnocovanieOstatneNakladyPocet { get; private set; }
            

            public decimal VyhodnocovaniePocetKusovDoVyroby { get; private set; }

            /// <summary>
            /// Same Nastavovanie/Vyroba pairing as above, for NovaPolozka and for the three
            /// operations that follow.
            /// </summary>
            public decimal VyhodnocovanieNastavovanieNovaPolozka { get; private set; }
            public decimal VyhodnocovanieVyrobaNovaPolozka { get; private set; }

            public decimal VyhodnocovanieNastavovanieCNCbrusenie { get; private set; }
            public decimal VyhodnocovanieNastavovanieCNCfreza5osi { get; private set; }
            public decimal VyhodnocovanieNastavovanieProgramovanie { get; private set; }

            public decimal VyhodnocovanieVyrobaCNCbrusenie { get; private set; }
            public decimal VyhodnocovanieVyrobaCNCfreza5osi { get; private set; }
            public decimal VyhodnocovanieVyrobaProgramovanie { get; private set; }

            public decimal VyhodnocovanieCenaMaterial { get; private set; }
            public decimal VyhodnocovanieCenaImpregnaciaPraca { get; private set; }
            public decimal VyhodnocovanieCenaImpregnaciaMaterial { get; private set; }

            /// <summary>
            /// Unlike FormDataLoadedAndReady, this flag has a public setter, so code outside the
            /// class may set or clear it.
            /// </summary>
            public bool DataIsLoadedFromDB { get; set; }

            public decimal VyhodnocovanieCenaZaKus { get; private set; }
            public decimal VyhodnocovanieCenaOstatneNaklady { get; private set; }
            /// <summary>
            /// String members default to null, not an empty string, so readers must expect null
            /// until this class assigns them.
            /// </summary>
            public string NazovNovejPolozky { get; private set; }
            public bool FormDataLoadedAndReady { get; private set; }
            /// <summary>
            /// Price and profit results are held as strings rather than decimals.
            /// </summary>
            public string NacenenaCena { get; private set; }
            public string NacenenyZisk { get; private set; }
            public string VyhodnotenaCena { get; private set; }
            public string VyhodnotenyZisk { get; private set; }
        }
    }
}
