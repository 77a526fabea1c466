// Stand-in for Syncfusion's PDF and Windows Forms packages, which no registry here serves.
// frmNacenovanie.cs only names these namespaces in its usings and uses none of their members.
namespace Syncfusion.Pdf { }
namespace Syncfusion.Pdf.Grid { }
namespace Syncfusion.Pdf.Graphics { }
namespace Syncfusion.Pdf.Parsing { }
namespace Syncfusion.Windows.Forms { }
