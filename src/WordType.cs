/*
 * Numbering starts at 1, so default(WordType), which is 0, names no member.
 */
using SC2MapEditor;

public enum WordType : int
{
    GalaxyTypes = 1,
    GalaxyControl,
    GalaxyVariables,
    XmlTagNames,
    XmlAttributeNames,
    XmlLinkValues,
    GalaxyFunctions
}
