/*
 * Lists the vertical alignments top, middle and bottom, numbered 0 to 2.
 */
namespace HTMLEngine.Core
{
    enum VertAlign
    {
        Top,
        Middle,
        Bottom
    }
}
