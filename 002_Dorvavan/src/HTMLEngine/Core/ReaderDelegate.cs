/*
 * Declares a delegate that takes a Reader and returns a Boolean result.
 */
using System;

namespace HTMLEngine.Core
{
    delegate Boolean ReaderDelegate(Reader reader);
}
