/*
 * Minimal contract for sending a message and receiving a string reply.
 */
namespace DoorAndroid
{
    public interface ICommunicate
    {
        void Send(string message);

        string Recv();
    }
}
