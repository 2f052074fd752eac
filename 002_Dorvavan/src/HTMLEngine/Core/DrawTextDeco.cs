/*
 * Flags enum for text decoration, so Underline (1) and Strike (2) combine to 3.
 */
using System;

namespace HTMLEngine.Core
{
    [Flags]
    enum DrawTextDeco
    {
        None = 0,
        Underline = 1,
        Strike = 2
    }
}
