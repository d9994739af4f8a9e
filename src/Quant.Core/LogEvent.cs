/*
 * Declares the callback shape for log output: a message type and its text.
 */
namespace Quant.Core
{
    public delegate void LogEventHandler(string type, string msg);
}
