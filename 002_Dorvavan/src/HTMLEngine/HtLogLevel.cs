/*
 * Orders log levels by value, from Debug (0) up to Error (3).
 */
namespace HTMLEngine
{
    public enum HtLogLevel
    {
        Debug,
        Info,
        Warning,
        Error
    }
}
