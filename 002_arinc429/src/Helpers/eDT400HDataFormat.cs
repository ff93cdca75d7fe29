/*
 * Display formats numbered implicitly from Graph as 0 to Edit as 9.
 */
namespace arinc429.Helpers
{
    public enum eDT400HDataFormat
    {
        Graph,
        Engineering,
        Hex19L,
        Hex19M,
        Hex32,
        Bin19L,
        Bin19M,
        Bin32,
        User,
        Edit
    }
}
