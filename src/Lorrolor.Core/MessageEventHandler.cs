/*
 * Declares the handler signature that receives a sender and MessageEventArgs.
 */
namespace Lorrolor.Core
{
    public delegate void MessageEventHandler(object sender, MessageEventArgs e);
}
