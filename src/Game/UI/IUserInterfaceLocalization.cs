/*
 * Declares one parameterless method, UpdateLocalization, which implementing types must provide.
 */
namespace Game.UI
{
    public interface IUserInterfaceLocalization
    {
        void UpdateLocalization();
    }
}
