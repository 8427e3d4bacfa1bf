/*
 * Runs configuration on link instances: Process calls Config on each IConfigurable, and
 * ProcessAsync prefers ConfigAsync on IAsyncConfigurable instances, falling back to Config
 * otherwise. Both pass the context that the injector places in the [Inject] field.
 */
using System;
using System.Collections;
using Context;
using Injection;

namespace MVC.Configurations
{
    public class ConfigurationProcessor : IDisposable, IProcessor, IAsyncProcess
    {
        [Inject]
        private IContext _context;

        public ConfigurationProcessor()
        {
        }

        public void Initialize()
        {
        }

        public void Dispose()
        {
        }

        public void Setup(Link[] links)
        {
        }

        public void Process(Link[] links)
        {
            foreach (var link in links)
            {
                var configurable = link.Instance as IConfigurable;
                if (configurable != null)
                {
                    configurable.Config(_context);
                }
            }
        }
        public IEnumerable ProcessAsync(Link[] links)
        {
            foreach (var link in links)
            {
                var configurableAsync = link.Instance as IAsyncConfigurable;
                if (configurableAsync != null)
                {
                    // Each step of ConfigAsync is forwarded as it is produced; nothing runs until
                    // the caller enumerates.
                    foreach (var task in configurableAsync.ConfigAsync(_context))
                    {
                        yield return task;
                    }
                }
                else
                {
                    var configurable = link.Instance as IConfigurable;
                    if (configurable != null)
                    {
                        configurable.Config(_context);
                        // A synchronous Config counts as a single step, so the caller sees exactly
                        // one yielded true for it.
                        yield return true;
                    }
                }
            }
        }
    }
}
