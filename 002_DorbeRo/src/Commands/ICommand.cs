/*
 * A command runs through a single parameterless Execute call.
 */
namespace Commands
{
    public interface ICommand
    {
        void Execute();
    }
}
