/*
 * One grid row, holding its cells in order under a list element.
 */
using System.Xml.Serialization;

public class PuzzleRowData
{
    [XmlArrayAttribute("list")]
    [XmlArrayItemAttribute("PuzzleColumnData")]
    public PuzzleColumnData[] list;

    public PuzzleRowData()
    {

    }
}
