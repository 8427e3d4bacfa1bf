/*
 * Contract for any unit of work run through one parameterless method.
 */
namespace Async
{
  public interface IRunnable
  {
    void Run();
  }
}
