/*
 * Bit flags for font style; Bold|Italic gives 3, and Normal (0) means no bit is set.
 */
using System;

namespace HTMLEngine.Core
{
    [Flags]
    enum FontStyle
    {
        Normal      = 0x0000,
        Bold        = 0x0001,
        Italic      = 0x0002,
        Underline   = 0x0004,
        Strike      = 0x0008
    }
}
