// Stand-in for the maker's own tool library, which is served nowhere.
// frmNacenovanie.cs only names these in its usings and uses none of their members.
namespace MyTools
{
    static class MyConnectorTools { }
}
namespace MyTools_Tlaceny_dokument { }
