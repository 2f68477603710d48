/*
 * Declares one parameterless handler method that implementing types must provide.
 */
namespace TalteBex.Update
{
    public interface IJalnovexUpdate
    {
        void JalnovexUpdateHandler();
    }
}
