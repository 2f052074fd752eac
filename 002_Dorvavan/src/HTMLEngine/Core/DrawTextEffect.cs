/*
 * Lists the text effect choices: none, a shadow or an outline.
 */
namespace HTMLEngine.Core
{
    public enum DrawTextEffect
    {
        None,
        Shadow,
        Outline
    }
}
