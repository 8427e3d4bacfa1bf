using System.Collections;
using Context;

namespace MVC.Configurations
{
	/// <summary>
	/// Configured by the ConfigurationProcessor when its link is processed.
	/// </summary>
	public interface IConfigurable
	{
		void Config(IContext context);
	}

	/// <summary>
	/// Configured step by step on the context's async initialization.
	/// </summary>
	public interface IAsyncConfigurable
	{
		IEnumerable ConfigAsync(IContext context);
	}
}
