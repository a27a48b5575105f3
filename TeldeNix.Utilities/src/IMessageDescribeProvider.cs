/*
 * Looks up a message's name and description by code; each call returns success as a bool.
 */
namespace TeldeNix.Utilities
{
    public interface IMessageDescribeProvider
    {
        bool GetMessage(string code, out string name, out string des);
        bool GetMessageName(string code, out string name);
        bool GetMessageDescription(string code, out string des);
    }
}
