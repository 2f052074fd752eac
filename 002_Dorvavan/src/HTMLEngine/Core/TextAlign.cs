/*
 * Lists the horizontal text alignments: left, right, center and justify.
 */
namespace HTMLEngine.Core
{
    enum TextAlign
    {
        Left,
        Right,
        Center,
        Justify
    }
}
